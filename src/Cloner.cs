using System;
using System.Reflection;

/// <summary>
/// Helper class for cloning variables.
/// </summary>
public class Cloner
{
    /// <summary>
    /// Deep copy an object
    /// Req: [Serializable] attribute on all serialized variables
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static T DeepCopy<T>(T obj)
    {
        if(Equals(obj, null))
        {
            throw new ArgumentNullException("Object cannot be null");
        }
        return (T)Process(obj);
    }

    private static object Process(object obj)
    {
        if(obj == null)
        {
            return null;
        }

        Type type = obj.GetType();

        // Simply return if value type or string
        if(type.IsValueType || type == typeof(string))
        {
            return obj;
        }

        // Handle arrays
        if(type.IsArray)
        {
            Type elementType = Type.GetType(type.FullName.Replace("[]", string.Empty));
            Array array = obj as Array;
            Array copyArray = Array.CreateInstance(elementType, array.Length);

            for(int i = 0; i < array.Length; ++i)
            {
                copyArray.SetValue(Process(array.GetValue(i)), i);
            }

            return Convert.ChangeType(copyArray, obj.GetType());
        }
        // Handle classes (espc. List<T>)
        else if(type.IsClass)
        {
            object toRet = Activator.CreateInstance(obj.GetType());
            FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

            foreach(FieldInfo field in fields)
            {
                object fieldValue = field.GetValue(obj);
                if(Equals(fieldValue, null))
                {
                    continue;
                }
                field.SetValue(toRet, Process(fieldValue));
            }

            return toRet;
        }
        else
        {
            throw new ArgumentException("Unknown type");
        }
    }
}
