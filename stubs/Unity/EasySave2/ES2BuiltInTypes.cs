// Stand-in for Easy Save 2's built-in ES2Types that the game's ES2Init.Init() registers: .NET
// primitives, enums (as Int32), DateTime (as ToBinary), strings (null allowed) and object (type name
// + value); the Unity value types write their components, Unity objects write their name and come
// back as a blank object of that name.
using System;
using System.Reflection;
using UnityEngine;

public sealed class ES2_bool : ES2Type
{
    public ES2_bool() : base(typeof(bool)) { key = 1; }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((bool)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadBoolean(); }
}

public sealed class ES2_byte : ES2Type
{
    public ES2_byte() : base(typeof(byte)) { key = 2; }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((byte)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadByte(); }
}

public sealed class ES2_sbyte : ES2Type
{
    public ES2_sbyte() : base(typeof(sbyte)) { key = 3; }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((sbyte)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadSByte(); }
}

public sealed class ES2_char : ES2Type
{
    public ES2_char() : base(typeof(char)) { key = 4; }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((ushort)(char)data); }
    public override object Read(ES2Reader reader) { return (char)reader.reader.ReadUInt16(); }
}

public sealed class ES2_decimal : ES2Type
{
    public ES2_decimal() : base(typeof(decimal)) { key = 5; }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((decimal)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadDecimal(); }
}

public sealed class ES2_double : ES2Type
{
    public ES2_double() : base(typeof(double)) { key = 6; }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((double)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadDouble(); }
}

public sealed class ES2_float : ES2Type
{
    public ES2_float() : base(typeof(float)) { key = 7; }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((float)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadSingle(); }
}

public sealed class ES2_int : ES2Type
{
    public ES2_int() : base(typeof(int)) { key = 8; }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((int)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadInt32(); }
}

public sealed class ES2_uint : ES2Type
{
    public ES2_uint() : base(typeof(uint)) { key = 9; }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((uint)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadUInt32(); }
}

public sealed class ES2_long : ES2Type
{
    public ES2_long() : base(typeof(long)) { key = 10; }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((long)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadInt64(); }
}

public sealed class ES2_ulong : ES2Type
{
    public ES2_ulong() : base(typeof(ulong)) { key = 11; }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((ulong)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadUInt64(); }
}

public sealed class ES2_short : ES2Type
{
    public ES2_short() : base(typeof(short)) { key = 12; }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((short)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadInt16(); }
}

public sealed class ES2_ushort : ES2Type
{
    public ES2_ushort() : base(typeof(ushort)) { key = 13; }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((ushort)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadUInt16(); }
}

public sealed class ES2_string : ES2Type
{
    public ES2_string() : base(typeof(string)) { key = 14; }

    public override void Write(object data, ES2Writer writer)
    {
        writer.writer.Write(data != null);
        if (data != null) writer.writer.Write((string)data);
    }

    public override object Read(ES2Reader reader)
    {
        return reader.reader.ReadBoolean() ? reader.reader.ReadString() : null;
    }
}

// Enums of any type are stored as their Int32 value; the reader turns it back into the asked enum.
public sealed class ES2_Enum : ES2Type
{
    public ES2_Enum() : base(typeof(Enum)) { key = 15; }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write(Convert.ToInt32(data)); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadInt32(); }
}

public sealed class ES2_DateTime : ES2Type
{
    public ES2_DateTime() : base(typeof(DateTime)) { key = 16; }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write(((DateTime)data).ToBinary()); }
    public override object Read(ES2Reader reader) { return DateTime.FromBinary(reader.reader.ReadInt64()); }
}

// A value whose static type is object: its runtime type's name, then the value itself.
public sealed class ES2_object : ES2Type
{
    public ES2_object() : base(typeof(object)) { key = 17; }

    public override void Write(object data, ES2Writer writer)
    {
        writer.writer.Write(data == null ? string.Empty : data.GetType().AssemblyQualifiedName);
        if (data != null) writer.WriteObject(data, data.GetType());
    }

