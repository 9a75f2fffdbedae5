// Stand-in for Unity's built-in components (camera, audio, rendering, animation, particles, canvas):
// they keep the state that the code sets and reads; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name)
        {
            float v;
            return floats.TryGetValue(name, out v) ? v : 0f;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material instance;
        /// <summary>This renderer's own material, made on first use.</summary>
        public Material material { get { return instance ?? (instance = new Material()); } set { instance = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class Sprite : Object
    {
        public Vector2[] uv = { new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 0) };
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    /// <summary>Plays clips by name; the clip playing is the last one played or faded to.</summary>
    public class Animation : Behaviour
    {
        string current;
        public bool isPlaying { get { return current != null; } }
        public bool Play(string animation)
        {
            current = animation;
            return true;
        }
        public void CrossFade(string animation, float fadeLength = 0.3f) { current = animation; }
        public bool IsPlaying(string name) { return current == name; }
        public void Stop() { current = null; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play(bool withChildren = true) { isPlaying = true; }
        public void Stop(bool withChildren = true) { isPlaying = false; }
    }

    public class Canvas : Behaviour { }
}
