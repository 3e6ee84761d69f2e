// Plain stand-in of the Unity engine (Unity is not on these machines): the built-in components keep their
// state (audio, animation, particles, renderers, lights); physics has no simulation beyond velocity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
    }

    /// <summary>Plays for its clip's length (scaled by pitch), or until stopped when looping; with no clip it does not play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, spatialBlend, minDistance = 1, maxDistance = 500;
        public bool loop, mute, playOnAwake = true;
        [EngineState] bool playing;
        [EngineState] float startedAt;
        public float time { get => playing ? (Time.time - startedAt) * pitch : 0; set => startedAt = Time.time - value / Math.Max(pitch, 1e-5f); }
        public bool isPlaying => playing && clip != null && enabled && gameObject.activeInHierarchy && (loop || time < clip.length);
        public void Play() { if (clip == null) return; playing = true; startedAt = Time.time; }
        public void Play(ulong delay) => Play();
        public void Stop() => playing = false;
        public void Pause() => playing = false;
        public void UnPause() => playing = clip != null;
        public void PlayOneShot(AudioClip c, float volumeScale = 1) { if (c == null) return; if (!isPlaying) { clip = clip ?? c; Play(); } }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume = 1) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }

    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
        public float normalizedTime => 0;
    }

    /// <summary>Keeps its parameters and the last state played.</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1;
        public bool applyRootMotion;
        [EngineState] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [EngineState] readonly HashSet<string> triggers = new HashSet<string>();
        public string playedState { get; private set; }
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public bool IsTriggerSet(string name) => triggers.Contains(name);
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) => playedState = stateName;
        public void CrossFade(string stateName, float duration) => playedState = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = playedState };
    }

    /// <summary>Keeps its playing and emission state; emits nothing.</summary>
    public class ParticleSystem : Component
    {
        public bool playOnAwake = true, loop = true;
        public float duration = 5, startLifetime = 5, startSpeed = 5, startSize = 1, emissionRate = 10;
        public Color startColor = Color.white;
        [EngineState] bool playing;
        bool emit = true;
        public bool isPlaying => playing;
        public bool isStopped => !playing;
        public bool isPaused { get; private set; }
        public int particleCount => 0;
        public bool enableEmission { get => emit; set => emit = value; }
        public void Play() => Play(true);
        public void Play(bool withChildren) { playing = true; isPaused = false; if (withChildren) foreach (var p in Children()) p.playing = true; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { playing = false; if (withChildren) foreach (var p in Children()) p.playing = false; }
        public void Pause() { playing = false; isPaused = true; }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Emit(int count) { }
        IEnumerable<ParticleSystem> Children() => GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this);
        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public bool loop { get => ps.loop; set => ps.loop = value; }
            public float duration { get => ps.duration; set => ps.duration = value; }
            public Color startColor { get => ps.startColor; set => ps.startColor = value; }
            public float startSize { get => ps.startSize; set => ps.startSize = value; }
        }
        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.emit; set => ps.emit = value; }
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; props = new Dictionary<string, object>(source.props); name = source.name; }
        public void SetFloat(string name, float value) => props[name] = value;
        public float GetFloat(string name) => props.TryGetValue(name, out var v) && v is float f ? f : 0;
        public void SetColor(string name, Color value) { if (name == "_Color") color = value; else props[name] = value; }
        public Color GetColor(string name) => name == "_Color" ? color : props.TryGetValue(name, out var v) && v is Color c ? c : Color.clear;
        public void SetTexture(string name, Texture value) { if (name == "_MainTex") mainTexture = value; else props[name] = value; }
        public bool HasProperty(string name) => name == "_Color" || name == "_MainTex" || props.ContainsKey(name);
    }

    /// <summary>Keeps its materials; "material" gives this renderer its own copy, as Unity does.</summary>
    public class Renderer : Component
    {
        public bool enabled = true, castShadows = true, receiveShadows = true;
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
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class LineRenderer : Renderer { }
    public class TrailRenderer : Renderer
    {
        public float time = 5, startWidth = 1, endWidth = 1;
        public bool autodestruct, emitting = true;
        public void Clear() { }
    }

    public enum LightType { Spot, Directional, Point }
    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1, range = 10, spotAngle = 30;
        public LightType type = LightType.Point;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
    }
}
