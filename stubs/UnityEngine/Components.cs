// Stand-in for the Unity engine's rendering, audio, animation and camera parts and their assets:
// nothing is drawn or heard; they keep their values (and the Animator plays clip events when it is
// enabled and when a bool parameter turns true).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object { }

    public class AudioClip : Object
    {
        /// <summary>
        /// Always 0 here, while Unity gives the clip's length in seconds.
        /// </summary>
        public float length { get { return 0; } }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        private Vector3[] _positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values here, while Unity reports the actual screen size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public class Camera : Behaviour
    {
        internal static readonly List<Camera> All = new List<Camera>();

        public Camera() { All.Add(this); }

        /// <summary>
        /// Returns the first enabled camera on an active object, while Unity's Camera.main also
        /// requires the MainCamera tag.
        /// </summary>
        public static Camera main { get { return All.Find(c => c.enabled && c.gameObject.activeInHierarchy); } }

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// Every camera counts as orthographic and unrotated here, unlike Unity: with size 5 and
        /// aspect 0.5625 at the origin, viewport (0,0) maps to (-2.8125, -5).
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var p = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3(p.x + (2 * v.x - 1) * w, p.y + (2 * v.y - 1) * h, p.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 v)
        {
            return ViewportToWorldPoint(new Vector3(v.x / Screen.width, v.y / Screen.height, v.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 v)
        {
            var p = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3(((v.x - p.x) / w + 1) / 2 * Screen.width, ((v.y - p.y) / h + 1) / 2 * Screen.height, v.z - p.z);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool mute { get; set; }
        public bool loop { get; set; }

        public void Play() { }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class AnimationClip : Object
    {
        private readonly List<AnimationEvent> _events = new List<AnimationEvent>();

        public float length { get; set; }
        public AnimationEvent[] events { get { return _events.ToArray(); } }

        public void AddEvent(AnimationEvent evt) { _events.Add(evt); }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        private float _clipTime = -1;
        private string _state;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public bool GetBool(string name) { return _bools.TryGetValue(name, out var v) && v; }

        public void SetBool(string name, bool value)
        {
            bool old = GetBool(name);
            _bools[name] = value;
            if (value && !old && enabled && gameObject.activeInHierarchy) _clipTime = 0;
            else if (!value && old) Stop();
        }

        /// <summary>
        /// Only stores the name here, and Tick still runs all the controller's clips, while Unity
        /// switches to that state.
        /// </summary>
        public void Play(string stateName) { _state = stateName; }

        internal void Stop() { _clipTime = -1; }

        // The default state's clips play each time the Animator is enabled on an active object.
        internal void Restart() { _clipTime = 0; }

        internal override void EnabledChanged() { if (enabled && gameObject.activeInHierarchy) Restart(); else Stop(); }

        internal void Tick()
        {
            if (_clipTime < 0 || runtimeAnimatorController == null) return;
            float prev = _clipTime, now = _clipTime += Time.deltaTime, end = 0;
            foreach (var clip in runtimeAnimatorController.animationClips)
            {
                end = Mathf.Max(end, clip.length);
                foreach (var e in clip.events)
                {
                    if ((prev == 0 || e.time > prev) && e.time <= now) gameObject.SendMessage(e.functionName);
                }
            }
            if (_clipTime == now && now >= end) Stop();
        }
    }
}
