// Stand-in for Unity's built-in components (camera, animation, particles, renderers, audio, web camera): they hold their state and keep time; nothing renders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; }
        /// <summary>
        /// Always the screen's width over height and read-only here; Unity's aspect can be set and
        /// otherwise follows the camera's viewport.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first enabled, active camera tagged MainCamera (found among the cameras, not every component).</summary>
        public static Camera main
        {
            get
            {
                s_cameras.RemoveAll(c => c.m_destroyed);
                List<Camera> found = s_cameras.FindAll(c => c.enabled && !c.gameObject.m_asset && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera"));
                return found.Count > 1 ? Engine.AllComponents(false).OfType<Camera>().FirstOrDefault(c => found.Contains(c)) : found.FirstOrDefault();
            }
        }
        static readonly List<Camera> s_cameras = new List<Camera>();
        public Camera() { s_cameras.Add(this); }

        /// <summary>
        /// Empty here, so nothing is drawn; Unity's Render draws the camera's view at once.
        /// </summary>
        public void Render() { }

        // Pixel coordinates with z the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            Vector2 half = HalfSize(v.z);
            return new Vector3((v.x / half.x * 0.5f + 0.5f) * Screen.width, (v.y / half.y * 0.5f + 0.5f) * Screen.height, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector2 half = HalfSize(s.z);
            Vector3 v = new Vector3((s.x / Screen.width - 0.5f) * 2 * half.x, (s.y / Screen.height - 0.5f) * 2 * half.y, s.z);
            return transform.position + transform.rotation * v;
        }
        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(s.x, s.y, 1));
            return orthographic ? new Ray(near - transform.forward, transform.forward) : new Ray(transform.position, near - transform.position);
        }
        Vector2 HalfSize(float distance)
        {
            float h = orthographic ? orthographicSize : Mathf.Max(Mathf.Abs(distance), 1e-4f) * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        /// <summary>
        /// Fixed at 1 in this stub; in Unity it is the clip's blend weight in the current state.
        /// </summary>
        public float weight => 1;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal string m_name;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public bool IsName(string name) => m_name == name || m_name != null && m_name.EndsWith("." + name);
    }

    // No controller asset: parameters are held, and a played state runs for one second of animation.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
        string m_state = "Default";
        float m_start;
        public float speed { get; set; } = 1;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer) =>
            new[] { new AnimatorClipInfo { clip = runtimeAnimatorController.animationClips.FirstOrDefault(c => c.name == m_state) ?? new AnimationClip { name = m_state } } };
        public void Update(float deltaTime) => m_start -= deltaTime / (speed == 0 ? 1 : speed);
        public bool applyRootMotion { get; set; }

        public void SetInteger(string name, int value) => m_params[name] = value;
        public int GetInteger(string name) => m_params.TryGetValue(name, out object v) ? (int)v : 0;
        public void SetBool(string name, bool value) => m_params[name] = value;
        public bool GetBool(string name) => m_params.TryGetValue(name, out object v) && (bool)v;
        public void SetFloat(string name, float value) => m_params[name] = value;
        public float GetFloat(string name) => m_params.TryGetValue(name, out object v) ? (float)v : 0;
        public void SetTrigger(string name) => m_params[name] = true;
        public void ResetTrigger(string name) => m_params.Remove(name);
        public void Play(string stateName, int layer = -1, float normalizedTime = 0)
        {
            m_state = stateName;
            m_start = Time.time - normalizedTime;
        }
        /// <summary>
        /// The duration is ignored and the state switches at once; Unity blends from the old state
        /// over that time.
        /// </summary>
        public void CrossFade(string stateName, float duration, int layer = -1) => Play(stateName, layer);
        /// <summary>
        /// Length is always 1 here, whatever the clip; Unity reports the length of the state's clip
        /// in seconds.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
            new AnimatorStateInfo { m_name = m_state, length = 1, normalizedTime = (Time.time - m_start) * speed };
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1;
        public WrapMode wrapMode { get; set; }
    }

    public class AnimationState
    {
        internal float m_start;
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float speed { get; set; } = 1;
        public float length => clip.length;
        public WrapMode wrapMode { get; set; }
        public float time { get => (Time.time - m_start) * speed; set => m_start = Time.time - value / (speed == 0 ? 1 : speed); }
        public float normalizedTime { get => time / length; set => time = value * length; }
    }

    // Legacy animation: a played clip runs for its length (a blank one-second clip where none was given).
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
        AnimationState m_playing;
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public bool playAutomatically { get; set; } = true;

        public AnimationState this[string name] => State(name);
        AnimationState State(string name)
        {
            if (!m_states.TryGetValue(name, out AnimationState s))
                m_states[name] = s = new AnimationState { name = name, clip = clip != null && clip.name == name ? clip : new AnimationClip { name = name } };
            return s;
        }
        public AnimationClip GetClip(string name) => m_states.TryGetValue(name, out AnimationState s) ? s.clip : null;
        public bool Play() => Play(clip != null ? clip.name : m_states.Keys.FirstOrDefault() ?? "default");
        public bool Play(string name)
        {
            m_playing = State(name);
            m_playing.m_start = Time.time;
            return true;
        }
        public void CrossFade(string name) => Play(name);
        public void Stop() => m_playing = null;
        public void Rewind() { if (m_playing != null) m_playing.m_start = Time.time; }
        public bool IsPlaying(string name) => isPlaying && m_playing.name == name;
        public bool isPlaying =>
            m_playing != null && (Looping(m_playing) || m_playing.time < m_playing.length);
        bool Looping(AnimationState s) => (s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode) == WrapMode.Loop;
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem m_ps;
            public float duration { get => m_ps.m_duration; set => m_ps.m_duration = value; }
            public bool loop { get => m_ps.m_loop; set => m_ps.m_loop = value; }
            /// <summary>
            /// Unlike duration and loop, this value lives only in the struct copy that main
            /// returns, so a value set on it is lost; Unity's module writes it through to the
            /// system.
            /// </summary>
            public float simulationSpeed { get; set; }
        }
        internal float m_duration = 5;
        internal bool m_loop = true;
        bool m_playing;
        float m_start;
        public MainModule main => new MainModule { m_ps = this };
        public float duration => m_duration;
        public bool loop { get => m_loop; set => m_loop = value; }
        public bool isPlaying => m_playing && (m_loop || Time.time - m_start < m_duration);
        public bool isStopped => !isPlaying;
        public void Play() => Play(true);
        public void Play(bool withChildren) { m_playing = true; m_start = Time.time; }
        public void Stop() => m_playing = false;
        public void Stop(bool withChildren) => m_playing = false;
        /// <summary>
        /// Pause acts as Stop here, and a later Play starts the timer over; in Unity a paused
        /// system resumes where it was.
        /// </summary>
        public void Pause() => m_playing = false;
        public void Clear() { }
    }

    public class Renderer : Component
    {
        Material[] m_materials = { new Material() };
        public bool enabled { get; set; } = true;
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public Material material { get => m_materials[0]; set => m_materials[0] = value; }
        /// <summary>
        /// The same slot as material here; in Unity the material getter hands out a per-renderer
        /// copy, while sharedMaterial is the asset shared by all.
        /// </summary>
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials { get => m_materials; set => m_materials = value; }
        public Material[] sharedMaterials { get => m_materials; set => m_materials = value; }
        /// <summary>
        /// Centred on the position and sized by the lossy scale, not by the mesh as in Unity.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
    }
    public class TrailRenderer : Renderer { public float time { get; set; } = 5; public void Clear() { } }
    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; } = new Mesh();
        public Mesh sharedMesh { get => mesh; set => mesh = value; }
    }
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
    }
    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1;
    }

    // Sound is not played; a source keeps its clip, volume and playing time.
    public class AudioSource : Behaviour
    {
        float m_start = -1;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public readonly List<AudioClip> OneShots = new List<AudioClip>();
        public bool isPlaying => m_start >= 0 && clip != null && (loop || Time.time - m_start < clip.length);
        public float time => m_start < 0 ? 0 : Time.time - m_start;
        public void Play() => m_start = Time.time;
        public void Stop() => m_start = -1;
        /// <summary>
        /// Pause acts as Stop here, so time drops to 0; Unity keeps the playback position for a
        /// later UnPause.
        /// </summary>
        public void Pause() => m_start = -1;
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1);
        /// <summary>
        /// The volume scale is ignored and the clip is only appended to OneShots; nothing plays,
        /// and OneShots is not part of Unity's AudioSource.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale) => OneShots.Add(c);
    }
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }

    // A camera that gives blank frames.
    public class WebCamTexture : Texture
    {
        /// <summary>
        /// Always these two made-up devices here; Unity lists the cameras actually attached.
        /// </summary>
        public static WebCamDevice[] devices => new[] { new WebCamDevice { name = "Camera 0" }, new WebCamDevice { name = "Camera 1", isFrontFacing = true } };
        public WebCamTexture() : this("", 640, 480, 30) { }
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = deviceName; width = requestedWidth; height = requestedHeight; this.requestedFPS = requestedFPS;
        }
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight) : this(deviceName, requestedWidth, requestedHeight, 30) { }
        public string deviceName { get; set; }
        public float requestedFPS { get; set; }
        public bool isPlaying { get; private set; }
        public int videoRotationAngle => 0;
        public bool videoVerticallyMirrored => false;
        public bool didUpdateThisFrame => isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public Color32[] GetPixels32() => new Color32[width * height];
    }

    // Immediate-mode GUI: called only from OnGUI, which no renderer calls here.
    public class GUIStyleState { public Color textColor { get; set; } }
    public class GUIStyle
    {
        public GUIStyleState normal { get; } = new GUIStyleState();
        public int fontSize { get; set; }
    }
    public static class GUILayout
    {
        public static Vector2 BeginScrollView(Vector2 scroll) => scroll;
        public static void EndScrollView() { }
        public static void Label(string text, GUIStyle style) { }
    }
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
