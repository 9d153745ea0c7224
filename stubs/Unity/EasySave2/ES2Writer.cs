// Stand-in for Easy Save 2's ES2Writer: writes values through the registered ES2Types into a
// BinaryWriter. Collections are written as a count followed by their elements (count -1 = null).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

public sealed class ES2Writer : IDisposable
{
    public BinaryWriter writer;

    public ES2Writer(Stream stream)
    {
        writer = new BinaryWriter(stream, Encoding.UTF8, true);
    }

    public void Write<T>(T param)
    {
        WriteObject(param, typeof(T));
    }

    public void Write<T>(T[] param)
    {
        WriteObject(param, typeof(T[]));
    }

    public void Write<T>(List<T> param)
    {
        WriteObject(param, typeof(List<T>));
    }

    public void Write<T>(HashSet<T> param)
    {
        WriteObject(param, typeof(HashSet<T>));
    }

    public void Write<TKey, TValue>(Dictionary<TKey, TValue> param)
    {
        WriteObject(param, typeof(Dictionary<TKey, TValue>));
    }

    internal void WriteObject(object value, Type type)
    {
        var elementType = ES2Collections.ElementType(type);
        if (elementType != null)
        {
            if (value == null)
            {
                writer.Write(-1);
                return;
            }
            var items = new List<object>();
            foreach (var item in (IEnumerable)value) items.Add(item);
            writer.Write(items.Count);
            foreach (var item in items) WriteObject(item, elementType);
            return;
        }

        if (ES2Collections.IsDictionary(type))
        {
            if (value == null)
            {
                writer.Write(-1);
                return;
            }
            var args = type.GetGenericArguments();
            var dictionary = (IDictionary)value;
            writer.Write(dictionary.Count);
            foreach (DictionaryEntry entry in dictionary)
            {
                WriteObject(entry.Key, args[0]);
                WriteObject(entry.Value, args[1]);
            }
            return;
        }

        var es2Type = ES2TypeManager.Find(type);
        es2Type.Write(value, this);
    }

    public void Dispose()
    {
        writer.Flush();
        writer.Dispose();
    }
}

internal static class ES2Collections
{
    // Element type of an array, List<T> or HashSet<T>; null for anything else.
    public static Type ElementType(Type type)
    {
        if (type.IsArray) return type.GetElementType();
        if (!type.IsGenericType) return null;
        var definition = type.GetGenericTypeDefinition();
        if (definition == typeof(List<>) || definition == typeof(HashSet<>)) return type.GetGenericArguments()[0];
        return null;
    }

    public static bool IsDictionary(Type type)
    {
        return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>);
    }
}
