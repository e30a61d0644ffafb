// Stand-in for the Unity player loop (internal): object registry and hierarchy order, lifecycle messages found by
// reflection (Awake/OnEnable/Start/Update/OnDisable), coroutines, Invoke, Destroy, Instantiate (GameObjects and
// components), SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    internal sealed class LifeMethods
    {
        public MethodInfo Awake, OnEnable, Start, Update, OnDisable;
        public bool Any;
    }

    internal sealed class LifeState
    {
        public bool awoken, enabledState, started, startQueued;
    }

    internal static class Engine
    {
        public const float DeltaTime = 0.02f;
        public static readonly List<GameObject> roots = new List<GameObject>();
        public static int frame;
        /// <summary>
        /// Simulated clock driven by the frame count at 0.02 s per frame (frame 3 reads 0.06),
        /// unlike Unity's real elapsed time; WaitForSeconds, Invoke and Destroy delays are all
        /// measured on it.
        /// </summary>
        public static float time { get { return (float)(frame / 50.0); } }
        public static TextWriter Output;
        public static int pendingHttp;

        static readonly Dictionary<Type, LifeMethods> lifeCache = new Dictionary<Type, LifeMethods>();
        static readonly Dictionary<Component, LifeState> states = new Dictionary<Component, LifeState>(ReferenceEqualityComparer.Instance);
        static readonly List<Behaviour> pendingStarts = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour target, MethodInfo method, float time)> invokes = new List<(MonoBehaviour, MethodInfo, float)>();
        static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<AsyncOperation> sceneOps = new List<AsyncOperation>();

        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static void Print(string line)
        {
            TextWriter w = Output ?? Console.Out;
            w.WriteLine(line);
            w.Flush();
        }

        public static void Reset()
        {
            foreach (GameObject g in AllObjects())
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            roots.Clear();
            Dirty();
            states.Clear();
            pendingStarts.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            sceneOps.Clear();
            frame = 0;
        }

        // ---- hierarchy ----
        static List<GameObject> allCache;
        static List<(Behaviour, MethodInfo)> updateCache;
        // Called on every change of the hierarchy or of an object's component list.
        public static void Dirty() { allCache = null; updateCache = null; }
        static List<(Behaviour, MethodInfo)> Updatables()
        {
            if (updateCache != null) return updateCache;
            List<(Behaviour, MethodInfo)> list = new List<(Behaviour, MethodInfo)>();
            foreach (GameObject g in AllObjects())
                foreach (Component c in g.components)
                    if (c is Behaviour b && Life(c.GetType()).Update is MethodInfo m) list.Add((b, m));
            return updateCache = list;
        }
        // Every object in hierarchy order (roots in creation order, children in sibling order). Callers must not modify it.
        public static List<GameObject> AllObjects()
        {
            if (allCache != null) return allCache;
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject r in roots) AddSubtree(r, list);
            return allCache = list;
        }
        public static List<GameObject> Subtree(GameObject g)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(g, list);
            return list;
        }
        static void AddSubtree(GameObject g, List<GameObject> list)
        {
            list.Add(g);
            foreach (Transform c in g._transform.children) AddSubtree(c.go, list);
        }
        public static string PathOf(GameObject g)
        {
            string p = g.name;
            for (Transform t = g._transform._parent; !(t is null); t = t._parent) p = t.go.name + "/" + p;
            return p;
        }
        public static bool PathMatches(GameObject g, string name, out bool exact)
        {
            string path = PathOf(g);
            if (name.StartsWith("/")) { exact = path == name.Substring(1); return exact; }
            exact = path == name;
            return exact || path.EndsWith("/" + name, StringComparison.Ordinal);
        }
        public static GameObject FindByName(string name, bool activeOnly)
        {
            if (string.IsNullOrEmpty(name)) return null;
            GameObject suffix = null;
            foreach (GameObject g in AllObjects())
            {
                if (activeOnly && !g.activeInHierarchy) continue;
                if (!PathMatches(g, name, out bool exact)) continue;
                if (exact) return g;
                if (suffix is null) suffix = g;
            }
            return suffix;
        }
        public static IEnumerable<Object> FindActive(Type t)
        {
            foreach (GameObject g in AllObjects())
            {
                if (!g.activeInHierarchy) continue;
                if (t.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.components.ToArray())
                    if (t.IsInstanceOfType(c) && !c.destroyed) yield return c;
            }
        }

        // ---- lifecycle ----
        static LifeMethods Life(Type type)
        {
            if (lifeCache.TryGetValue(type, out LifeMethods m)) return m;
            // Only these five messages are looked up, so methods Unity would also call, such as
            // OnDestroy, LateUpdate or FixedUpdate, never run here.
            m = new LifeMethods
            {
                Awake = FindMethod(type, "Awake"),
                OnEnable = FindMethod(type, "OnEnable"),
                Start = FindMethod(type, "Start"),
                Update = FindMethod(type, "Update"),
                OnDisable = FindMethod(type, "OnDisable"),
            };
            m.Any = m.Awake != null || m.OnEnable != null || m.Start != null || m.Update != null || m.OnDisable != null;
            lifeCache[type] = m;
            return m;
        }
        // A parameterless method declared on the game's own classes (the stand-in's classes are not searched).
        internal static MethodInfo FindMethod(Type type, string name)
        {
            for (Type t = type; t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, AnyInstance, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }
        static LifeState State(Component c)
        {
            if (!states.TryGetValue(c, out LifeState s)) { s = new LifeState(); states[c] = s; }
            return s;
        }

        public static object Call(object target, MethodInfo m, object[] args = null)
        {
            try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Report(e); return null; }
        }
        public static void Report(Exception e)
        {
            ConsolePlayer.ErrorCount++;
            string where = "";
            if (e.StackTrace != null)
            {
                foreach (string line in e.StackTrace.Split('\n'))
                {
                    string l = line.Trim();
                    if (l.Length == 0) continue;
                    where = " " + (l.StartsWith("at ") ? l : "at " + l);
                    break;
                }
            }
            // One line with only the top stack frame, unlike Unity, which logs the full stack
            // trace.
            Print("error: " + e.GetType().Name + ": " + e.Message + where);
        }

        public static void Activate(Component c)
        {
            if (c.destroyed || c.go is null) return;
            LifeMethods m = Life(c.GetType());
            if (!m.Any) return;
            LifeState s = State(c);
            if (!s.awoken)
            {
                s.awoken = true;
                if (m.Awake != null) Call(c, m.Awake);
            }
            if (c.destroyed || !c.go.activeInHierarchy) return;
            if (c is Behaviour b && b._enabled && !s.enabledState)
            {
                s.enabledState = true;
                if (m.OnEnable != null) Call(c, m.OnEnable);
                if (!s.started && !s.startQueued) { s.startQueued = true; pendingStarts.Add(b); }
            }
        }
        static void Deactivate(Component c)
        {
            if (!states.TryGetValue(c, out LifeState s) || !s.enabledState) return;
            s.enabledState = false;
            LifeMethods m = Life(c.GetType());
            if (m.OnDisable != null) Call(c, m.OnDisable);
        }
        public static void ChangeHierarchy(GameObject go, Action change)
        {
            List<GameObject> sub = Subtree(go);
            change();
            foreach (GameObject g in sub)
            {
                if (g.destroyed) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (g.activeInHierarchy) Activate(c);
                    else
                    {
                        Deactivate(c);
                        if (c is MonoBehaviour mb) StopAllCoroutines(mb);
                    }
                }
            }
        }

        // ---- frame ----
        public static void RunFrame()
        {
            frame++;
            while (pendingStarts.Count > 0)
            {
                Behaviour[] batch = pendingStarts.ToArray();
                pendingStarts.Clear();
                foreach (Behaviour b in batch)
                {
                    LifeState s = State(b);
                    s.startQueued = false;
                    if (b.destroyed || s.started || !b._enabled || !b.go.activeInHierarchy) continue;
                    s.started = true;
                    MethodInfo start = Life(b.GetType()).Start;
                    if (start == null) continue;
                    object r = Call(b, start);
                    if (r is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine);
                }
            }
            foreach ((Behaviour b, MethodInfo update) u in Updatables())
            {
                Behaviour b = u.b;
                if (b.destroyed || !b._enabled || !b.go.activeInHierarchy) continue;
                if (!states.TryGetValue(b, out LifeState s) || !s.started) continue;
                Call(b, u.update);
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!OwnerAlive(co)) { co.done = true; continue; }
                if (Ready(co)) Step(co);
            }
            RunInvokes();
            // end of frame
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !(co.waitingFor is WaitForEndOfFrame)) continue;
                if (!OwnerAlive(co)) { co.done = true; continue; }
                Step(co);
            }
            coroutines.RemoveAll(c => c.done);
            foreach ((Object obj, float t) d in destroyQueue.ToArray())
            {
                if (d.t > time + 0.0001f) continue;
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
            UnityEngine.SceneManagement.SceneManager.StepLoads();
        }

        // ---- coroutines ----
        static bool OwnerAlive(Coroutine co)
        {
            MonoBehaviour o = co.owner;
            return !o.destroyed && (o.go is null || o.go.activeInHierarchy);
        }
        static bool Ready(Coroutine co)
        {
            object w = co.waitingFor;
            if (w is WaitForSeconds) return time >= co.resumeTime - 0.0001f;
            if (w is WaitForEndOfFrame) return false;
            if (w is Coroutine c) return c.done;
            if (w is AsyncOperation op) return op.isDone;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            return frame > co.yieldFrame;
        }
        static void Step(Coroutine co)
        {
            co.waitingFor = null;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e); co.done = true; return; }
                if (co.done) return;
                if (!moved) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (!(y is CustomYieldInstruction) && y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingFor = y;
                co.yieldFrame = frame;
                if (y is WaitForSeconds ws) co.resumeTime = time + ws.seconds;
                return;
            }
            co.done = true;
        }
        public static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) return null;
            // Unlike Unity, a coroutine may start on an inactive object (the game's UIAnimation *In methods activate
            // the object in their first step); one whose object is still inactive after that step stops next frame.
            Coroutine co = new Coroutine { owner = mb };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }
        public static void StopAllCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, mb)) co.done = true;
        }

        // ---- Invoke / SendMessage ----
        public static void Invoke(MonoBehaviour mb, string methodName, float delay)
        {
            MethodInfo m = FindMethod(mb.GetType(), methodName);
            if (m == null)
            {
                Print("error: Trying to Invoke method: " + mb.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            invokes.Add((mb, m, time + delay));
        }
        public static void CancelInvoke(MonoBehaviour mb) { invokes.RemoveAll(i => ReferenceEquals(i.target, mb)); }
        static void RunInvokes()
        {
            List<(MonoBehaviour target, MethodInfo method, float time)> due = invokes.FindAll(i => i.time <= time + 0.0001f);
            if (due.Count == 0) return;
            invokes.RemoveAll(i => i.time <= time + 0.0001f);
            due.Sort((a, b) => a.time.CompareTo(b.time));
            foreach ((MonoBehaviour target, MethodInfo method, float time) i in due)
                if (!i.target.destroyed) Call(i.target, i.method);
        }
        public static void SendMessage(GameObject go, string methodName)
        {
            bool found = false;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                MethodInfo m = FindMethod(c.GetType(), methodName);
                if (m == null) continue;
                found = true;
                Call(c, m);
            }
            if (!found) Print("error: SendMessage " + methodName + " has no receiver!");
        }

        // ---- Destroy ----
        public static void QueueDestroy(Object obj, float delay)
        {
            if (obj is null || obj.destroyed) return;
            destroyQueue.Add((obj, time + delay));
        }
        public static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go) { DestroyGameObject(go); return; }
            if (obj is Transform) { Print("error: Can't destroy Transform component of '" + obj.name + "'."); return; }
            if (obj is Component c)
            {
                DestroyComponent(c);
                c.go?.components.Remove(c);
                Dirty();
                return;
            }
            obj.destroyed = true;
        }
        static void DestroyComponent(Component c)
        {
            Deactivate(c);
            c.destroyed = true;
            states.Remove(c);
            if (c is MonoBehaviour mb) { StopAllCoroutines(mb); CancelInvoke(mb); }
        }
        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> sub = Subtree(go);
            foreach (GameObject g in sub)
                foreach (Component c in g.components.ToArray()) Deactivate(c);
            foreach (GameObject g in sub)
                foreach (Component c in g.components.ToArray()) DestroyComponent(c);
            Transform p = go._transform._parent;
            if (p is null) roots.Remove(go); else p.children.Remove(go._transform);
            Dirty();
            foreach (GameObject g in sub) g.destroyed = true;
        }
        public static void DestroyAllNow()
        {
            foreach (GameObject r in roots.ToArray()) DestroyGameObject(r);
        }

        // ---- Instantiate ----
        public static Object Instantiate(Object original, Transform parent)
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? ((Component)original).go;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyStructure(src, map);
            copy.name = src.name + "(Clone)";
            foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
                if (kv.Key is Component from) CopyFields(from, (Component)kv.Value, map);
            if (parent is null || parent.destroyed) roots.Add(copy);
            else
            {
                copy._transform._parent = parent;
                parent.children.Add(copy._transform);
            }
            Dirty();
            if (copy.activeInHierarchy)
            {
                foreach (GameObject g in Subtree(copy))
                {
                    if (!g.activeInHierarchy) continue;
                    foreach (Component c in g.components.ToArray()) Activate(c);
                }
            }
            return original is GameObject ? copy : (Object)map[original];
        }
        static GameObject CopyStructure(GameObject src, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(src.name, false);
            g._activeSelf = src._activeSelf;
            map[src] = g;
            RectTransform st = src._transform, dt = g._transform;
            map[st] = dt;
            dt.localPosition = st.localPosition;
            dt.localScale = st.localScale;
            dt.sizeDelta = st.sizeDelta;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src._transform.children)
            {
                if (child.destroyed) continue;
                GameObject cc = CopyStructure(child.go, map);
                cc._transform._parent = dt;
                dt.children.Add(cc._transform);
            }
            return g;
        }
        static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(object);
        }
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Transform) return;
            for (Type t = from.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
            {
                // Every declared instance field is copied, private and unserialized ones included,
                // whereas Unity's Instantiate copies only serialized fields.
                foreach (FieldInfo f in t.GetFields(AnyInstance))
                {
                    if (f.IsLiteral) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }
        internal static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string) return v;
            if (v is Object o) return map.TryGetValue(o, out object n) ? n : o;
            if (v is UnityEngine.Events.UnityEventBase e) return e.CloneRemapped(x => Remap(x, map));
            Type vt = v.GetType();
            if (v is Array a)
            {
                Type et = vt.GetElementType();
                if (et.IsPrimitive || et.IsEnum || et == typeof(string)) return a.Clone();
                Array na = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
                return na;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)v;
                IList dst = (IList)Activator.CreateInstance(vt);
                foreach (object item in src) dst.Add(Remap(item, map));
                return dst;
            }
            // Instances of plain classes are shared with the original, whereas Unity gives the
            // clone its own copy of serializable classes.
            return v;
        }

        // ---- HTTP wait helper for the console player ----
        public static void SleepIfHttpPending()
        {
            if (Volatile.Read(ref pendingHttp) > 0) Thread.Sleep(1);
        }
    }
}
