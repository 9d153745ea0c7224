// Stand-in for Easy Save 2's ES2Reader: reads back what ES2Writer wrote, through the registered ES2Types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

public sealed class ES2Reader : IDisposable
{
    public BinaryReader reader;

    public ES2Reader(Stream stream)
    {
        reader = new BinaryReader(stream, Encoding.UTF8, false);
    }

    /// <summary>
    /// Reads whatever value comes next in the stream, with no tag, while Easy Save 2's reader can
    /// also find a value by the tag it was saved under.
    /// </summary>
    public T Read<T>()
    {
        return (T)ReadObject(typeof(T));
    }

    public List<T> ReadList<T>()
    {
        return (List<T>)ReadObject(typeof(List<T>));
    }

    public HashSet<T> ReadHashSet<T>()
    {
        return (HashSet<T>)ReadObject(typeof(HashSet<T>));
    }

    public Dictionary<TKey, TValue> ReadDictionary<TKey, TValue>()
    {
        return (Dictionary<TKey, TValue>)ReadObject(typeof(Dictionary<TKey, TValue>));
    }

    public T[] ReadArray<T>(ES2Type type)
    {
        var count = reader.ReadInt32();
        if (count < 0) return null;
        var result = new T[count];
        for (var i = 0; i < count; i++) result[i] = (T)type.Read(this);
        return result;
    }

    internal object ReadObject(Type type)
    {
        var elementType = ES2Collections.ElementType(type);
        if (elementType != null)
        {
            var count = reader.ReadInt32();
            if (count < 0) return null;
            if (type.IsArray)
            {
                var array = Array.CreateInstance(elementType, count);
                for (var i = 0; i < count; i++) array.SetValue(ReadObject(elementType), i);
                return array;
            }
            var collection = Activator.CreateInstance(type);
            var add = type.GetMethod("Add", new[] { elementType });
            for (var i = 0; i < count; i++) add.Invoke(collection, new[] { ReadObject(elementType) });
            return collection;
        }

        if (ES2Collections.IsDictionary(type))
        {
            var count = reader.ReadInt32();
            if (count < 0) return null;
            var args = type.GetGenericArguments();
            var dictionary = (IDictionary)Activator.CreateInstance(type);
            for (var i = 0; i < count; i++)
            {
                var key = ReadObject(args[0]);
                dictionary[key] = ReadObject(args[1]);
            }
            return dictionary;
        }

        var value = ES2TypeManager.Find(type).Read(this);
        if (type.IsEnum) return Enum.ToObject(type, value);
        return value;
    }

    public void Dispose()
    {
        reader.Dispose();
    }
}
