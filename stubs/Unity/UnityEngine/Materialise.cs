// Stand-in for what Unity reads from scene and prefab files. Two parts:
// - Materialiser: there are no such files, so when a script is added its empty inspector fields (public, or
//   [SerializeField]) of an engine-object type are filled as the file would have filled them: a script type with the
//   scene's existing instance (one outside the object's own subtree), else a new child object holding that component;
//   a GameObject or Transform with a new child named after the field; an asset with a blank placeholder.
// - Cloner: Object.Instantiate copies a GameObject with its children, components and serialized field values;
//   references into the copied hierarchy point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    internal static class Materialiser
    {
        private const int MaxDepth = 6;
        private static int _depth;

        // Types of the engine and of the outside libraries' stand-ins: their fields are their own business.
        internal static bool IsEngineType(Type type)
        {
            var ns = type.Namespace ?? string.Empty;
            return ns == "UnityEngine" || ns.StartsWith("UnityEngine.", StringComparison.Ordinal)
                || ns.StartsWith("UnityStandIn", StringComparison.Ordinal) || ns.StartsWith("TMPro", StringComparison.Ordinal)
                || ns.StartsWith("UniRx", StringComparison.Ordinal) || ns.StartsWith("DG.", StringComparison.Ordinal)
                || type == typeof(RecyclableItemsScrollContent);
        }

        // Unity's rule for a field the inspector shows and the scene file stores.
        internal static bool IsInspectorField(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsNotSerialized)
            {
                return false;
            }
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        internal static IEnumerable<FieldInfo> DeclaredFields(Type type)
        {
            return type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        private static bool IsBaseType(Type t)
        {
            return t == null || t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object);
        }

        /// <summary>
        /// In Unity an inspector reference that nobody assigned stays null. Here every empty
        /// inspector field of an engine-object type, on each class of the script below the engine
        /// base types, is filled, up to six nested fills deep.
        /// </summary>
        internal static void Fill(Component component)
        {
            if (_depth >= MaxDepth || !Object.IsAlive(component) || component is Transform)
            {
                return;
            }
            _depth++;
            try
            {
                for (var t = component.GetType(); !IsBaseType(t); t = t.BaseType)
                {
                    if (IsEngineType(t))
                    {
                        continue;
                    }
                    foreach (var field in DeclaredFields(t))
                    {
                        if (!IsInspectorField(field) || !typeof(Object).IsAssignableFrom(field.FieldType))
                        {
                            continue;
                        }
                        if (!ReferenceEquals(field.GetValue(component), null))
                        {
                            continue;
                        }
                        var made = Make(component, field.FieldType, field.Name);
                        if (!ReferenceEquals(made, null))
                        {
                            field.SetValue(component, made);
                        }
                    }
                }
            }
            finally
            {
                _depth--;
            }
        }

        private static bool IsInSubtree(GameObject go, GameObject root)
        {
            for (var t = go.transform; t != null; t = t.m_Parent)
            {
                if (ReferenceEquals(t.gameObject, root))
                {
                    return true;
                }
            }
            return false;
        }

        private static GameObject NewChild(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.AttachRaw(parent.transform);
            return child;
        }

        private static Object Make(Component owner, Type type, string name)
        {
            if (type == typeof(GameObject))
            {
                return NewChild(owner.gameObject, name);
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return NewChild(owner.gameObject, name).transform;
            }
            if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
            {
                return null;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (!IsEngineType(type))
                {
                    // Unity never binds a field to whatever instance the scene happens to hold.
                    // Here the first component of that type that Engine.FindComponents returns
                    // outside the owner's subtree is reused, so several scripts can share one
                    // object.
                    var existing = Engine.FindComponents(type).FirstOrDefault(c => !IsInSubtree(c.gameObject, owner.gameObject));
                    if (existing != null)
                    {
                        return existing;
                    }
                }
                return Engine.AddComponent(NewChild(owner.gameObject, name), type, true);
            }
            try
            {
                var asset = (Object)Activator.CreateInstance(type);
                asset.name = name;
                return asset;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    internal static class Cloner
    {
        private const int MaxDepth = 7;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, bool hasParent)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is GameObject go)
            {
                return CloneGameObject(go, parent, worldPositionStays, hasParent, out _);
            }
            if (original is Component component)
            {
                CloneGameObject(component.gameObject, parent, worldPositionStays, hasParent, out var map);
                return map[component];
            }
            // Assets are copied with MemberwiseClone, so their list and class-instance fields stay
            // shared with the original. Unity's Instantiate copies an asset through its serialized
            // data instead.
            var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static GameObject CloneGameObject(GameObject original, Transform parent, bool worldPositionStays, bool hasParent,
            out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            var clone = CopyTree(original.transform, map, pairs);
            clone.name = original.name + "(Clone)";

            clone.transform.AttachRaw(hasParent && Object.IsAlive(parent) ? parent : null);
            if (!hasParent || worldPositionStays)
            {
                clone.transform.position = original.transform.position;
                clone.transform.rotation = original.transform.rotation;
            }

            foreach (var pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
                if (pair.Key is Behaviour b)
                {
                    ((Behaviour)pair.Value).m_Enabled = b.m_Enabled;
                }
            }
            foreach (var pair in pairs)
            {
                Materialiser.Fill(pair.Value);
            }
            Engine.ApplyActivation(clone, new HashSet<GameObject>(ReferenceEqualityComparer.Instance));
            return clone;
        }

        // New objects for the original's hierarchy, with component instances whose fields are copied later.
        private static GameObject CopyTree(Transform source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var sourceObject = source.gameObject;
            var copy = new GameObject(sourceObject.name);
            copy.tag = sourceObject.tag;
            copy.m_ActiveSelf = sourceObject.m_ActiveSelf;
            copy.m_ScriptsKnown = sourceObject.m_ScriptsKnown;
            var t = copy.transform;
            t.localPosition = source.localPosition;
            t.localRotation = source.localRotation;
            t.localScale = source.localScale;
            if (source is RectTransform sourceRect && t is RectTransform rect)
            {
                rect.sizeDelta = sourceRect.sizeDelta;
            }
            map[sourceObject] = copy;
            map[source] = t;
            foreach (var c in sourceObject.m_Components.ToArray())
            {
                if (c is Transform || !Object.IsAlive(c))
                {
                    continue;
                }
                var instance = (Component)Activator.CreateInstance(c.GetType(), true);
                Engine.Attach(copy, instance);
                map[c] = instance;
                pairs.Add(new KeyValuePair<Component, Component>(c, instance));
            }
            foreach (var child in source.m_Children.ToArray())
            {
                var childCopy = CopyTree(child, map, pairs);
                childCopy.transform.AttachRaw(t);
            }
            return copy;
        }

        // Unity stores primitives, enums, strings, structs, engine objects, [Serializable] classes and arrays/lists of them.
        private static bool IsStoredType(Type t)
        {
            // Any struct counts here. Unity stores a script's own struct only when that struct is
            // marked [Serializable].
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            // An array of arrays or a list of lists passes these checks, though Unity's serializer
            // does not store nested collections.
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsStoredType(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsStoredType(t.GetGenericArguments()[0]);
            }
            var ns = t.Namespace ?? string.Empty;
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
                   && !ns.StartsWith("System", StringComparison.Ordinal);
        }

        // Engine types keep their state in private fields: all stored ones are copied. Game types: Unity's rule.
        private static bool IsCopiedField(FieldInfo f, bool engineType)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsNotSerialized)
            {
                return false;
            }
            if (!engineType && !Materialiser.IsInspectorField(f))
            {
                return false;
            }
            return IsStoredType(f.FieldType);
        }

        private static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (var t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                               && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                var engineType = Materialiser.IsEngineType(t);
                foreach (var f in Materialiser.DeclaredFields(t))
                {
                    if (IsCopiedField(f, engineType))
                    {
                        f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
                    }
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null list, array or [Serializable] class instance stays null in the copy. Unity's
            // deserialization gives such a field an empty or new instance instead.
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out var mapped) ? mapped : o;
            }
            var t = value.GetType();
            if (t.IsValueType || t == typeof(string))
            {
                return value;
            }
            // Values nested seven levels deep or more come back null here, while Unity's
            // serializer has its own limit of ten levels.
            if (depth >= MaxDepth)
            {
                return null;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var item in list)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            object instance;
            try
            {
                instance = Activator.CreateInstance(t, true);
            }
            catch (Exception)
            {
                instance = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            }
            CopyFields(value, instance, t, map, depth + 1);
            return instance;
        }
    }

    // Prefab assets: objects that are not part of any scene (no life cycle, not found by Find) until instantiated.
    public static class Prefabs
    {
        public static GameObject Create(string name)
        {
            return new GameObject(name, true);
        }
    }
}
