// Stand-in for UnityEngine's built-in components and assets: Camera, Renderer, Material, Texture, Sprite,
// TextAsset, AudioClip, AudioSource, Animator, Collider, UnityEngine.Video.VideoPlayer; and the plain
// UnityEngine.SceneManagement and AOT types whose names the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal static readonly List<Camera> s_all = new List<Camera>();
        public float fieldOfView = 60f;

        public Camera() { s_all.Add(this); }

        /// <summary>
        /// Returns the first camera created that is alive and active, whatever its tag, unlike
        /// Unity, which returns the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get { return s_all.Find(c => !c.m_destroyed && c.gameObject.activeInHierarchy); }
        }

        // A plain perspective projection on the screen's size.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = MathF.Tan(fieldOfView * MathF.PI / 360f) * p.z;
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(0.5f + 0.5f * p.x / (halfHeight * aspect), 0.5f + 0.5f * p.y / halfHeight, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    public class Texture : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public TextAsset(byte[] bytes) { this.bytes = bytes; }
        public byte[] bytes { get; private set; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_properties = new Dictionary<string, object>();

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            m_properties = new Dictionary<string, object>(source.m_properties);
        }

        public Color color
        {
            get { return m_properties.TryGetValue("_Color", out object c) ? (Color)c : Color.white; }
            set { m_properties["_Color"] = value; }
        }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetColor(string name, Color value) { m_properties[name] = value; }
        public void SetVector(string name, Vector4 value) { m_properties[name] = value; }
        public void SetTexture(string name, Texture value) { m_properties[name] = value; }
        public Texture GetTexture(string name) { return m_properties.TryGetValue(name, out object t) ? t as Texture : null; }
    }

    public class Renderer : Component
    {
        Material m_material;
        [NonSerialized] bool m_ownCopy;

        public Material sharedMaterial { get { return m_material; } set { m_material = value; m_ownCopy = false; } }

        // The renderer's own copy, made on first use.
        public Material material
        {
            get
            {
                if (!m_ownCopy && m_material != null) { m_material = new Material(m_material); m_ownCopy = true; }
                return m_material;
            }
            set { m_material = value; m_ownCopy = true; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class Collider : Component { }

    public class AudioSource : Behaviour
    {
        AudioClip m_clip;
        [NonSerialized] bool m_playing, m_paused;
        public bool mute;

        // A new clip stops the one playing.
        public AudioClip clip
        {
            get { return m_clip; }
            set { if (value != m_clip) m_playing = false; m_clip = value; }
        }
        public bool isPlaying { get { return m_playing && !m_paused; } }
        public void Play() { m_playing = m_clip != null; m_paused = false; }
        public void Stop() { m_playing = false; m_paused = false; }
        public void Pause() { m_paused = true; }
        public void UnPause() { m_paused = false; }
        void OnDisable() { Stop(); }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    // One state of one second, started when the object is shown.
    public class Animator : Behaviour
    {
        [NonSerialized] double m_shownAt;
        void OnEnable() { m_shownAt = Time.s_time; }
        /// <summary>
        /// layerIndex is ignored in this stub, unlike Unity, where it selects the layer that is
        /// read.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { normalizedTime = (float)(Time.s_time - m_shownAt) };
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length;
    }

    // Plays a blank clip: prepared on its first frame; after Play, loopPointReached once the clip's length has played.
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;
        public VideoClip clip;
        [NonSerialized] bool m_prepared, m_playing;
        [NonSerialized] double m_played;

        public void Play() { m_playing = true; }
        public void Stop() { m_playing = false; m_played = 0; }

        void Update()
        {
            if (!m_prepared)
            {
                m_prepared = true;
                if (prepareCompleted != null) prepareCompleted(this);
                return;
            }
            if (!m_playing) return;
            m_played += Engine.FrameTime;
            if (m_played + 1e-6 >= clip.length)
            {
                m_playing = false;
                if (loopPointReached != null) loopPointReached(this);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Has no members in this stub, unlike Unity's SceneManager, which loads and unloads scenes.
    /// </summary>
    public static class SceneManager { }
}

namespace AOT
{
    /// <summary>
    /// Takes no arguments here, unlike Unity's attribute, whose constructor takes the delegate
    /// type.
    /// </summary>
    public class MonoPInvokeCallbackAttribute : Attribute { }
}
