// Stand-in for Unity's UnityEngine.Component and UnityEngine.Behaviour: something attached to a GameObject; a
// Behaviour can be switched on and off (OnEnable/OnDisable follow).
using System;
using UnityStandIn;

namespace UnityEngine
{
    /// <summary>
    /// Component holds a link to its GameObject plus awake and start flags, and passes its name,
    /// tag and component lookups on to that object; Behaviour's enabled setter goes through
    /// Engine.SetEnabled, and isActiveAndEnabled also needs the object alive and active in its
    /// hierarchy.
    /// </summary>
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;
        internal bool m_Started;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return ReferenceEquals(m_GameObject, null) ? null : m_GameObject.transform; }
        }

        // A component is named after its GameObject.
        internal override string GetName()
        {
            return ReferenceEquals(m_GameObject, null) ? base.GetName() : m_GameObject.name;
        }

        internal override void SetName(string value)
        {
            if (ReferenceEquals(m_GameObject, null))
            {
                base.SetName(value);
            }
            else
            {
                m_GameObject.name = value;
            }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren(type, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_OnEnableCalled;

        public bool enabled
        {
            get { return m_Enabled; }
            set { Engine.SetEnabled(this, value); }
        }

        public bool isActiveAndEnabled
        {
            get { return IsAlive(this) && m_Enabled && gameObject.activeInHierarchy; }
        }
    }
}
