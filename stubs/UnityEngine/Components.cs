// Stand-in for Unity's built-in components (Camera, Canvas, renderers, Animator, AudioSource, ParticleSystem): they keep state and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }

        public int pixelWidth => targetTexture?.width ?? Screen.width;

        public int pixelHeight => targetTexture?.height ?? Screen.height;

        /// <summary>
        /// Draws nothing, whereas Unity renders the camera's view.
        /// </summary>
        public void Render() { }

        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var v = ScreenToViewportPoint(p);
            // Maps as if the camera were orthographic with half-height 5, whatever its settings,
            // unlike Unity. At 1920×1080, screen point (1920,1080) gives local (8.89, 5, p.z).
            float h = 5, w = h * pixelWidth / pixelHeight;
            return transform.TransformPoint(new Vector3((v.x * 2 - 1) * w, (v.y * 2 - 1) * h, p.z));
        }

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.rotation * Vector3.forward);
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }

        public Camera worldCamera { get; set; }

        public Canvas rootCanvas
        {
            get
            {
                var root = this;
                for (var t = transform.parent; t != null; t = t.parent)
                    foreach (var c in t.gameObject.GetComponents<Canvas>()) root = c;
                return root;
            }
        }
    }

    public class Renderer : Component
    {
        Material _material;

        public bool enabled { get; set; } = true;

        public Material material { get => _material ??= new Material(Shader.Find("Standard")) { name = name }; set => _material = value; }

        /// <summary>
        /// A zero-size box at the position, unlike Unity's bounds, which follow the mesh.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public bool emitting { get; set; } = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public float normalizedTime { get; internal set; }

        public bool IsName(string name) =>
            string.Equals(name, state, System.StringComparison.OrdinalIgnoreCase) ||
            name.EndsWith("." + state, System.StringComparison.OrdinalIgnoreCase);
    }

    public class Animator : Behaviour
    {
        const string Entry = "Idle";
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        readonly Dictionary<int, (string state, float time, bool once)> layers = new Dictionary<int, (string, float, bool)>();

        public float speed { get; set; } = 1;

        public static int StringToHash(string name)
        {
            int h = 17;
            // The hash values differ from Unity's.
            foreach (var ch in name) h = unchecked(h * 31 + ch);
            names[h] = name;
            return h;
        }

        public void SetBool(int id, bool value) => parameters[id] = value;

        public void SetInteger(int id, int value) => parameters[id] = value;

        /// <summary>
        /// Jumps layer 0 to the state named like the trigger, and Update returns it to Idle after
        /// one cycle. Unity only sets a parameter for transitions.
        /// </summary>
        public void SetTrigger(int id)
        {
            if (names.TryGetValue(id, out var n)) layers[0] = (n, 0, true);
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0) => layers[layer < 0 ? 0 : layer] = (stateName, normalizedTime, false);

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0)
        {
            if (names.TryGetValue(stateNameHash, out var n)) Play(n, layer, normalizedTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
            layers.TryGetValue(layer, out var s) ? new AnimatorStateInfo { state = s.state, normalizedTime = s.time } : new AnimatorStateInfo { state = Entry };

        void Update()
        {
            foreach (var l in new List<int>(layers.Keys))
            {
                var s = layers[l];
                layers[l] = s.once && s.time > 1 ? (Entry, 0, false) : (s.state, s.time + speed * Time.deltaTime, s.once);
            }
        }
    }

    public class AudioSource : Behaviour
    {
        bool playing, paused;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1;

        public bool loop { get; set; }

        public bool playOnAwake { get; set; } = true;

        public float time { get; set; }

        public bool isPlaying => playing && !paused;

        public void Play()
        {
            playing = clip != null;
            paused = false;
            time = 0;
        }

        /// <summary>
        /// Ignores the delay, which Unity honours.
        /// </summary>
        public void Play(ulong delay) => Play();

        public void Pause() => paused = true;

        public void Stop()
        {
            playing = paused = false;
            time = 0;
        }

        void Update()
        {
            if (!isPlaying) return;
            time += Time.deltaTime;
            if (time < clip.length) return;
            if (loop) time = 0;
            else Stop();
        }
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public class WWWForm
    {
        /// <summary>
        /// Stores nothing, unlike Unity's WWWForm, which adds the field to the form data.
        /// </summary>
        public void AddField(string fieldName, string value) { }
    }
}
