// Stand-in for UnityEngine's objects: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
// Plain: no drawing, no physics. Engine.cs runs the frames and calls the scripts by name.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class Object
    {
        string m_name = "";
        internal bool m_destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && m_destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }
        public static T Instantiate<T>(T original) where T : Object { return Engine.Instantiate(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Engine.Instantiate(original, parent); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active = true;
        internal bool m_asset;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Engine.Attach(this, transform);
            Engine.s_roots.Add(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy
        {
            get
            {
                if (!m_active || m_destroyed) return false;
                Transform p = transform.m_parent;
                return (object)p == null ? !m_asset : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            bool was = activeInHierarchy;
            m_active = value;
            Engine.ActiveChanged(this, was);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
                if (c is T t) return t;
            return default(T);
        }

        public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T)); }

        public void SendMessage(string methodName)
        {
            foreach (Component c in m_components.ToArray()) if (c is MonoBehaviour) Engine.Call(c, methodName);
        }

        /// <summary>
        /// The whole name is compared against each object's name, so a name containing '/' never
        /// finds anything here, whereas Unity reads such a name as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject root in Engine.s_roots.ToArray())
            {
                GameObject found = Find(root.transform, name);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject Find(Transform t, string name)
        {
            if (!t.gameObject.activeInHierarchy) return null;
            if (t.name == name) return t.gameObject;
            foreach (Transform child in t.m_children)
            {
                GameObject found = Find(child, name);
                if (found != null) return found;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool m_awoken, m_enabledCalled, m_started;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartCoroutine(this, Engine.Call(this, methodName) as IEnumerator, methodName);
        }
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour m_owner;
        internal string m_name;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal double m_resumeAt;
        internal int m_frame;
        internal bool m_stopped;
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float m_time;
        public WaitForSecondsRealtime(float time) { m_time = time; }
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;

        public Transform parent { get { return m_parent; } set { SetParent(value); } }

        // Keeps the world position and rotation, as Unity does.
        public void SetParent(Transform value)
        {
            // Only the world position and rotation are kept here; Unity also adjusts the local
            // scale to keep the world scale, while this stub leaves m_localScale unchanged.
            if (ReferenceEquals(value, m_parent)) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            Link(value);
            position = pos;
            rotation = rot;
            Engine.ActiveChanged(gameObject, was);
        }

        internal void Link(Transform value)
        {
            if ((object)m_parent != null) m_parent.m_children.Remove(this);
            else Engine.s_roots.Remove(gameObject);
            m_parent = value;
            if ((object)value != null) value.m_children.Add(this);
            else if (!gameObject.m_asset) Engine.s_roots.Add(gameObject);
        }

        public int childCount { get { return m_children.Count; } }
        /// <summary>
        /// An index out of range throws the List's ArgumentOutOfRangeException here, where Unity
        /// throws its own out-of-bounds exception.
        /// </summary>
        public Transform GetChild(int index) { return m_children[index]; }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.m_children.Find(c => c.name == part);
                if ((object)t == null) return null;
            }
            return t;
        }

        internal Vector3 lossyScale
        {
            get { return (object)m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }

        public Vector3 position
        {
            get
            {
                if ((object)m_parent == null) return m_localPosition;
                return m_parent.position + m_parent.rotation * Vector3.Scale(m_parent.lossyScale, m_localPosition);
            }
            set
            {
                if ((object)m_parent == null) { m_localPosition = value; return; }
                Vector3 d = Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position);
                Vector3 s = m_parent.lossyScale;
                m_localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get { return (object)m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = (object)m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
        /// <summary>
        /// This property has a setter only, unlike Unity's eulerAngles, which can also be read.
        /// </summary>
        public Vector3 eulerAngles { set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) m_localRotation = m_localRotation * q;
            else rotation = q * rotation;
        }

        public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }
    }
}
