// Stand-in for the Unity player loop: runs the life cycle, messages and frames of the stand-in
// engine; its public part is used only by the start and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
        private static readonly List<GameObject> _roots = new List<GameObject>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly List<MonoBehaviour> _scripts = new List<MonoBehaviour>();
        private static readonly List<Collider2D> _colliders = new List<Collider2D>();
        private static readonly List<Animator> _animators = new List<Animator>();
        private static string _dataPath = Path.Combine(Directory.GetCurrentDirectory(), "Data");

        public static string DataPath
        {
            get { return _dataPath; }
            set
            {
                _dataPath = value;
                PlayerPrefs.Unload();
            }
        }

        public static IEnumerable<GameObject> Roots { get { return _roots.ToArray(); } }

        public static void Reset()
        {
            foreach (var g in _roots.Concat(Prefabs.Values)) Forget(g);
            _roots.Clear();
            Prefabs.Clear();
            Resources.Reset();
            Coroutine.All.Clear();
            Invocation.All.Clear();
            Triggers.Reset();
            Camera.All.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Unload();
        }

        public static void RegisterPrefab(string path, GameObject prefab)
        {
            bool was = prefab.activeInHierarchy;
            prefab.transform.Detach();
            Mark(prefab, true);
            ActiveChanged(prefab, was);
            Prefabs[path] = prefab;
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Time.Advance();
                Input.Advance();
                Collect();
                Triggers.Step(_colliders);
                foreach (var m in _scripts)
                {
                    if (m._started || !m._live) continue;
                    m._started = true;
                    Send(m, "Start", null, false);
                }
                foreach (var m in _scripts) if (m._started && m._live) Send(m, "Update", null, false);
                foreach (var a in _animators) if (a.enabled && a.gameObject.activeInHierarchy) a.Tick();
                Invocation.RunDue();
                Coroutine.RunDue();
            }
        }

        public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused, true); }
        public static void Quit() { Broadcast("OnApplicationQuit", null, false); }

        public static void Click(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go._components.ToArray())
            {
                if (!(c is IPointerClickHandler h) || c is Behaviour b && !b.enabled) continue;
                try
                {
                    h.OnPointerClick(new PointerEventData());
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }
        }

        public static void SetFinger(bool down, Vector3 screenPos) { Input.Set(down, screenPos); }

        private static void Broadcast(string message, object arg, bool hasArg)
        {
            Collect();
            foreach (var m in _scripts) if (m._live) Send(m, message, arg, hasArg);
        }

        private static void Collect()
        {
            _scripts.Clear();
            _colliders.Clear();
            _animators.Clear();
            foreach (var g in _roots) Collect(g);
        }

        private static void Collect(GameObject g)
        {
            if (!g._activeSelf) return;
            foreach (var c in g._components)
            {
                if (c is MonoBehaviour m) _scripts.Add(m);
                else if (c is Collider2D col && col.enabled) _colliders.Add(col);
                else if (c is Animator a) _animators.Add(a);
            }
            foreach (var t in g.transform._children) Collect(t.gameObject);
        }

        private static void Forget(GameObject g)
        {
            g._destroyed = true;
            foreach (var c in g._components) c._destroyed = true;
            foreach (var t in g.transform._children) Forget(t.gameObject);
        }

        internal static void AddRoot(GameObject g) { _roots.Add(g); }
        internal static void RemoveRoot(GameObject g) { _roots.Remove(g); }

        internal static void Mark(GameObject g, bool asset)
        {
            g._asset = asset;
            foreach (var t in g.transform._children) Mark(t.gameObject, asset);
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            bool now = g.activeInHierarchy;
            if (was && !now) Deactivate(g);
            else if (!was && now) Activate(g);
        }

        internal static void Activate(GameObject g)
        {
            foreach (var c in g._components.ToArray())
            {
                if (!g.activeInHierarchy) return;
                if (c is MonoBehaviour m && !m._destroyed) Wake(m);
                else if (c is Animator a && a.enabled) a.Restart();
            }
            foreach (var t in g.transform._children.ToArray())
            {
                if (t.gameObject._activeSelf && g.activeInHierarchy) Activate(t.gameObject);
            }
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (var c in g._components.ToArray())
            {
                if (c is MonoBehaviour m)
                {
                    m.StopAllCoroutines();
                    DisableScript(m);
                }
                else if (c is Animator a)
                {
                    a.Stop();
                }
            }
            foreach (var t in g.transform._children.ToArray()) if (t.gameObject._activeSelf) Deactivate(t.gameObject);
        }

        internal static void Wake(MonoBehaviour m)
        {
            if (!m._awoken)
            {
                m._awoken = true;
                Send(m, "Awake", null, false);
            }
            if (m.enabled && !m._destroyed && m.gameObject.activeInHierarchy) EnableScript(m);
        }

        internal static void EnableScript(MonoBehaviour m)
        {
            if (m._live) return;
            m._live = true;
            Send(m, "OnEnable", null, false);
        }

        internal static void DisableScript(MonoBehaviour m)
        {
            if (!m._live) return;
            m._live = false;
            Send(m, "OnDisable", null, false);
        }

        internal static void Destroy(Object o)
        {
            if (o == null) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Deactivate(g);
                g.transform.Detach();
                Kill(g);
            }
            else if (o is Component c)
            {
                if (c is Transform) return;
                if (c is MonoBehaviour m)
                {
                    DisableScript(m);
                    Bury(m);
                }
                c.gameObject._components.Remove(c);
                c._destroyed = true;
            }
            else
            {
                o._destroyed = true;
            }
        }

        private static void Kill(GameObject g)
        {
            foreach (var c in g._components.ToArray()) if (c is MonoBehaviour m) Bury(m);
            foreach (var t in g.transform._children.ToArray()) Kill(t.gameObject);
            foreach (var c in g._components) c._destroyed = true;
            g._destroyed = true;
        }

        private static void Bury(MonoBehaviour m)
        {
            m.StopAllCoroutines();
            m.CancelInvoke();
            if (m._awoken) Send(m, "OnDestroy", null, false);
        }

        internal static void Send(MonoBehaviour m, string name, object arg, bool hasArg)
        {
            var mi = hasArg ? FindMethod(m.GetType(), name, 1) : null;
            var args = mi == null ? null : new[] { arg };
            mi = mi ?? FindMethod(m.GetType(), name, 0);
            if (mi == null) return;
            object result;
            try
            {
                result = mi.Invoke(m, args);
            }
            catch (Exception e)
            {
                LogException(e is TargetInvocationException t ? t.InnerException : e);
                return;
            }
            if (result is IEnumerator routine) m.StartCoroutine(routine);
        }

        internal static MethodInfo FindMethod(Type type, string name, int count)
        {
            var key = (type, name, count);
            if (_methods.TryGetValue(key, out var mi)) return mi;
            for (var t = type; mi == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                mi = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length == count);
            }
            return _methods[key] = mi;
        }

        internal static void LogException(Exception e)
        {
            var at = new System.Diagnostics.StackTrace(e).GetFrames().Select(f => f.GetMethod())
                .FirstOrDefault(x => x?.DeclaringType != null && x.DeclaringType.Assembly != typeof(object).Assembly && x.DeclaringType.Assembly != typeof(Object).Assembly);
            Debug.LogError(e.GetType().Name + ": " + e.Message + (at == null ? "" : " (at " + at.DeclaringType.FullName + "." + at.Name + ")"));
        }
    }
}
