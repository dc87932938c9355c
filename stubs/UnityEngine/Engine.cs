// Stand-in for the Unity engine's player loop. The host part (example/, tests/) calls Engine.RunFrame to run
// one frame and Engine.Reset to clear the scene; everything else here is what the engine does by itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static List<GameObject> objects = new List<GameObject>();
        static List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static float fixedAccumulator;

        // Exceptions thrown by the game's code inside engine calls: logged and kept, as Unity logs them.
        public static readonly List<Exception> Exceptions = new List<Exception>();

        // Runs one frame of the given length: Start for new components, FixedUpdate steps, Update,
        // coroutines, LateUpdate, OnGUI, then the destroys asked for during the frame.
        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            foreach (MonoBehaviour mb in Live())
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start", null, false); }
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                foreach (MonoBehaviour mb in Live()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "FixedUpdate", null, false);
                foreach (Rigidbody rb in FindAll(typeof(Rigidbody))) rb.Integrate(Time.fixedDeltaTime);
            }
            foreach (MonoBehaviour mb in Live()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update", null, false);
            foreach (MonoBehaviour mb in Live())
                foreach (Coroutine c in mb.coroutines.ToArray()) Step(c, false);
            foreach (MonoBehaviour mb in Live()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "LateUpdate", null, false);
            foreach (MonoBehaviour mb in Live()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "OnGUI", null, false);
            foreach (KeyValuePair<Object, float> d in pendingDestroys.ToArray())
                if (d.Value <= Time.time) { pendingDestroys.Remove(d); DestroyNow(d.Key); }
        }

        // Runs the given number of frames, each of the given length.
        public static void RunFrames(int count, float deltaTime)
        {
            for (int i = 0; i < count; i++) RunFrame(deltaTime);
        }

        // Destroys every object, and resets time, input and what Application records; PlayerPrefs are read
        // again from their file, as at a fresh start.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear();
            pendingDestroys.Clear();
            Exceptions.Clear();
            fixedAccumulator = 0f;
            Time.Reset();
            Input.Reset();
            Application.Reset();
            PlayerPrefs.Reload();
        }

        internal static IEnumerable<GameObject> Objects() { return objects.ToArray(); }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray()) if (!c.isDestroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components) if (c is MonoBehaviour && !c.isDestroyed) list.Add((MonoBehaviour)c);
            return list;
        }

        internal static string PathOf(GameObject go)
        {
            return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        // A component was added: Awake and OnEnable run at once on an active object.
        internal static void Added(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || !c.gameObject.activeInHierarchy) return;
            mb.awoken = true;
            Call(mb, "Awake", null, false);
            if (mb.enabledValue && !mb.isDestroyed) Call(mb, "OnEnable", null, false);
        }

        // A copied hierarchy is in the scene: Awake and OnEnable for its active behaviours.
        internal static void ActivateTree(GameObject root) { ActiveChanged(root, false); }

        // An object's activeInHierarchy may have changed: OnEnable/Awake or OnDisable down its hierarchy.
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            Gather(go, list);
            if (now)
            {
                foreach (MonoBehaviour mb in list)
                    if (!mb.awoken && !mb.isDestroyed) { mb.awoken = true; Call(mb, "Awake", null, false); }
                foreach (MonoBehaviour mb in list)
                    if (mb.enabledValue && !mb.isDestroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null, false);
            }
            else
                foreach (MonoBehaviour mb in list)
                {
                    mb.StopAllCoroutines();
                    if (mb.enabledValue && mb.awoken) Call(mb, "OnDisable", null, false);
                }
        }

        // Behaviours whose activation follows this object's: its own and those under its active children.
        static void Gather(GameObject go, List<MonoBehaviour> list)
        {
            foreach (Component c in go.components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Gather(child.gameObject, list);
        }

        internal static void QueueDestroy(Object o, float at) { pendingDestroys.Add(new KeyValuePair<Object, float>(o, at)); }

        internal static void DestroyNow(Object o)
        {
            if (o.isDestroyed) return;
            GameObject go = o as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToArray()) DestroyComponent(c, active);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                objects.Remove(go);
                go.isDestroyed = true;
                return;
            }
            Component comp = o as Component;
            if (comp is Transform) { DestroyNow(comp.gameObject); return; }
            if (comp != null)
            {
                DestroyComponent(comp, comp.gameObject.activeInHierarchy);
                comp.gameObject.components.Remove(comp);
                return;
            }
            o.isDestroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                mb.StopAllCoroutines();
                if (active && mb.enabledValue && mb.awoken) Call(mb, "OnDisable", null, false);
                if (mb.awoken) Call(mb, "OnDestroy", null, false);
            }
            c.isDestroyed = true;
        }

        // Calls a Unity message on a behaviour when it declares one (any access, base classes included).
        // A message that returns IEnumerator runs as a coroutine. Exceptions are logged and kept.
        internal static void Call(MonoBehaviour mb, string name, object arg, bool withArg)
        {
            MethodInfo m = Find(mb.GetType(), name, withArg && arg != null ? arg.GetType() : null);
            if (m == null) return;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { arg } : null);
                if (result is IEnumerator) mb.StartCoroutine((IEnumerator)result);
            }
            catch (TargetInvocationException e) { Log(e.InnerException); }
        }

        static MethodInfo Find(Type type, string name, Type argType)
        {
            string key = type.FullName + ":" + name + ":" + (argType == null ? "" : argType.FullName);
            MethodInfo found, fallback = null;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 && argType == null) { found = m; break; }
                    if (ps.Length == 1 && argType != null && ps[0].ParameterType.IsAssignableFrom(argType)) { found = m; break; }
                    if (ps.Length == 0 && fallback == null) fallback = m;
                }
            methods[key] = found = found ?? fallback;
            return found;
        }

        internal static void Log(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        // Advances one coroutine: resumes it when what it waits on is over, at most once a frame.
        internal static void Step(Coroutine c, bool first)
        {
            if (c.done || (!first && c.steppedFrame == Time.frameCount)) return;
            object w = c.waitingOn;
            if (w is WaitForSeconds && Time.time < c.resumeAt) return;
            if (w is WWW && !((WWW)w).isDone) return;
            if (w is Coroutine && !((Coroutine)w).done) return;
            if (w is AsyncOperation && !((AsyncOperation)w).isDone) return;
            c.steppedFrame = Time.frameCount;
            IEnumerator routine = c.nested.Count > 0 ? c.nested.Peek() : c.routine;
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Log(e); c.Stop(); return; }
            if (!more)
            {
                if (c.nested.Count > 0) { c.nested.Pop(); c.waitingOn = null; Step(c, true); return; }
                c.Stop();
                return;
            }
            c.waitingOn = routine.Current;
            if (c.waitingOn is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)c.waitingOn).seconds;
            if (c.waitingOn is IEnumerator) { c.nested.Push((IEnumerator)c.waitingOn); c.waitingOn = null; Step(c, true); }
        }
    }
}
