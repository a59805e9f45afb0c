// Stand-in for the engine's animation (Animator, legacy Animation), audio, GUITexture/Gizmos and WWW file loading.
// Not the engine: only what the scripts in src/ and the host/tests use.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        // Read by the host/tests: the last state played, its layer and normalized time, and how many plays so far.
        internal string state; internal int layer; internal float normalizedTime; internal int plays;
        internal Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal Dictionary<string, int> ints = new Dictionary<string, int>();
        internal List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName; this.layer = layer; this.normalizedTime = normalizedTime; plays++;
            // Behaviours get OnStateEnter at once, inside Play, with a default AnimatorStateInfo;
            // the engine enters the state during its next animator update, with real state info,
            // and nothing is animated here.
            foreach (var b in behaviours.ToArray()) b.OnStateEnter(this, new AnimatorStateInfo(), Math.Max(layer, 0));
        }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public void Rebind() { state = null; bools.Clear(); ints.Clear(); }
    }

    public enum WrapMode { Once = 1 }

    public struct Keyframe
    {
        internal float time, value, inTangent, outTangent;
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        internal Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        // Cubic Hermite between keys, clamped outside them.
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0f;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe a = keys[i - 1], b = keys[i];
                if (t > b.time) continue;
                float d = b.time - a.time, s = (t - a.time) / d, s2 = s * s, s3 = s2 * s;
                return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * a.outTangent * d
                    + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * b.inTangent * d;
            }
            return keys[keys.Length - 1].value;
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName = "";
    }

    public class AnimationClip : Object
    {
        public WrapMode wrapMode;
        internal List<(string path, Type type, string property, AnimationCurve curve)> curves = new List<(string, Type, string, AnimationCurve)>();
        internal List<AnimationEvent> events = new List<AnimationEvent>();

        public float length
        {
            get { float l = 0f; foreach (var c in curves) if (c.curve.keys.Length > 0) l = Math.Max(l, c.curve.keys[c.curve.keys.Length - 1].time); return l; }
        }
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            curves.Add((relativePath, type, propertyName, curve));
        }
        public void AddEvent(AnimationEvent evt)
        {
            int i = events.Count;
            while (i > 0 && events[i - 1].time > evt.time) i--;
            events.Insert(i, evt);
        }
    }

    // Legacy Animation: plays one clip once over its length, ticking each frame.
    public class Animation : Behaviour
    {
        internal Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        internal AnimationClip playing; internal float time;
        int nextEvent, serial;

        public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }

        public bool Play(string animation)
        {
            if (!clips.TryGetValue(animation, out var clip)) return false;
            playing = clip; time = 0f; nextEvent = 0; serial++;
            Sample(clip, 0f);
            return true;
        }

        void Update()
        {
            if (playing == null) return;
            var clip = playing; int s = serial;
            time += Time.deltaTime;
            float end = clip.length;
            Sample(clip, Math.Min(time, end));
            while (s == serial && nextEvent < clip.events.Count && clip.events[nextEvent].time <= time)
                gameObject.SendMessage(clip.events[nextEvent++].functionName);
            if (s == serial && time >= end) playing = null;
        }

        void Sample(AnimationClip clip, float t)
        {
            foreach (var c in clip.curves)
            {
                Transform target = c.path == "" ? transform : transform.Find(c.path);
                if (target == null) continue;
                // Only the alpha of a GUITexture's colour is animated; curves for any other
                // component or property are ignored, unlike the engine, which drives whatever the
                // curve binds.
                if (target.GetComponent(c.type) is GUITexture g && c.property == "m_Color.a")
                {
                    Color col = g.color; col.a = c.curve.Evaluate(t); g.color = col;
                }
            }
        }
    }

    public class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name = "", float length = 0f) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool loop;   // set by a scene (looping ambience), not by the scripts
        // Read by the host/tests: Time.time at Play (-1 when stopped), paused, and every PlayOneShot.
        internal float playedAt = -1f; internal bool paused;
        internal List<(AudioClip clip, float volume)> oneShots = new List<(AudioClip, float)>();

        public bool isPlaying => playedAt >= 0f && !paused && clip != null && (loop || Time.time - playedAt < clip.length);
        public void Play() { playedAt = Time.time; paused = false; }
        public void Stop() { playedAt = -1f; paused = false; }
        public void Pause() { paused = true; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { oneShots.Add((clip, volumeScale)); }
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
        public Texture texture;
        public Color color = new Color(.5f, .5f, .5f, .5f);
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// Each draw call does nothing here, whereas the engine draws the shape in the scene view.
        /// </summary>
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public class Camera : Behaviour { }
    public class Collider : Component { }

    // Reads a file:// URL at once; texture size comes from the PNG (IHDR) or JPEG (SOF) header.
    public class WWW
    {
        readonly byte[] bytes;
        Texture2D tex;
        public string error { get; }

        public WWW(string url)
        {
            try
            {
                // Only file URLs are read, at once and in full inside the constructor, and any
                // other scheme ends with error set; the engine's WWW also fetches over the network
                // and loads in the background.
                if (!url.StartsWith("file://")) throw new IOException("Unsupported URL: " + url);
                bytes = File.ReadAllBytes(url.Substring(7));
            }
            catch (Exception e) { error = e.Message; }
        }

        public Texture2D texture => tex ?? (tex = Decode(bytes));

        /// <summary>
        /// Only the image size is read from the header and no pixels are decoded, unlike the
        /// engine, which fills the texture with the image.
        /// </summary>
        static Texture2D Decode(byte[] b)
        {
            if (b == null) return null;
            Texture2D Make(int w, int h) => new Texture2D(w, h);
            int Be16(int i) => b[i] << 8 | b[i + 1];
            if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
                return Make(Be16(16) << 16 | Be16(18), Be16(20) << 16 | Be16(22));
            if (b.Length < 4 || b[0] != 0xFF || b[1] != 0xD8) return null;
            for (int i = 2; i + 8 < b.Length;)
            {
                if (b[i] != 0xFF) return null;
                byte m = b[i + 1];
                if (m == 0xFF) { i++; continue; }
                if (m == 0xC0 || m == 0xC1 || m == 0xC2) return Make(Be16(i + 7), Be16(i + 5));
                if (m == 0xD9 || m == 0xDA) return null;
                i += m == 0x01 || (m >= 0xD0 && m <= 0xD7) ? 2 : 2 + Be16(i + 2);
            }
            return null;
        }
    }
}
