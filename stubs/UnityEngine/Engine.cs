// Stand-in for the Unity engine's player loop. It runs the scripts as Unity would: Awake and OnEnable when an object
// first becomes active, Start before the first Update, then each frame FixedUpdate, Update, coroutines, Invoke timers,
// LateUpdate and the deferred destroys; the scripts' private methods are called by name.
// The player (stubs/UnityPlayer) drives it: load a scene, register prefabs, run frames, set touches, click and drag.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each frame adds exactly this much unscaled time, unlike Unity, where frame time varies
        /// with the device; the same value serves as the fixed step, which matches Unity's default
        /// fixedDeltaTime.
        /// </summary>
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> s_roots = new List<GameObject>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double at)> s_invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<GameObject> s_toDestroy = new List<GameObject>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int s_suppress;
        static double s_fixedTime;

        public static IReadOnlyList<GameObject> roots { get { return s_roots; } }

        // A new launch: an empty scene, time at zero, no touches, PlayerPrefs read from the file at prefsPath.
        public static void Reset(string prefsPath)
        {
            s_roots.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_toDestroy.Clear();
            Camera.s_all.Clear(); UI.Toggle.s_all.Clear(); Resources.Clear(); Social.Reset();
            DG.Tweening.DOTween.s_running.Clear(); Purchasing.UnityPurchasing.s_paid.Clear();
            Time.s_time = Time.s_unscaledTime = s_fixedTime = 0; Time.s_frameCount = 0; Time.timeScale = 1f;
            Input.s_touches = new Touch[0];
            Random.InitState(Environment.TickCount);
            PlayerPrefs.Load(prefsPath);
        }

        // Builds the scene with the engine's callbacks held back, then wakes every active object.
        public static void LoadScene(Action build)
        {
            s_suppress++;
            try { build(); } finally { s_suppress--; }
            foreach (GameObject root in s_roots.ToArray())
                if (root.activeInHierarchy) Activate(root);
        }

        public static void RegisterPrefab(string path, GameObject prefab)
        {
            s_roots.Remove(prefab);
            prefab.m_asset = true;
            Resources.s_prefabs[path] = prefab;
        }

        public static void SetTouches(params Touch[] touches) { Input.s_touches = touches; }

        public static void Frame()
        {
            Time.s_frameCount++;
            Time.s_unscaledTime += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.s_time += Time.deltaTime;
            RunStarts();
            s_fixedTime += Time.deltaTime;
            while (s_fixedTime >= FrameTime - 1e-6)
            {
                s_fixedTime -= FrameTime;
                Phase("FixedUpdate");
            }
            RunStarts();
            Phase("Update");
            RunCoroutines();
            RunInvokes();
            DG.Tweening.DOTween.Tick(Time.deltaTime);
            Phase("LateUpdate");
            RunDestroys();
        }

        // A click goes to the object, or its nearest parent that handles clicks, and to every handler on it.
        public static void Click(GameObject target)
        {
            // Every click lands at the screen centre, unlike Unity, where the event carries the
            // pointer's real position.
            var e = new PointerEventData { position = new Vector2(Screen.width / 2f, Screen.height / 2f) };
            foreach (IPointerClickHandler h in Handlers<IPointerClickHandler>(target))
                Guard(() => h.OnPointerClick(e));
        }

        public static void Drag(GameObject target, float dx)
        {
            // Only begin and end are sent, at the centre and then shifted by dx, with no OnDrag
            // between and no drag threshold, unlike Unity's input module, which reports real
            // pointer moves.
            var e = new PointerEventData { position = new Vector2(Screen.width / 2f, Screen.height / 2f) };
            foreach (IBeginDragHandler h in Handlers<IBeginDragHandler>(target)) Guard(() => h.OnBeginDrag(e));
            e.position = new Vector2(e.position.x + dx, e.position.y);
            foreach (IEndDragHandler h in Handlers<IEndDragHandler>(target)) Guard(() => h.OnEndDrag(e));
        }

        // The physics stand-in: target's scripts are told that it touched other.
        public static void Trigger(GameObject target, Collider other)
        {
            // Only target's scripts hear of the contact, and only enabled ones; in Unity both
            // objects get OnTriggerEnter, and disabled scripts are told as well.
            foreach (Behaviour b in target.m_components.OfType<Behaviour>().ToArray())
                if (b.m_enabledCalled && target.activeInHierarchy) Call(b, "OnTriggerEnter", other);
        }

        static T[] Handlers<T>(GameObject target)
        {
            for (Transform t = target.transform; (object)t != null; t = t.m_parent)
            {
                T[] handlers = t.gameObject.m_components.OfType<T>().ToArray();
                if (handlers.Length > 0) return handlers;
            }
            return new T[0];
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogError("Exception: " + e); }
        }

        internal static object Call(object target, string method, params object[] args)
        {
            Type type = target.GetType();
            if (!s_methods.TryGetValue((type, method, args.Length), out MethodInfo info))
            {
                for (Type t = type; t != null && info == null; t = t.BaseType)
                    info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
                s_methods[(type, method, args.Length)] = info;
            }
            if (info == null) return null;
            try { return info.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogError("Exception: " + e.InnerException); return null; }
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.m_gameObject = go;
            go.m_components.Add(c);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            if (s_suppress == 0 && go.activeInHierarchy && c is Behaviour b) Enable(b);
            return c;
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (!was && now) Activate(go);
            else if (was && !now) Deactivate(go);
        }

        static void Enable(Behaviour b)
        {
            if (!b.m_awoken) { b.m_awoken = true; Call(b, "Awake"); }
            if (!b.m_enabledCalled && b.gameObject.activeInHierarchy) { b.m_enabledCalled = true; Call(b, "OnEnable"); }
        }

        static void Activate(GameObject go)
        {
            if (s_suppress > 0) return;
            foreach (Behaviour b in go.m_components.OfType<Behaviour>().ToArray())
            {
                if (!go.activeInHierarchy) return;
                Enable(b);
            }
            foreach (Transform child in go.transform.m_children.ToArray())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        // Deactivating an object calls OnDisable and stops its coroutines.
        static void Deactivate(GameObject go)
        {
            foreach (Behaviour b in go.m_components.OfType<Behaviour>().ToArray())
            {
                foreach (Coroutine co in s_coroutines)
                    if (co.m_owner == b) co.m_stopped = true;
                if (!b.m_enabledCalled) continue;
                b.m_enabledCalled = false;
                Call(b, "OnDisable");
            }
            foreach (Transform child in go.transform.m_children.ToArray())
                if (child.gameObject.m_active) Deactivate(child.gameObject);
        }

        // The behaviours of the active objects, in hierarchy order.
        static List<Behaviour> ActiveBehaviours()
        {
            var list = new List<Behaviour>();
            var stack = new Stack<Transform>();
            for (int i = s_roots.Count - 1; i >= 0; i--) stack.Push(s_roots[i].transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (!t.gameObject.m_active || t.m_destroyed) continue;
                foreach (Component c in t.gameObject.m_components)
                    if (c is Behaviour b && b.m_enabledCalled) list.Add(b);
                for (int i = t.m_children.Count - 1; i >= 0; i--) stack.Push(t.m_children[i]);
            }
            return list;
        }

        static void RunStarts()
        {
            foreach (Behaviour b in ActiveBehaviours())
                if (!b.m_started && b.m_enabledCalled)
                {
                    b.m_started = true;
                    Call(b, "Start");
                }
        }

        static void Phase(string method)
        {
            foreach (Behaviour b in ActiveBehaviours())
                if (b.m_started && b.m_enabledCalled && !b.m_destroyed) Call(b, method);
        }

        // A coroutine runs to its first yield when started, then on later frames once its wait is over.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = owner, m_name = name, m_frame = Time.s_frameCount };
            co.m_stack.Push(routine);
            s_coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine co in s_coroutines)
                if (co.m_owner == owner && co.m_name == name) co.m_stopped = true;
        }

        static void Step(Coroutine co)
        {
            while (!co.m_stopped && co.m_stack.Count > 0)
            {
                IEnumerator it = co.m_stack.Peek();
                bool more;
                try { more = it.MoveNext(); }
                catch (Exception e) { Debug.LogError("Exception: " + e); break; }
                if (co.m_stopped) return;
                if (!more) { co.m_stack.Pop(); continue; }
                if (it.Current is IEnumerator nested) { co.m_stack.Push(nested); continue; }
                // Only WaitForSecondsRealtime holds the coroutine back; any other yielded value
                // that is not an IEnumerator resumes it on the next frame, whereas Unity also
                // waits out WaitForSeconds and waits for a yielded Coroutine to finish.
                co.m_resumeAt = it.Current is WaitForSecondsRealtime w ? Time.s_unscaledTime + w.m_time : 0;
                return;
            }
            co.m_stopped = true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_stopped || co.m_frame == Time.s_frameCount) continue;
                if (co.m_owner == null || !co.m_owner.gameObject.activeInHierarchy) { co.m_stopped = true; continue; }
                if (Time.s_unscaledTime + 1e-6 < co.m_resumeAt) continue;
                co.m_frame = Time.s_frameCount;
                Step(co);
            }
            s_coroutines.RemoveAll(co => co.m_stopped);
        }

        // Invoke counts scaled time, and fires even when the object has been hidden.
        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            s_invokes.Add((owner, method, Time.s_time + time));
        }

        static void RunInvokes()
        {
            foreach (var invoke in s_invokes.ToArray())
            {
                if (invoke.owner != null && Time.s_time + 1e-6 < invoke.at) continue;
                s_invokes.Remove(invoke);
                if (invoke.owner != null) Call(invoke.owner, invoke.method);
            }
        }

        internal static void Destroy(Object obj)
        {
            // Destroying a component removes its whole GameObject in this stub, unlike Unity,
            // which removes only that component; other objects, such as assets, are ignored.
            if (obj is GameObject go) s_toDestroy.Add(go);
            else if (obj is Component c) s_toDestroy.Add(c.gameObject);
        }

        static void RunDestroys()
        {
            while (s_toDestroy.Count > 0)
            {
                GameObject[] batch = s_toDestroy.ToArray();
                s_toDestroy.Clear();
                foreach (GameObject go in batch)
                {
                    if (go.m_destroyed) continue;
                    if (go.activeInHierarchy) Deactivate(go);
                    Kill(go);
                    if ((object)go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
                    else s_roots.Remove(go);
                }
            }
        }

        static void Kill(GameObject go)
        {
            foreach (Behaviour b in go.m_components.OfType<Behaviour>().ToArray())
                if (b.m_awoken) Call(b, "OnDestroy");
            go.m_destroyed = true;
            foreach (Component c in go.m_components) c.m_destroyed = true;
            foreach (Transform child in go.transform.m_children.ToArray()) Kill(child.gameObject);
        }

        // Copies the whole tree with its components: engine components with their state, scripts with their public
        // fields; references into the copied tree point at the copy; lists and arrays are copied element by element.
        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            s_suppress++;
            try
            {
                copy = CloneTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
                copy.name = source.name + "(Clone)";
                if ((object)parent != null) copy.transform.Link(parent);
                else
                {
                    copy.transform.position = source.transform.position;
                    copy.transform.rotation = source.transform.rotation;
                }
            }
            finally { s_suppress--; }
            if (copy.activeInHierarchy) Activate(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { m_active = source.m_active };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.m_localPosition = source.transform.m_localPosition;
            go.transform.m_localRotation = source.transform.m_localRotation;
            go.transform.m_localScale = source.transform.m_localScale;
            foreach (Component c in source.m_components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(go, copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.m_children)
                CloneTree(child.gameObject, map).transform.Link(go.transform);
            return go;
        }

        static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            bool script = source.GetType().Assembly != typeof(Engine).Assembly;
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private script fields are skipped even when marked SerializeField, which
                    // Unity copies. Public fields of types Unity does not serialize, such as
                    // dictionaries, are shared by reference with the original here, where Unity
                    // leaves them at their initial values.
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || (script && !f.IsPublic) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(target, Remap(f.GetValue(source), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}
