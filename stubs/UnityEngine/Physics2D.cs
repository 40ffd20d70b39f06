// Stand-in for the Unity engine's 2D physics, triggers only: Collider2D, CircleCollider2D,
// BoxCollider2D, Rigidbody2D (and the 3D Collider type, which only a message signature names).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal Rigidbody2D _body;
        internal Vector2 _center, _half;

        /// <summary>
        /// The shape is centred on the transform position and takes only scale, with no offset and
        /// no rotation, so boxes stay axis-aligned, unlike Unity, where colliders can be offset and
        /// turn with their transform.
        /// </summary>
        internal virtual void Measure() { _center = transform.position; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override void Measure()
        {
            base.Measure();
            var s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            _half = new Vector2(r, r);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override void Measure()
        {
            base.Measure();
            var s = transform.lossyScale;
            _half = new Vector2(size.x * Mathf.Abs(s.x) / 2, size.y * Mathf.Abs(s.y) / 2);
        }
    }

    public class Rigidbody2D : Component { }

    public class Collider : Component { }

    internal static class Triggers
    {
        private static readonly Dictionary<long, (Collider2D a, Collider2D b)> _contacts = new Dictionary<long, (Collider2D, Collider2D)>();
        private static readonly HashSet<long> _now = new HashSet<long>();
        private static readonly List<(Collider2D a, Collider2D b)> _enter = new List<(Collider2D, Collider2D)>();
        private static readonly List<long> _exit = new List<long>();

        internal static void Reset() { _contacts.Clear(); }

        internal static void Step(List<Collider2D> cols)
        {
            _now.Clear();
            _enter.Clear();
            _exit.Clear();
            foreach (var c in cols)
            {
                c._body = c.GetComponentInParent<Rigidbody2D>();
                c.Measure();
            }
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    // Every overlap counts as a trigger contact, since colliders here have no
                    // isTrigger flag, unlike Unity, which sends trigger messages only when one of
                    // the pair is a trigger.
                    if (ReferenceEquals(a._body, b._body) || ReferenceEquals(a.gameObject, b.gameObject) || !Overlap(a, b)) continue;
                    long k = Key(a, b);
                    _now.Add(k);
                    if (!_contacts.ContainsKey(k)) _enter.Add((a, b));
                }
            }
            foreach (var k in _contacts.Keys) if (!_now.Contains(k)) _exit.Add(k);
            foreach (var k in _exit)
            {
                var (a, b) = _contacts[k];
                _contacts.Remove(k);
                Send(a, b, "OnTriggerExit2D");
                Send(b, a, "OnTriggerExit2D");
            }
            foreach (var (a, b) in _enter)
            {
                if (!Alive(a) || !Alive(b)) continue;
                _contacts[Key(a, b)] = (a, b);
                Send(a, b, "OnTriggerEnter2D");
                Send(b, a, "OnTriggerEnter2D");
            }
        }

        private static bool Alive(Collider2D c) { return c.enabled && c.gameObject.activeInHierarchy; }

        private static long Key(Collider2D a, Collider2D b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (long)x << 32 | (uint)y : (long)y << 32 | (uint)x;
        }

        private static bool Overlap(Collider2D a, Collider2D b)
        {
            // A collider scaled to nothing in any direction has no shape and touches nothing.
            if (a._half.x == 0 || a._half.y == 0 || b._half.x == 0 || b._half.y == 0) return false;
            var d = a._center - b._center;
            if (a is CircleCollider2D && b is CircleCollider2D)
            {
                float r = a._half.x + b._half.x;
                return d.x * d.x + d.y * d.y <= r * r;
            }
            float dx = Mathf.Abs(d.x) - a._half.x - b._half.x, dy = Mathf.Abs(d.y) - a._half.y - b._half.y;
            if (a is BoxCollider2D && b is BoxCollider2D) return dx <= 0 && dy <= 0;
            var circle = a is CircleCollider2D ? a : b;
            dx = Mathf.Max(dx + circle._half.x, 0);
            dy = Mathf.Max(dy + circle._half.y, 0);
            return dx * dx + dy * dy <= circle._half.x * circle._half.x;
        }

        private static void Send(Collider2D c, Collider2D other, string message)
        {
            if (c._destroyed) return;
            SendTo(c.gameObject, other, message);
            if (c._body != null && !ReferenceEquals(c._body.gameObject, c.gameObject)) SendTo(c._body.gameObject, other, message);
        }

        private static void SendTo(GameObject g, Collider2D other, string message)
        {
            foreach (var comp in g._components.ToArray())
            {
                if (comp is MonoBehaviour m && !m._destroyed) EngineHost.Send(m, message, other, true);
            }
        }
    }
}
