// Stand-in for the Unity engine's Transform and RectTransform: a 2D hierarchy where only the
// z rotation counts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 _localPosition;
        internal float _localZ;
        internal Vector3 _localScale = Vector3.one;
        [NonSerialized] internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        internal float Z { get { return _parent == null ? _localZ : _parent.Z + _localZ; } }

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.position + Rot(_parent.Z, Vector3.Scale(_parent.lossyScale, _localPosition)); }
            set { _localPosition = _parent == null ? value : Div(Rot(-_parent.Z, value - _parent.position), _parent.lossyScale); }
        }

        /// <summary>
        /// Only the z angle is kept here: a set value loses its x and y, and the getter gives 0 for
        /// them, unlike Unity, which keeps a full 3D rotation.
        /// </summary>
        public Vector3 localEulerAngles { get { return new Vector3(0, 0, Norm(_localZ)); } set { _localZ = value.z; } }
        public Vector3 eulerAngles { get { return new Vector3(0, 0, Norm(Z)); } set { _localZ = value.z - (_parent == null ? 0 : _parent.Z); } }
        public Quaternion rotation { get { return Quaternion.Euler(0, 0, Z); } set { eulerAngles = value.eulerAngles; } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
        public Vector3 lossyScale { get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }
        public Vector3 up { get { return Rot(Z, Vector3.up); } }

        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        public int childCount { get { return _children.Count; } }
        public Transform GetChild(int index) { return _children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, _parent)) return;
            // A transform can't go under itself or one of its own children: the hierarchy stays as it was.
            for (var a = p; a != null; a = a._parent) if (a == this) return;
            var go = gameObject;
            bool was = go.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            float z = Z;
            Detach();
            if (p == null) EngineHost.AddRoot(go);
            else Attach(p);
            if (worldPositionStays)
            {
                position = pos;
                _localZ = z - (p == null ? 0 : p.Z);
                _localScale = p == null ? scale : Div(scale, p.lossyScale);
            }
            EngineHost.ActiveChanged(go, was);
        }

        internal void Attach(Transform p)
        {
            _parent = p;
            p._children.Add(this);
        }

        internal void Detach()
        {
            if (_parent == null) EngineHost.RemoveRoot(gameObject);
            else _parent._children.Remove(this);
            _parent = null;
        }

        internal void Take(Transform old)
        {
            _localPosition = old._localPosition;
            _localZ = old._localZ;
            _localScale = old._localScale;
            _parent = old._parent;
            if (_parent != null) _parent._children[_parent._children.IndexOf(old)] = this;
            _children.AddRange(old._children);
            foreach (var c in _children) c._parent = this;
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t._children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void Translate(Vector3 translation) { position += Rot(Z, translation); }
        /// <summary>
        /// Only eulers.z turns the transform in this stub, while Unity also applies the x and y
        /// angles.
        /// </summary>
        public void Rotate(Vector3 eulers) { _localZ += eulers.z; }

        private static Vector3 Rot(float deg, Vector3 v)
        {
            double r = deg * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(c * v.x - s * v.y), (float)(s * v.x + c * v.y), v.z);
        }

        private static float D(float a, float b) { return b == 0 ? 0 : a / b; }
        private static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(D(a.x, b.x), D(a.y, b.y), D(a.z, b.z)); }
        private static float Norm(float deg) { deg %= 360; return deg < 0 ? deg + 360 : deg; }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        /// <summary>
        /// Read and written as the local x and y, with no anchors or pivot, unlike Unity, where it
        /// is measured from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition { get { return _localPosition; } set { _localPosition = new Vector3(value.x, value.y, _localPosition.z); } }
    }
}
