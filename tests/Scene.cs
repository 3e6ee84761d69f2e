using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene; the helpers build objects as a scene would hold them.</summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest() { Host.Reset(); }
    public void Dispose() { Host.Reset(); }

    /// <summary>A new object (under a parent, when given) with the components of the given types.</summary>
    protected static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>A new object holding one component of type T.</summary>
    protected static T Make<T>(string name = null, Transform parent = null) where T : Component =>
        Make(name ?? typeof(T).Name, parent, typeof(T)).GetComponent<T>();

    /// <summary>An audio clip of the given length.</summary>
    protected static AudioClip Clip(float seconds, string name = "clip") => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
}
