// Stand-in for Unity's player loop: lifecycle messages, coroutines, Invoke, Instantiate, scene loading; one Frame call runs one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        internal class PendingInvoke { public MonoBehaviour owner; public string method; public float at; }
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<Action> later = new List<Action>();
        internal static int loading;
        public static int frameCount;

        /// <summary>Runs an action at the start of the next frame (callbacks of the network stand-ins).</summary>
        public static void Later(Action action) { later.Add(action); }

        /// <summary>Destroys every object and forgets all pending work, as a fresh start.</summary>
        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); destroyQueue.Clear(); routines.Clear(); invokes.Clear(); later.Clear();
            Time.time = 0; frameCount = 0; loading = 0;
            SceneManagement.SceneManager.pending = null;
            Physics.contacts.Clear();
        }

        /// <summary>Runs one frame of dt seconds of game time.</summary>
        public static void Frame(float dt = 1f / 30f)
        {
            Time.deltaTime = dt; Time.time += dt; frameCount++;
            var actions = later.ToList(); later.Clear();
            foreach (var a in actions) Guard(a);
            foreach (var b in Behaviours().Where(b => !b.started)) if (b.isActiveAndEnabled && !b.started) { b.started = true; Send(b, "Start"); }
            foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) Send(b, "Update");
            foreach (var i in invokes.Where(i => i.at <= Time.time + 1e-4f).ToList())
            {
                invokes.Remove(i);
                if (i.owner) Send(i.owner, i.method);
            }
            foreach (var co in routines.ToList())
            {
                if (co.done || co.frame == frameCount) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) co.done = true;
                else if (co.waitFor != null ? co.waitFor.done : Time.time >= co.wakeAt - 1e-4f) Step(co);
            }
            routines.RemoveAll(c => c.done);
            // Physics advances here, after Update, invokes and coroutines, by this frame's dt;
            // Unity instead runs its physics in fixed time steps before Update.
            Physics.Step(dt);
            foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) Send(b, "LateUpdate");
            SceneManagement.SceneManager.Tick();
            while (destroyQueue.Count > 0)
            {
                var obj = destroyQueue[0]; destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => !b.removed).ToList();
        }

        /// <summary>Runs game code as Unity does: an error it throws is logged and the game goes on.</summary>
        public static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogError((e is TargetInvocationException t ? t.InnerException : e).ToString()); }
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static MethodInfo Find(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name, argCount), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
            return methods[(type, name, argCount)] = m;
        }

        /// <summary>Calls a message by name on one behaviour, as Unity's messages and SendMessage do.</summary>
        public static bool Send(Component target, string method, params object[] args)
        {
            var m = Find(target.GetType(), method, args.Length);
            if (m == null) return false;
            Guard(() => m.Invoke(target, args));
            return true;
        }

        /// <summary>Calls a message by name on every active behaviour that has it.</summary>
        public static void Broadcast(string method, params object[] args)
        {
            foreach (var b in Behaviours()) if (b.isActiveAndEnabled) Send(b, method, args);
        }

        internal static void Step(Coroutine co)
        {
            co.frame = frameCount;
            bool more = false;
            Guard(() => more = co.routine.MoveNext());
            if (!more) { co.done = true; return; }
            object y = co.routine.Current;
            co.waitFor = y as Coroutine;
            // Only a yielded WaitForSeconds or Coroutine makes the routine wait. Anything else,
            // null or an IEnumerator among them, resumes it on the next frame. Unity, unlike this
            // stub, runs a yielded IEnumerator as a nested coroutine and waits for it to finish.
            co.wakeAt = y is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        internal static void Wake(Component c)
        {
            var b = c as Behaviour;
            if (b == null || b.awake) return;
            b.awake = true;
            Send(b, "Awake");
            if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void WakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToList()) if (go.activeInHierarchy) Wake(c);
            foreach (Transform child in go.transform) WakeTree(child.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (loading > 0) return;
            foreach (var b in go.components.OfType<Behaviour>().ToList())
            {
                if (nowActive) { if (!b.awake) Wake(b); else if (b.enabled) Send(b, "OnEnable"); }
                else if (b.awake && b.enabled) Send(b, "OnDisable");
            }
            foreach (Transform child in go.transform) if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, nowActive);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (var b in go.components.OfType<Behaviour>().ToList())
                {
                    if (active && b.awake && b.enabled) Send(b, "OnDisable");
                    if (b.awake) Send(b, "OnDestroy");
                }
                foreach (var c in go.components) c.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.awake)
                {
                    if (b.isActiveAndEnabled) Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
                c.removed = true;
            }
            obj.destroyed = true;
            routines.RemoveAll(r => r.owner == obj || r.owner.gameObject == obj);
        }

        internal static GameObject Root(GameObject go)
        {
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            return go;
        }

        internal static void LoadScene(Action build)
        {
            foreach (var go in objects.Where(g => !Root(g).keepOnLoad && g.transform.parent == null).ToList()) DestroyNow(go);
            loading++;
            try { build(); } finally { loading--; }
            foreach (var go in objects.Where(g => g.transform.parent == null).ToList()) WakeTree(go);
        }

        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            loading++;
            GameObject copy = CopyTree(src, map);
            foreach (var c in map.Values.OfType<Component>()) Remap(c, map);
            copy.transform.SetParent(parent, false);
            loading--;
            if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            WakeTree(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            if (!src.activeSelf) go.SetActive(false);
            RectTransform from = (RectTransform)src.transform, to = (RectTransform)go.transform;
            to.localPosition = from.localPosition; to.localRotation = from.localRotation; to.localScale = from.localScale;
            to.anchoredPosition = from.anchoredPosition; to.sizeDelta = from.sizeDelta;
            map[src] = go; map[from] = to;
            foreach (var c in src.components.Where(c => !(c is Transform) && !c.removed))
            {
                // The copy takes every field of the component, private and unserialized ones too.
                // Any list or other reference it holds stays shared with the original, since Remap
                // only swaps Object references, arrays of them and UnityEvents. Unity's
                // Instantiate copies only serialized fields and gives the copy its own
                // collections.
                var copy = (Component)c.ShallowCopy();
                if (copy is Behaviour b) { b.awake = false; b.started = false; }
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform) CopyTree(child.gameObject, map).transform.SetParent(to, false);
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
                    else if (v is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
                    {
                        var copy = (Array)arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var ne)) copy.SetValue(ne, i);
                        f.SetValue(c, copy);
                    }
                    else if (v is UnityEventBase ev) f.SetValue(c, ev.CloneFor(map));
                }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        /// <summary>The stand-in has no time scale, so this is deltaTime.</summary>
        public static float unscaledDeltaTime { get { return deltaTime; } }
    }
}
