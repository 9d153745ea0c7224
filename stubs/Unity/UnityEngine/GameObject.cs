// Stand-in for Unity's UnityEngine.GameObject: a named, tagged node of the scene with a transform, an active state
// and components. There are no scene or prefab files: GameObject.Find of a missing object creates it as an empty
// root, and GetComponent<T>/GetComponentInChildren<T> of a missing component adds it, as the scene would have held it.
// A prefab whose scripts are all known (and its instances) gets no further script that way.
// Every object carries a RectTransform (a RectTransform is a Transform), since no file says which objects are UI.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityStandIn;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal readonly Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroyOnLoad;
        internal bool m_IsPrefabAsset;
        // The scripts on this object are all known (a prefab built from its description, and its instances).
        internal bool m_ScriptsKnown;
        private string _tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool prefabAsset)
        {
            this.name = name;
            m_IsPrefabAsset = prefabAsset;
            m_Transform = new RectTransform();
            Engine.Attach(this, m_Transform);
            Engine.Register(this);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (var t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.gameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return !m_Destroyed;
            }
        }

        public string tag
        {
            get { return _tag; }
            set { _tag = value ?? "Untagged"; }
        }

        public bool CompareTag(string tag)
        {
            return _tag == tag;
        }

        public void SetActive(bool value)
        {
            Engine.SetActive(this, value);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Engine.AddComponent(this, componentType, true);
        }

        internal Component FindComponent(Type type)
        {
            return m_Components.FirstOrDefault(c => type.IsInstanceOfType(c) && IsAlive(c));
        }

        private static bool CanMaterialise(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && !type.ContainsGenericParameters;
        }

        // A component the object lacks is added: the scene or prefab would have held it.
        public T GetComponent<T>()
        {
            if (!IsAlive(this))
            {
                return default(T);
            }
            var c = FindComponent(typeof(T));
            if (c == null && CanMaterialise(typeof(T)) && !(m_ScriptsKnown && !Materialiser.IsEngineType(typeof(T))))
            {
                c = AddComponent(typeof(T));
            }
            return c is T found ? found : default(T);
        }

        public T[] GetComponents<T>()
        {
            return m_Components.Where(c => c is T && IsAlive(c)).Cast<T>().ToArray();
        }

        private IEnumerable<Component> ComponentsInChildren(Type type, bool includeInactive)
        {
            return Engine.Subtree(this)
                .Where(go => includeInactive || go.activeInHierarchy)
                .SelectMany(go => go.m_Components.ToArray())
                .Where(c => type.IsInstanceOfType(c) && IsAlive(c));
        }

        // Searches this object and its children, active ones first; when none holds a T, one is added to this object.
        public T GetComponentInChildren<T>()
        {
            if (!IsAlive(this))
            {
                return default(T);
            }
            var c = ComponentsInChildren(typeof(T), false).FirstOrDefault()
                    ?? ComponentsInChildren(typeof(T), true).FirstOrDefault();
            if (c == null && CanMaterialise(typeof(T)))
            {
                c = AddComponent(typeof(T));
            }
            return c is T found ? found : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return ComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return ComponentsInChildren(type, includeInactive).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = m_Transform; t != null; t = t.m_Parent)
            {
                if (t.gameObject.activeInHierarchy && t.gameObject.FindComponent(typeof(T)) is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        // ---- finding ----

        private static bool MatchesPath(GameObject go, string[] segments, bool fromRoot)
        {
            var t = go.transform;
            for (var i = segments.Length - 1; i >= 0; i--)
            {
                if (t == null || t.gameObject.name != segments[i])
                {
                    return false;
                }
                t = t.m_Parent;
            }
            return !fromRoot || t == null;
        }

        // Finds an active object by name or path ("/Root/Child" from the root). When the scene holds no such object
        // at all, it is created (as an empty root, or under the existing root of the path).
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            var fromRoot = name.StartsWith("/", StringComparison.Ordinal);
            var segments = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (segments.Length == 0)
            {
                return null;
            }
            var inScene = Engine.Objects.Where(Engine.InScene).ToList();
            var found = inScene.FirstOrDefault(go => go.activeInHierarchy && MatchesPath(go, segments, fromRoot));
            if (found != null)
            {
                return found;
            }
            if (inScene.Any(go => MatchesPath(go, segments, fromRoot)))
            {
                // Held by the scene but inactive: not found, as in Unity.
                return null;
            }
            var root = inScene.FirstOrDefault(go => go.transform.m_Parent == null && go.name == segments[0]);
            if (root != null && !root.activeSelf)
            {
                return null;
            }
            root = root ?? new GameObject(segments[0]);
            var path = string.Join("/", segments.Skip(1));
            return path.Length == 0 ? root : root.transform.Find(path).gameObject;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Objects.Where(go => Engine.IsLiveActive(go) && go._tag == tag).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.Objects.FirstOrDefault(go => Engine.IsLiveActive(go) && go._tag == tag);
        }

        // ---- messages ----

        // Calls the named method on every script of this object; the value is passed when the method takes one.
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var received = false;
            if (IsAlive(this))
            {
                foreach (var c in m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour) || !IsAlive(c))
                    {
                        continue;
                    }
                    var one = Engine.FindMethod(c.GetType(), methodName, 1);
                    if (one != null && (value == null || one.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                    {
                        Engine.Invoke(c, one, new[] { value });
                        received = true;
                        continue;
                    }
                    var none = Engine.FindMethod(c.GetType(), methodName, 0);
                    if (none != null)
                    {
                        Engine.Invoke(c, none, new object[0]);
                        received = true;
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }
    }
}
