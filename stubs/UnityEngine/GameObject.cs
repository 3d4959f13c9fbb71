// Stand-in for the Unity engine: GameObject, a named node holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_isPrefab;
        internal bool m_building;
        readonly Transform m_transform;

        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            m_transform = (Transform)Attach(new Transform(), false);
            Host.Register(this);
        }

        public Transform transform { get { return m_transform; } }

        // A prefab template, or an object inside one, is an asset: it never wakes or updates.
        internal bool IsAsset
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                    if (t.gameObject.m_isPrefab || t.gameObject.m_building) return true;
                return false;
            }
        }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get { return m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy); }
        }

        internal bool IsLive { get { return !m_destroyed && activeInHierarchy && !IsAsset; } }

        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = IsLive;
            m_activeSelf = value;
            Host.LiveChanged(this, was);
        }

        public void SetActiveRecursively(bool state)
        {
            bool was = IsLive;
            SetSelfRecursively(this, state);
            Host.LiveChanged(this, was);
        }

        static void SetSelfRecursively(GameObject go, bool state)
        {
            go.m_activeSelf = state;
            foreach (Transform child in go.m_transform.m_children) SetSelfRecursively(child.gameObject, state);
        }

        internal Component Attach(Component c, bool wake)
        {
            c.m_gameObject = this;
            m_components.Add(c);
            if (wake && IsLive) Host.Wake(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            return Attach((Component)Activator.CreateInstance(type, true), true);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_components)
                if (!c.m_destroyed && c is T) list.Add((T)(object)c);
            foreach (Transform child in go.m_transform.m_children.ToArray()) Collect(child.gameObject, includeInactive, list);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (m_destroyed || !activeInHierarchy) return;
            bool received = false;
            foreach (Component c in m_components.ToArray())
                if (c is MonoBehaviour && !c.m_destroyed) received |= Host.Message(c, methodName, value);
            // Unity logs this case as an error, not a warning.
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogWarning("SendMessage " + methodName + " has no receiver on " + name);
        }

        // Finds an active scene object by name, or by a "/" path of names.
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Host.LiveObjects())
            {
                if (go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.m_parent;
                    match = t != null && t.name == parts[i];
                }
                if (match) return go;
            }
            return null;
        }
    }
}
