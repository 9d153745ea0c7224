// Stand-in for the native side of Unity's object system: the list of live GameObjects, the life-cycle messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, ...) found by reflection on the scripts,
// activation changes, and destruction at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    internal static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();

        private static readonly List<KeyValuePair<Object, float>> DestroyQueue = new List<KeyValuePair<Object, float>>();

        private static readonly Dictionary<(Type, string, int), MethodInfo> Methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static void Register(GameObject go)
        {
            Objects.Add(go);
        }

        // A GameObject of the running scenes (not destroyed, not part of a prefab asset).
        internal static bool InScene(GameObject go)
        {
            return Object.IsAlive(go) && !go.transform.root.gameObject.m_IsPrefabAsset;
        }

        internal static bool IsLiveActive(GameObject go)
        {
            return InScene(go) && go.activeInHierarchy;
        }

        internal static IEnumerable<Component> FindComponents(Type type)
        {
            foreach (var go in Objects.ToArray())
            {
                if (!IsLiveActive(go))
                {
                    continue;
                }
                foreach (var c in go.m_Components.ToArray())
                {
                    if (type.IsInstanceOfType(c) && Object.IsAlive(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        // Pre-order list of a GameObject and all its descendants.
        internal static List<GameObject> Subtree(GameObject go)
        {
            var list = new List<GameObject>();
            void Walk(Transform t)
            {
                list.Add(t.gameObject);
                foreach (var child in t.m_Children.ToArray())
                {
                    Walk(child);
                }
            }
            Walk(go.transform);
            return list;
        }

        // ---- messages ----

        // The script method of that name and parameter count, private ones of base classes included.
        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (Methods.TryGetValue(key, out var cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (var t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameterCount);
                if (found != null)
                {
                    break;
                }
            }
            Methods[key] = found;
            return found;
        }

        internal static bool HasMethod(Component c, string name, int parameterCount = 0)
        {
            return FindMethod(c.GetType(), name, parameterCount) != null;
        }

        // Calls a message method if the script has it; an exception is logged, as the player does, and not thrown on.
        internal static object Call(Component c, string name, params object[] args)
        {
            var method = FindMethod(c.GetType(), name, args.Length);
            if (method == null)
            {
                return null;
            }
            return Invoke(c, method, args);
        }

        internal static object Invoke(Component c, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        // ---- components and activation ----

        internal static Component AddComponent(GameObject go, Type type, bool runLifeCycle)
        {
            if (!Object.IsAlive(go) || type == null)
            {
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return go.transform;
            }
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
            {
                Debug.LogError("AddComponent asking for invalid type " + type.FullName);
                return null;
            }
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException ? e.InnerException ?? e : e);
                return null;
            }
            Attach(go, c);
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                var required = require.m_Type0;
                if (required != null && !required.IsAbstract && !required.IsInterface && go.FindComponent(required) == null)
                {
                    AddComponent(go, required, runLifeCycle);
                }
            }
            if (runLifeCycle)
            {
                Materialiser.Fill(c);
                Wake(c);
            }
            return c;
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
        }

        // Awake (once) and OnEnable for a component whose GameObject is active in the scene.
        internal static void Wake(Component c)
        {
            if (!Object.IsAlive(c) || !IsLiveActive(c.gameObject))
            {
                return;
            }
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Call(c, "Awake");
            }
            if (c is Behaviour b && Object.IsAlive(b) && b.m_Enabled && !b.m_OnEnableCalled && IsLiveActive(b.gameObject))
            {
                b.m_OnEnableCalled = true;
                Call(b, "OnEnable");
            }
        }

        internal static void Sleep(Component c)
        {
            if (c is Behaviour b && b.m_OnEnableCalled)
            {
                b.m_OnEnableCalled = false;
                Call(b, "OnDisable");
            }
        }

        internal static HashSet<GameObject> LiveActiveSet(GameObject root)
        {
            return new HashSet<GameObject>(Subtree(root).Where(IsLiveActive), ReferenceEqualityComparer.Instance);
        }

        // After a change of active state or parent: OnEnable/Awake for objects that came alive, OnDisable (and the end
        // of their coroutines) for those that went out.
        internal static void ApplyActivation(GameObject root, HashSet<GameObject> before)
        {
            foreach (var go in Subtree(root))
            {
                var now = IsLiveActive(go);
                var was = before.Contains(go);
                if (now && !was)
                {
                    foreach (var c in go.m_Components.ToArray())
                    {
                        if (!IsLiveActive(go))
                        {
                            break;
                        }
                        Wake(c);
                    }
                }
                else if (!now && was)
                {
                    foreach (var c in go.m_Components.ToArray())
                    {
                        Sleep(c);
                        if (c is MonoBehaviour mb)
                        {
                            Coroutines.StopAll(mb);
                        }
                    }
                }
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (!Object.IsAlive(go) || go.m_ActiveSelf == value)
            {
                return;
            }
            var before = LiveActiveSet(go);
            go.m_ActiveSelf = value;
            ApplyActivation(go, before);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.m_Enabled == value)
            {
                return;
            }
            b.m_Enabled = value;
            if (!Object.IsAlive(b) || !IsLiveActive(b.gameObject))
            {
                return;
            }
            if (value)
            {
                Wake(b);
            }
            else
            {
                Sleep(b);
            }
        }

        // ---- per frame ----

        private static List<Component> LiveComponents()
        {
            var list = new List<Component>();
            foreach (var go in Objects.ToArray())
            {
                if (IsLiveActive(go))
                {
                    list.AddRange(go.m_Components);
                }
            }
            return list;
        }

        private static bool Runs(Component c)
        {
            if (!Object.IsAlive(c) || !c.m_Awoken || !IsLiveActive(c.gameObject))
            {
                return false;
            }
            return !(c is Behaviour b) || b.m_OnEnableCalled;
        }

        // Start for every script that is about to get its first Update.
        internal static void RunStarts()
        {
            for (var pass = 0; pass < 16; pass++)
            {
                var pending = LiveComponents().Where(c => !c.m_Started && Runs(c)).ToList();
                if (pending.Count == 0)
                {
                    return;
                }
                foreach (var c in pending)
                {
                    if (c.m_Started || !Runs(c))
                    {
                        continue;
                    }
                    c.m_Started = true;
                    var result = Call(c, "Start");
                    if (result is System.Collections.IEnumerator routine && c is MonoBehaviour mb)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
        }

        internal static void RunMessage(string name)
        {
            foreach (var c in LiveComponents())
            {
                if (c.m_Started && Runs(c) && HasMethod(c, name))
                {
                    Call(c, name);
                }
            }
        }

        // OnApplicationPause / OnApplicationQuit go to every script that has been awoken and is not destroyed.
        internal static void SendToAll(string name, params object[] args)
        {
            foreach (var go in Objects.ToArray())
            {
                if (!InScene(go))
                {
                    continue;
                }
                foreach (var c in go.m_Components.ToArray())
                {
                    if (Object.IsAlive(c) && c.m_Awoken)
                    {
                        Call(c, name, args);
                    }
                }
            }
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float due)
        {
            DestroyQueue.Add(new KeyValuePair<Object, float>(obj, due));
        }

        internal static void ProcessDestroyQueue()
        {
            var now = Time.time + 1e-4f;
            var due = DestroyQueue.Where(p => p.Value <= now).ToList();
            DestroyQueue.RemoveAll(p => p.Value <= now);
            foreach (var pair in due)
            {
                DestroyNow(pair.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj))
            {
                return;
            }
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    DestroyComponent(c);
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            var all = Subtree(go);
            foreach (var g in all)
            {
                if (IsLiveActive(g))
                {
                    foreach (var c in g.m_Components.ToArray())
                    {
                        Sleep(c);
                    }
                }
            }
            foreach (var g in all)
            {
                foreach (var c in g.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        Coroutines.StopAll(mb);
                    }
                    if (c.m_Awoken && !c.m_Destroyed)
                    {
                        Call(c, "OnDestroy");
                    }
                }
            }
            var parent = go.transform.m_Parent;
            if (parent != null)
            {
                parent.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
            }
            foreach (var g in all)
            {
                foreach (var c in g.m_Components)
                {
                    c.m_Destroyed = true;
                }
                g.m_Destroyed = true;
                Objects.Remove(g);
            }
        }

        /// <summary>
        /// Unlike Unity, which refuses to remove a component that another component on the same
        /// object requires through RequireComponent and logs an error, this stub removes it without
        /// checking.
        /// </summary>
        private static void DestroyComponent(Component c)
        {
            Sleep(c);
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
            }
            if (c.m_Awoken)
            {
                Call(c, "OnDestroy");
            }
            c.gameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        // Scene change: every root object not marked DontDestroyOnLoad goes, at once.
        internal static void DestroySceneObjects()
        {
            foreach (var go in Objects.ToArray())
            {
                if (InScene(go) && go.transform.m_Parent == null && !go.m_DontDestroyOnLoad)
                {
                    DestroyNow(go);
                }
            }
        }

        internal static void DestroyEverything()
        {
            foreach (var go in Objects.ToArray())
            {
                if (Object.IsAlive(go) && go.transform.m_Parent == null)
                {
                    DestroyNow(go);
                }
            }
            Objects.Clear();
            DestroyQueue.Clear();
        }
    }
}