    public override object Read(ES2Reader reader)
    {
        var typeName = reader.reader.ReadString();
        if (typeName.Length == 0) return null;
        var type = Type.GetType(typeName, true);
        return reader.ReadObject(type);
    }
}

public sealed class ES2_Vector2 : ES2FieldwiseType
{
    public ES2_Vector2() : base(typeof(Vector2)) { key = 20; }
}

public sealed class ES2_Vector3 : ES2FieldwiseType
{
    public ES2_Vector3() : base(typeof(Vector3)) { key = 21; }
}

public sealed class ES2_Vector4 : ES2FieldwiseType
{
    public ES2_Vector4() : base(typeof(Vector4)) { key = 22; }
}

public sealed class ES2_Quaternion : ES2FieldwiseType
{
    public ES2_Quaternion() : base(typeof(Quaternion)) { key = 23; }
}

public sealed class ES2_Color : ES2FieldwiseType
{
    public ES2_Color() : base(typeof(Color)) { key = 24; }
}

public sealed class ES2_Color32 : ES2FieldwiseType
{
    public ES2_Color32() : base(typeof(Color32)) { key = 26; }
}

public sealed class ES2_Rect : ES2Type
{
    public ES2_Rect() : base(typeof(Rect)) { key = 27; }

    public override void Write(object data, ES2Writer writer)
    {
        var r = (Rect)data;
        writer.writer.Write(r.x);
        writer.writer.Write(r.y);
        writer.writer.Write(r.width);
        writer.writer.Write(r.height);
    }

    public override object Read(ES2Reader reader)
    {
        var r = new Rect();
        r.x = reader.reader.ReadSingle();
        r.y = reader.reader.ReadSingle();
        r.width = reader.reader.ReadSingle();
        r.height = reader.reader.ReadSingle();
        return r;
    }
}

public sealed class ES2_Bounds : ES2Type
{
    public ES2_Bounds() : base(typeof(Bounds)) { key = 28; }

    public override void Write(object data, ES2Writer writer)
    {
        var b = (Bounds)data;
        writer.Write(b.center);
        writer.Write(b.size);
    }

    public override object Read(ES2Reader reader)
    {
        var b = new Bounds();
        b.center = reader.Read<Vector3>();
        b.size = reader.Read<Vector3>();
        return b;
    }
}

// Value types whose public fields are all saved in declaration order.
public abstract class ES2FieldwiseType : ES2Type
{
    protected ES2FieldwiseType(Type type) : base(type) { }

    private FieldInfo[] Fields()
    {
        return type.GetFields(BindingFlags.Instance | BindingFlags.Public);
    }

    public override void Write(object data, ES2Writer writer)
    {
        foreach (var field in Fields()) writer.WriteObject(field.GetValue(data), field.FieldType);
    }

    public override object Read(ES2Reader reader)
    {
        var value = Activator.CreateInstance(type);
        foreach (var field in Fields()) field.SetValue(value, reader.ReadObject(field.FieldType));
        return value;
    }
}

public sealed class ES2_Matrix4x4 : ES2FieldwiseType
{
    public ES2_Matrix4x4() : base(typeof(Matrix4x4)) { key = 29; }
}

public sealed class ES2_BoneWeight : ES2FieldwiseType
{
    public ES2_BoneWeight() : base(typeof(BoneWeight)) { key = 30; }
}

public sealed class ES2_GradientAlphaKey : ES2FieldwiseType
{
    public ES2_GradientAlphaKey() : base(typeof(GradientAlphaKey)) { key = 31; }
}

public sealed class ES2_GradientColorKey : ES2FieldwiseType
{
    public ES2_GradientColorKey() : base(typeof(GradientColorKey)) { key = 32; }
}

public sealed class ES2_Gradient : ES2FieldwiseType
{
    public ES2_Gradient() : base(typeof(Gradient)) { key = 33; }
}

// Unity objects: the name is saved; loading gives a blank object of that type and name.
public abstract class ES2UnityObjectType : ES2Type
{
    protected ES2UnityObjectType(Type type) : base(type) { }

    public override void Write(object data, ES2Writer writer)
    {
        var obj = (UnityEngine.Object)data;
        writer.Write(obj == null ? null : obj.name);
    }

