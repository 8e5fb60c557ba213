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
            Type elementType = type.GetElementType();
            Array array = obj as Array;
            int[] lengths = new int[array.Rank], index = new int[array.Rank];
            for(int r = 0; r < array.Rank; ++r) lengths[r] = array.GetLength(r);
            Array copyArray = Array.CreateInstance(elementType, lengths);

            for(int i = 0; i < array.Length; ++i)
            {
                // the i-th element in row order, the last dimension running fastest
                for(int r = array.Rank - 1, rest = i; r >= 0; rest /= lengths[r], --r) index[r] = rest % lengths[r];
                copyArray.SetValue(Process(array.GetValue(index)), index);
            }

            return Convert.ChangeType(copyArray, obj.GetType());
        }
        // Handle classes (espc. List<T>)
        else if(type.IsClass)
        {
            object toRet = Activator.CreateInstance(obj.GetType());
            // each class up the chain gives its own fields, the private ones included
            for(Type declaring = type; declaring != null; declaring = declaring.BaseType)
            foreach(FieldInfo field in declaring.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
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
