// Stand-in for Easy Save 2's ES2Type (one serializer per saved type) and ES2TypeManager (the table
// of serializers, filled by the game's ES2Init.Init()).
using System;
using System.Collections.Generic;
using System.Reflection;

public abstract class ES2Type
{
    public byte key;
    public Type type;

    protected ES2Type(Type type)
    {
        this.type = type;
    }

    public abstract void Write(object data, ES2Writer writer);

    public abstract object Read(ES2Reader reader);

    // Reads into an existing object: a fresh value is read, then its fields are copied over.
    public virtual void Read(ES2Reader reader, object c)
    {
        var value = Read(reader);
        if (value == null || c == null) return;
        for (var t = value.GetType(); t != null && t != typeof(object); t = t.BaseType)
        {
            foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                field.SetValue(c, field.GetValue(value));
        }
    }
}

public static class ES2TypeManager
{
    public static Dictionary<Type, ES2Type> types = new Dictionary<Type, ES2Type>();

    // The serializer for a type: its own entry, the System.Enum entry for enums, or the nearest
    // registered base type.
    internal static ES2Type Find(Type type)
    {
        ES2.EnsureInitialised();
        ES2Type es2Type;
        if (types.TryGetValue(type, out es2Type)) return es2Type;
        if (type.IsEnum && types.TryGetValue(typeof(Enum), out es2Type)) return es2Type;
        for (var t = type.BaseType; t != null && t != typeof(object); t = t.BaseType)
        {
            if (types.TryGetValue(t, out es2Type)) return es2Type;
        }
        throw new InvalidOperationException("Easy Save has no ES2Type for " + type.FullName);
    }
}
