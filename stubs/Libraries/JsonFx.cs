// Stand-in for JsonFx.Json's JsonReader/JsonWriter: hands on to Newtonsoft.Json (public fields and writable properties,
// enums as numbers, nulls left out, unknown members ignored, collections read into fresh instances).
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
    public class JsonReader
    {
        public static T Deserialize<T>(string value) { return JsonConvert.DeserializeObject<T>(value, JsonWriter.Settings); }
    }

    public class JsonWriter
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ContractResolver = new Resolver(),
        };

        public static string Serialize(object value) { return JsonConvert.SerializeObject(value, Settings); }

        // JsonFx writes only properties it could read back: those with a setter.
        class Resolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                if (member is PropertyInfo info && !info.CanWrite) p.ShouldSerialize = o => false;
                return p;
            }
        }
    }
}
