// Stand-in for the Unity engine: the host part that is not Unity API. It keeps the scene, runs
// frames (life cycle, coroutines, deferred destroys), holds the prefab templates for
// Resources.Load, the key presses for Input and what the game asked of the platform, and resets
// everything between runs as Unity's domain reload does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_destroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        internal static HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_pendingKeys = new HashSet<KeyCode>();
        static bool s_inFrame;
        static int s_depth;

        public static readonly List<string> OpenedUrls = new List<string>();
        public static readonly List<string> ExternalCalls = new List<string>();
        public static bool QuitRequested;
        // An exception thrown by game code during a frame (or a message sent by the host) is logged
        // as in Unity, and thrown again to the host once the frame (or the message) is over.
        static readonly List<Exception> Exceptions = new List<Exception>();

        #region frames
        public static void Step(float dt = 1f / 30f)
        {
            int before = Exceptions.Count;
            s_inFrame = true;
            try
            {
                Time.Advance(dt);
                s_keys = s_pendingKeys;
                s_pendingKeys = new HashSet<KeyCode>();
                // FixedUpdate and OnGUI are never called in this stub's frame, while Unity calls
                // both.
                List<MonoBehaviour> behaviours = Behaviours();
                foreach (MonoBehaviour mb in behaviours)
                    if (Ready(mb) && !mb.m_started) { mb.m_started = true; Call(mb, "Start"); }
                foreach (MonoBehaviour mb in behaviours)
                    if (Ready(mb) && mb.m_started) Call(mb, "Update");
                RunCoroutines();
                foreach (MonoBehaviour mb in behaviours)
                    if (Ready(mb) && mb.m_started) Call(mb, "LateUpdate");
                RunDestroys();
            }
            finally
            {
                s_inFrame = false;
                s_keys.Clear();
            }
            Surface(before);
        }

        public static void Run(float seconds, float dt = 1f / 30f)
        {
            for (float t = 0f; t < seconds - 1e-4f; t += dt) Step(dt);
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds = 30f, float dt = 1f / 30f)
        {
            for (float t = 0f; t < maxSeconds; t += dt)
            {
                if (done()) return true;
                Step(dt);
            }
            return done();
        }

        static bool Ready(MonoBehaviour mb) { return !mb.m_destroyed && mb.m_awake && mb.enabled && mb.gameObject.IsLive; }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in LiveObjects())
                foreach (Component c in go.m_components)
                    if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            return list;
        }
        #endregion

        #region scene
        internal static void Register(GameObject go) { s_objects.Add(go); }

        internal static List<GameObject> LiveObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in s_objects)
                if (go.IsLive) list.Add(go);
            return list;
        }

        public static GameObject Prefab(string path)
        {
            GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            go.m_isPrefab = true;
            s_prefabs[path] = go;
            return go;
        }

        internal static GameObject FindPrefab(string path)
        {
            GameObject go;
            return s_prefabs.TryGetValue(path, out go) && go != null ? go : null;
        }

        public static void PressKey(KeyCode key) { s_pendingKeys.Add(key); }

        internal static void Wake(Component c)
        {
            if (c.m_awake || c.m_destroyed) return;
            c.m_awake = true;
            Call(c, "Awake");
            if (!c.m_destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled) && c.gameObject.IsLive) Call(c, "OnEnable");
        }

        // Called after anything that can make an object start or stop being live (active, in the
        // scene): wakes, enables or disables its components and those under it.
        internal static void LiveChanged(GameObject go, bool was)
        {
            bool now = go.IsLive;
            if (now != was) Propagate(go, now);
        }

        static void Propagate(GameObject go, bool live)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (c.m_destroyed) continue;
                bool enabled = !(c is Behaviour) || ((Behaviour)c).enabled;
                if (live && !c.m_awake) Wake(c);
                else if (live && enabled) Call(c, "OnEnable");
                else if (!live && c.m_awake && enabled)
                {
                    Call(c, "OnDisable");
                    if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
                }
            }
            foreach (Transform child in go.transform.m_children.ToArray())
                if (child.gameObject.m_activeSelf) Propagate(child.gameObject, live);
        }

        internal static void ScheduleDestroy(Object obj, float at) { s_destroy.Add(new KeyValuePair<Object, float>(obj, at)); }

        static void RunDestroys()
        {
            List<KeyValuePair<Object, float>> due = s_destroy.FindAll(p => p.Value <= Time.time + 1e-4f);
            s_destroy.RemoveAll(p => p.Value <= Time.time + 1e-4f);
            foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                foreach (Transform child in go.transform.m_children.ToArray()) DestroyNow(child.gameObject);
                bool live = go.IsLive;
                foreach (Component c in go.m_components.ToArray())
                    if (!(c is Transform)) DestroyComponent(c, live);
                go.transform.Attach(null);
                go.transform.m_destroyed = true;
                go.m_destroyed = true;
                s_objects.Remove(go);
            }
            else if (comp != null)
            {
                // Destroying a Transform is ignored silently in this stub. Unity logs an error
                // saying the GameObject should be destroyed instead.
                if (comp is Transform) return;
                DestroyComponent(comp, comp.gameObject.IsLive);
                comp.gameObject.m_components.Remove(comp);
            }
            else obj.m_destroyed = true;
        }

        static void DestroyComponent(Component c, bool live)
        {
            if (c.m_destroyed) return;
            if (live && c.m_awake && (!(c is Behaviour) || ((Behaviour)c).enabled)) Call(c, "OnDisable");
            if (c.m_awake) Call(c, "OnDestroy");
            if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
            c.m_destroyed = true;
        }
        #endregion

        #region messages
        static MethodInfo FindMethod(Type type, string name, bool withValue)
        {
            string key = type.FullName + ":" + name + ":" + withValue;
            MethodInfo found;
            if (s_methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo zero = null, one = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0) zero = m;
                    else if (n == 1) one = m;
                }
                found = withValue ? (one ?? zero) : (zero ?? one);
            }
            s_methods[key] = found;
            return found;
        }

        internal static void Call(Component c, string name)
        {
            if (!(c is MonoBehaviour)) return;
            MethodInfo m = FindMethod(c.GetType(), name, false);
            if (m != null && m.GetParameters().Length == 0) SafeInvoke(m, c, null);
        }

        internal static bool Message(Component c, string name, object value)
        {
            MethodInfo m = FindMethod(c.GetType(), name, value != null);
            if (m == null) return false;
            SafeInvoke(m, c, Arguments(m, value));
            return true;
        }

        internal static object InvokeByName(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, value != null);
            return m == null ? null : SafeInvoke(m, mb, Arguments(m, value));
        }

        static object[] Arguments(MethodInfo m, object value)
        {
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0) return null;
            Type t = ps[0].ParameterType;
            if (value == null) return new object[] { t.IsValueType ? Activator.CreateInstance(t) : null };
            if (!t.IsInstanceOfType(value) && value is IConvertible && typeof(IConvertible).IsAssignableFrom(t)) value = Convert.ChangeType(value, t);
            return new object[] { value };
        }

        static object SafeInvoke(MethodInfo m, object target, object[] args)
        {
            int before = Exceptions.Count;
            s_depth++;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Record(e.InnerException); return null; }
            finally
            {
                s_depth--;
                if (!s_inFrame) Surface(before);
            }
        }

        static void Record(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        static void Surface(int before)
        {
            if (s_depth == 0 && Exceptions.Count > before) ExceptionDispatchInfo.Capture(Exceptions[before]).Throw();
        }
        #endregion

        #region coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (!mb.gameObject.IsLive)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_owner = mb, m_routine = routine };
            s_coroutines.Add(co);
            int before = Exceptions.Count;
            Advance(co);
            if (!s_inFrame) Surface(before);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more;
            s_depth++;
            try { more = co.m_routine.MoveNext(); }
            catch (Exception e) { Record(e); more = false; }
            finally { s_depth--; }
            if (!more) { co.m_done = true; return; }
            object y = co.m_routine.Current;
            co.m_frame = Time.frameCount;
            // Any yielded value other than WaitForSeconds or a Coroutine resumes on the next
            // frame. So WaitForEndOfFrame resumes one frame later than in Unity, where it resumes
            // at the end of the same frame.
            co.m_resumeAt = y is WaitForSeconds ? Time.time + ((WaitForSeconds)y).m_seconds : 0f;
            co.m_waitFor = y as Coroutine;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done || co.m_frame >= Time.frameCount || Time.time + 1e-4f < co.m_resumeAt) continue;
                if (co.m_waitFor != null && !co.m_waitFor.m_done) continue;
                if (co.m_owner.m_destroyed || !co.m_owner.gameObject.IsLive) { co.m_done = true; continue; }
                Advance(co);
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in s_coroutines)
                if (co.m_owner == mb) co.m_done = true;
        }
        #endregion

        #region reset
        // Destroys everything without callbacks and puts the engine, the stand-ins and the static
        // fields of the given game assemblies back to their first state.
        public static void Reset(params Assembly[] game)
        {
            foreach (GameObject go in s_objects)
            {
                go.m_destroyed = true;
                foreach (Component c in go.m_components) c.m_destroyed = true;
            }
            s_objects.Clear();
            s_coroutines.Clear();
            s_destroy.Clear();
            s_prefabs.Clear();
            s_keys.Clear();
            s_pendingKeys.Clear();
            OpenedUrls.Clear();
            ExternalCalls.Clear();
            Exceptions.Clear();
            QuitRequested = false;
            s_depth = 0;
            Time.ResetTime();
            Application.ResetSettings();
            Screen.ResetSettings();
            Random.seed = 0;
            PlayerPrefs.Forget();
            ResetStatics(typeof(Host).Assembly, true);
            foreach (Assembly a in game) ResetStatics(a, false);
        }

        static void ResetStatics(Assembly assembly, bool standIns)
        {
            foreach (Type t in assembly.GetTypes())
            {
                if (t.ContainsGenericParameters || t.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
                if (standIns && t.Namespace == "UnityEngine") continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                if (t.TypeInitializer != null) RunInitializer(t);
            }
        }

        // Reflection runs a static constructor only once, so it is called again through a small
        // method that invokes it directly.
        static void RunInitializer(Type t)
        {
            DynamicMethod m = new DynamicMethod("init", null, Type.EmptyTypes, t.Module, true);
            ILGenerator il = m.GetILGenerator();
            il.Emit(OpCodes.Call, t.TypeInitializer);
            il.Emit(OpCodes.Ret);
            m.Invoke(null, null);
        }
        #endregion
    }
}