    /// <summary>
    /// Loading gives a blank object that carries only the saved name, while Easy Save 2 itself
    /// stores and restores the object's contents, such as a Texture2D's pixels or a Mesh's vertices
    /// and triangles.
    /// </summary>
    public override object Read(ES2Reader reader)
    {
        var name = reader.Read<string>();
        if (name == null) return null;
        var obj = (UnityEngine.Object)Activator.CreateInstance(type);
        obj.name = name;
        return obj;
    }
}

// Components: the name is saved; loading gives a new object of that name holding the component.
public abstract class ES2UnityComponentType<T> : ES2Type where T : Component
{
    protected ES2UnityComponentType() : base(typeof(T)) { }

    public override void Write(object data, ES2Writer writer)
    {
        var component = (Component)data;
        writer.Write(component == null ? null : component.gameObject.name);
    }

    /// <summary>
    /// Only the game object's name comes back, on a new GameObject holding a component with default
    /// settings, while Easy Save 2 saves a collider's own properties, such as a BoxCollider's
    /// center and size, and restores them on load.
    /// </summary>
    public override object Read(ES2Reader reader)
    {
        var name = reader.Read<string>();
        if (name == null) return null;
        return new GameObject(name).AddComponent<T>();
    }
}

public sealed class ES2_Texture : ES2UnityObjectType
{
    public ES2_Texture() : base(typeof(Texture)) { key = 40; }
}

public sealed class ES2_Texture2D : ES2UnityObjectType
{
    public ES2_Texture2D() : base(typeof(Texture2D)) { key = 41; }
}

public sealed class ES2_Sprite : ES2UnityObjectType
{
    public ES2_Sprite() : base(typeof(Sprite)) { key = 42; }
}

public sealed class ES2_Mesh : ES2UnityObjectType
{
    public ES2_Mesh() : base(typeof(Mesh)) { key = 43; }
}

public sealed class ES2_Material : ES2UnityObjectType
{
    public ES2_Material() : base(typeof(Material)) { key = 44; }
}

// A transform keeps its name and local position, rotation and scale.
public sealed class ES2_Transform : ES2Type
{
    public ES2_Transform() : base(typeof(Transform)) { key = 45; }

    public override void Write(object data, ES2Writer writer)
    {
        var t = (Transform)data;
        writer.Write(t.gameObject.name);
        writer.Write(t.localPosition);
        writer.Write(t.localRotation);
        writer.Write(t.localScale);
    }

    public override object Read(ES2Reader reader)
    {
        var t = new GameObject(reader.Read<string>()).transform;
        ReadInto(reader, t);
        return t;
    }

    public override void Read(ES2Reader reader, object c)
    {
        var t = (Transform)c;
        reader.Read<string>();
        ReadInto(reader, t);
    }

    private static void ReadInto(ES2Reader reader, Transform t)
    {
        t.localPosition = reader.Read<Vector3>();
        t.localRotation = reader.Read<Quaternion>();
        t.localScale = reader.Read<Vector3>();
    }
}

public sealed class ES2_BoxCollider : ES2UnityComponentType<BoxCollider>
{
    public ES2_BoxCollider() { key = 46; }
}

public sealed class ES2_CapsuleCollider : ES2UnityComponentType<CapsuleCollider>
{
    public ES2_CapsuleCollider() { key = 47; }
}

public sealed class ES2_SphereCollider : ES2UnityComponentType<SphereCollider>
{
    public ES2_SphereCollider() { key = 48; }
}

public sealed class ES2_MeshCollider : ES2UnityComponentType<MeshCollider>
{
    public ES2_MeshCollider() { key = 49; }
}

public sealed class ES2_PolygonCollider2D : ES2UnityComponentType<PolygonCollider2D>
{
    public ES2_PolygonCollider2D() { key = 50; }
}

public sealed class ES2_ES2AutoSaveManager : ES2UnityComponentType<ES2AutoSaveManager>
{
    public ES2_ES2AutoSaveManager() { key = 51; }
}
