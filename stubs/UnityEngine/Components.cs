// Plain stand-in of the Unity engine (Unity is not on these machines): the built-in components keep their
// state (audio, animation, particles, renderers, lights); physics has no simulation beyond velocity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the state the scripts set and read back on audio, animation, particle, material,
    /// renderer, light and text components; nothing here makes sound, animates, emits or draws.
    /// </summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Plays for its clip's length (scaled by pitch), or until stopped when looping; with no clip it does not play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        [EngineState] bool playing;
        [EngineState] float startedAt;
        public bool isPlaying => playing && clip != null && enabled && gameObject.activeInHierarchy && (loop || Time.time - startedAt < clip.length);
        public void Play() { if (clip == null) return; playing = true; startedAt = Time.time; }
        public void Stop() => playing = false;
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
    }

    public class RuntimeAnimatorController : Object { }

    /// <summary>Keeps its parameters and the last state played.</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        [EngineState] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string playedState { get; private set; }
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
        /// <summary>
        /// Only records the state name and ignores layer and normalizedTime, whereas Unity's
        /// Animator moves to that state and runs it.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) => playedState = stateName;
    }

    /// <summary>Keeps its playing and emission state; emits nothing.</summary>
    public class ParticleSystem : Component
    {
        [EngineState] bool playing;
        bool emit = true;
        public bool isPlaying => playing;
        public bool enableEmission { get => emit; set => emit = value; }
        public void Play() { playing = true; foreach (var p in Children()) p.playing = true; }
        public void Stop(bool withChildren = true) { playing = false; if (withChildren) foreach (var p in Children()) p.playing = false; }
        IEnumerable<ParticleSystem> Children() => GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this);
    }

    public class Shader : Object { }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; props = new Dictionary<string, object>(source.props); name = source.name; }
        public void SetFloat(string name, float value) => props[name] = value;
        public float GetFloat(string name) => props.TryGetValue(name, out var v) && v is float f ? f : 0;
    }

    /// <summary>Keeps its materials; "material" gives this renderer its own copy, as Unity does.</summary>
    public class Renderer : Component
    {
        public bool enabled = true, castShadows = true;
        public Material[] sharedMaterials = { new Material((Shader)null) };
        [EngineState] bool ownMaterial;
        public Material sharedMaterial { get => sharedMaterials.FirstOrDefault(); set => sharedMaterials = new[] { value }; }
        public Material material
        {
            get
            {
                if (!ownMaterial && sharedMaterial != null) { sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray(); ownMaterial = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }
        public Material[] materials { get { var _ = material; return sharedMaterials; } set { sharedMaterials = value; ownMaterial = true; } }
    }
    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer
    {
        public float time = 5, startWidth = 1, endWidth = 1;
        /// <summary>
        /// Only stored: this stub never destroys anything, whereas Unity destroys the trail's
        /// object once its trail has faded when autodestruct is set.
        /// </summary>
        public bool autodestruct;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }
}
