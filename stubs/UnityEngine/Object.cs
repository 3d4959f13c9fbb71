// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;
        string m_name = string.Empty;
        static int s_nextId;
        readonly int m_id = ++s_nextId;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }

        public override int GetHashCode() { return m_id; }

        /// <summary>
        /// Unity writes the full type name here, as in "Cube (UnityEngine.GameObject)", but this
        /// stub uses the short name, which gives "Cube (GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj)) Host.ScheduleDestroy(obj, Time.time + t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj)) Host.DestroyNow(obj);
        }

        /// <summary>
        /// This stub does nothing here. Unity marks the object so that it survives the loading of a
        /// new scene.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null)
            {
                Object copy = (Object)original.MemberwiseClone();
                copy.m_destroyed = false;
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = Clone(go ?? comp.gameObject, null, map, true);
            return go != null ? clone : map[comp];
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Host.LiveObjects())
                foreach (Component c in go.m_components)
                    if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> list = new List<Object>();
            foreach (GameObject go in Host.LiveObjects())
                foreach (Component c in go.m_components)
                    if (type.IsInstanceOfType(c) && !c.m_destroyed) list.Add(c);
            return list.ToArray();
        }

        #region cloning
        static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map, bool root)
        {
            GameObject dst = new GameObject(root ? src.name + "(Clone)" : src.name);
            dst.m_building = root;
            dst.m_activeSelf = src.m_activeSelf;
            dst.layer = src.layer;
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.m_localPosition = src.transform.m_localPosition;
            dst.transform.m_localRotation = src.transform.m_localRotation;
            dst.transform.m_localScale = src.transform.m_localScale;
            if (parent != null) dst.transform.Attach(parent);
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                map[c] = dst.Attach((Component)Activator.CreateInstance(c.GetType(), true), false);
            }
            foreach (Transform child in src.transform.m_children.ToArray())
                Clone(child.gameObject, dst.transform, map, false);
            if (root)
            {
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
                dst.m_building = false;
                Host.LiveChanged(dst, false);
            }
            return dst;
        }

        // Copies what Unity serializes: public and [SerializeField] instance fields, with references
        // into the copied hierarchy pointed at their copies.
        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    // Unlike Unity, this also copies public fields marked [NonSerialized]. An
                    // instance of a [Serializable] class, even inside a copied array or list, is
                    // passed through Remap unchanged, so the original and the copy share it, where
                    // Unity gives the copy its own instance.
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null && f.Name != "m_enabled") continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
        #endregion
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
