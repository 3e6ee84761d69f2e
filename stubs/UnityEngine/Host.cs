// Plain stand-in of the Unity engine (Unity is not on these machines): the scene's objects, the frame loop,
// and the host's side (what the editor and the device would do): step frames, press keys, click points.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        internal static string pendingLoad;

        internal static IEnumerable<MonoBehaviour> Scripts() =>
            objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray())
                .Where(mb => mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy);

        internal static void Send(string message)
        {
            foreach (var mb in Scripts().ToList())
                if (mb.isActiveAndEnabled && mb.started && !mb.destroyed) Messages.Call(mb, message);
        }

        internal static void EndOfFrame()
        {
            foreach (var item in pendingDestroy.Where(p => p.at <= Time.time).ToList())
            {
                pendingDestroy.Remove(item);
                item.obj.DestroyNow();
            }
            if (pendingLoad != null)
            {
                foreach (var g in objects.Where(g => g.tr.parent == null).ToList()) g.DestroyNow();
                pendingDestroy.Clear();
                Application.loadedLevelName = pendingLoad;
                pendingLoad = null;
            }
        }
    }

    /// <summary>The host's part (not Unity API): steps frames and feeds input, as the editor and the device would.</summary>
    public static class Host
    {
        public const float FrameTime = 1f / 60f;

        /// <summary>Runs one frame of the given length (before Time.timeScale).</summary>
        public static void Step(float deltaTime = FrameTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            foreach (var mb in Scene.Scripts().ToList())
                if (!mb.started && mb.isActiveAndEnabled) { mb.started = true; Messages.Call(mb, "Start"); }
            Scene.Send("FixedUpdate");
            Physics.Simulate(Time.deltaTime);
            Scene.Send("Update");
            foreach (var mb in Scene.Scripts().ToList()) mb.StepCoroutines(false);
            Scene.Send("LateUpdate");
            GUI.BeginFrame();
            Scene.Send("OnGUI");
            foreach (var mb in Scene.Scripts().ToList()) mb.StepCoroutines(true);
            AsyncOperation.StepAll();
            Scene.EndOfFrame();
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds, float deltaTime = FrameTime)
        {
            for (float t = 0; t < seconds - 1e-5f; t += deltaTime) Step(deltaTime);
        }

        /// <summary>The key is pressed (down, held and released) during the next frame that is stepped.</summary>
        public static void PressKey(KeyCode key) => Input.Press(key);

        /// <summary>The mouse (or a finger) clicks this screen point (origin bottom-left) during the next frame that is stepped.</summary>
        public static void Click(Vector2 point) => Input.Click(point);

        /// <summary>Takes an object out of the scene as an asset (a prefab): it does not run and is not found, and Instantiate copies it in.</summary>
        public static T Prefab<T>(T obj) where T : Object
        {
            var go = obj as GameObject ?? (obj as Component).gameObject;
            go.tr.parent = null;
            go.Unregister();
            return obj;
        }

        /// <summary>Empties the scene and resets the engine's state, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (var g in Scene.objects.Where(g => g.tr.parent == null).ToList()) g.DestroyNow();
            Scene.objects.Clear(); Scene.pendingDestroy.Clear(); Scene.pendingLoad = null;
            PlayerPrefs.DeleteAll();
            Time.Reset();
            Input.BeginFrame();
            Gizmos.drawn.Clear();
            Application.Reset();
            LayerMask.Reset();
        }
    }
}
