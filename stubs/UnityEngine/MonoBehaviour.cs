// Stand-in for the Unity engine's MonoBehaviour, coroutines (Coroutine, WaitForSeconds,
// WaitForSecondsRealtime) and timed Invoke calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _awoken, _started, _live;

        internal override void EnabledChanged()
        {
            if (!_awoken || !gameObject.activeInHierarchy) return;
            if (enabled) EngineHost.EnableScript(this);
            else EngineHost.DisableScript(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            if (!Coroutine.CanStart(this)) return null;
            var mi = EngineHost.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            return Coroutine.Start(this, (IEnumerator)mi.Invoke(this, value == null ? null : new[] { value }), methodName);
        }

        public void StopCoroutine(IEnumerator routine) { Coroutine.Stop(c => ReferenceEquals(c._owner, this) && c._root == routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine._done = true; }
        public void StopCoroutine(string methodName) { Coroutine.Stop(c => ReferenceEquals(c._owner, this) && c._method == methodName); }
        public void StopAllCoroutines() { Coroutine.Stop(c => ReferenceEquals(c._owner, this)); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Invocation.All.Add(new Invocation { _owner = this, _name = methodName, _due = Time._time + time, _rate = repeatRate });
        }

        public void CancelInvoke() { Invocation.Cancel(this, null); }
        public void CancelInvoke(string methodName) { Invocation.Cancel(this, methodName); }
        public bool IsInvoking() { return Invocation.All.Exists(i => ReferenceEquals(i._owner, this) && !i._cancelled); }
        public bool IsInvoking(string methodName) { return Invocation.All.Exists(i => ReferenceEquals(i._owner, this) && i._name == methodName && !i._cancelled); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float _seconds;
        public WaitForSecondsRealtime(float seconds) { _seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> All = new List<Coroutine>();
        internal MonoBehaviour _owner;
        internal IEnumerator _root;
        internal string _method;
        internal bool _done;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _wait;
        private double _until;
        private int _frame;
        private bool _realtime;

        internal static bool CanStart(MonoBehaviour owner)
        {
            if (owner.gameObject.activeInHierarchy) return true;
            Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
            return false;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (method == null && !CanStart(owner)) return null;
            var c = new Coroutine { _owner = owner, _root = routine, _method = method };
            c._stack.Push(routine);
            All.Add(c);
            c.Run();
            return c;
        }

        internal static void Stop(Predicate<Coroutine> match)
        {
            foreach (var c in All) if (match(c)) c._done = true;
        }

        internal static void RunDue()
        {
            foreach (var c in All.ToArray()) if (!c._done && c.Ready()) c.Run();
            All.RemoveAll(c => c._done);
        }

        private bool Ready()
        {
            if (_wait is Coroutine w) return w._done;
            return Time._frame > _frame && (_realtime ? Time._unscaled : Time._time) >= _until - 1e-6;
        }

        private void Run()
        {
            while (!_done)
            {
                var e = _stack.Peek();
                bool more;
                try
                {
                    more = e.MoveNext();
                }
                catch (Exception ex)
                {
                    EngineHost.LogException(ex);
                    _done = true;
                    return;
                }
                if (_done) return;
                if (!more)
                {
                    _stack.Pop();
                    _done = _stack.Count == 0;
                    continue;
                }
                if (e.Current is IEnumerator sub)
                {
                    _stack.Push(sub);
                    continue;
                }
                _wait = e.Current;
                _frame = Time._frame;
                // WaitForSecondsRealtime counts against the unscaled clock, which moves a fixed
                // 1/30 second per frame rather than by wall-clock time as in Unity, so a 1 second
                // wait ends after 30 frames.
                _realtime = _wait is WaitForSecondsRealtime;
                _until = _wait is WaitForSeconds s ? Time._time + s._seconds
                    : _wait is WaitForSecondsRealtime r ? Time._unscaled + r._seconds : 0;
                return;
            }
        }
    }

    internal sealed class Invocation
    {
        internal static readonly List<Invocation> All = new List<Invocation>();
        internal MonoBehaviour _owner;
        internal string _name;
        internal double _due;
        internal float _rate;
        internal bool _cancelled;

        internal static void Cancel(MonoBehaviour owner, string name)
        {
            foreach (var i in All) if (ReferenceEquals(i._owner, owner) && (name == null || i._name == name)) i._cancelled = true;
        }

        internal static void RunDue()
        {
            foreach (var i in All.ToArray())
            {
                if (i._cancelled || Time._time < i._due - 1e-6) continue;
                if (i._rate > 0) i._due += i._rate;
                else i._cancelled = true;
                EngineHost.Send(i._owner, i._name, null, false);
            }
            All.RemoveAll(i => i._cancelled);
        }
    }
}
