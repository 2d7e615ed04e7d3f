// Stand-in for the Unity engine (UnityEngine): camera, sprites, renderers, 2D collider, animator
// and audio. Nothing is drawn or heard: each part keeps the state the host shows.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public static Camera main
        {
            get
            {
                foreach (var go in EngineHost.Objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        var c = go.GetComponent<Camera>();
                        if (c != null && c.enabled)
                            return c;
                    }
                return null;
            }
        }
        public float aspect => (float)Screen.width / Screen.height;
        /// <summary>
        /// The orthographic formula is used whatever orthographic holds, and the camera's rotation
        /// and viewport are ignored; Unity projects through the camera's full matrices, perspective
        /// included.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
                c.y + (p.y / Screen.height * 2f - 1f) * orthographicSize, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3(((w.x - c.x) / (orthographicSize * aspect) + 1f) / 2f * Screen.width,
                ((w.y - c.y) / orthographicSize + 1f) / 2f * Screen.height, w.z - c.z);
        }
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public float pixelsPerUnit { get; private set; }
        /// <summary>
        /// pivot is dropped here, while Unity keeps it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
            => new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;
        /// <summary>
        /// The box is treated as axis-aligned, so a rotated transform is ignored; Unity tests the
        /// rotated shape.
        /// </summary>
        public bool OverlapPoint(Vector2 point)
        {
            Vector3 s = transform.lossyScale;
            Vector2 center = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            return Math.Abs(point.x - center.x) <= Math.Abs(size.x * s.x) / 2f
                && Math.Abs(point.y - center.y) <= Math.Abs(size.y * s.y) / 2f;
        }
    }

    /// <summary>Keeps its parameters, its pending triggers and the last state played.</summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly HashSet<string> triggers = new HashSet<string>();
        public string state = "";
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        /// <summary>
        /// A trigger stays set until ResetTrigger or Rebind; in Unity a transition that uses a
        /// trigger consumes it.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public void Play(string stateName) => state = stateName;
        public void Rebind()
        {
            bools.Clear();
            triggers.Clear();
            state = "";
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Plays for its clip's length (scaled by pitch), or until stopped when looping.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        /// <summary>
        /// playOnAwake is only stored: nothing starts playing when the source is enabled, unlike
        /// Unity.
        /// </summary>
        public bool loop, playOnAwake = true;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        float endTime = -1;
        bool playing;
        public bool isPlaying => playing && (loop || Time.time < endTime);
        public void Play()
        {
            playing = true;
            endTime = Time.time + (clip == null ? 0 : clip.length / Math.Max(Math.Abs(pitch), 0.01f));
        }
        public void Stop() => playing = false;
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Keeps the values of its exposed parameters.</summary>
    public class AudioMixer : Object
    {
        public readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Any name is accepted and reported as set; Unity returns false for a name that is not an
        /// exposed parameter.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }
}
