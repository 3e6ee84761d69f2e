// Plain stand-in of the Unity engine (Unity is not on these machines): the object model, components,
// messages called by name, Instantiate as a deep clone and Destroy at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    /// <summary>
    /// Only two of Unity's hide flags are defined here. HideAndDontSave keeps Unity's value.
    /// </summary>
    public enum HideFlags { None, HideAndDontSave = 61 }

    public partial class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        internal bool destroyed;
        string objName = "";
        public virtual string name { get => objName; set => objName = value; }
        public override string ToString() => name;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
        public override int GetHashCode() => id;

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Scene.pendingDestroy.Add((obj, Time.time + t));
        }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) obj.DestroyNow(); }
        internal virtual void DestroyNow() { destroyed = true; }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in Scene.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
            }
            // As in Unity, the array is of the asked type, so `as T[]` works on it.
            if (!typeof(Object).IsAssignableFrom(type)) return found.ToArray();
            var typed = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(typed);
            return typed;
        }

        public static Object Instantiate(Object original) => Clone(original, null, null, null, false);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, null, null, parent, false);
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) => Clone(original, null, null, parent, worldPositionStays);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation, null, true);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, position, rotation, parent, true);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, null, null, parent, false);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation, null, true);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, position, rotation, parent, true);

        static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent, bool worldStays)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            // An Object that is neither a game object nor a component gets only a memberwise copy,
            // so its arrays and lists stay shared with the original. Unity's Instantiate copies
            // their serialized contents.
            if (srcGo == null) { var copy = (Object)original.MemberwiseClone(); copy.objName = original.name + "(Clone)"; return copy; }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var rootClone = GameObject.CloneStructure(srcGo, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            rootClone.name = srcGo.name + "(Clone)";
            var t = rootClone.transform;
            if (parent != null) t.SetParent(parent, worldStays);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            rootClone.Register(true);
            return (Object)map[original];
        }

        static readonly BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static IEnumerable<FieldInfo> Fields(Type t)
        {
            // Every instance field is copied, public or private, serialized or not, except
            // readonly and EngineState ones. Unity's Instantiate copies only serialized fields and
            // leaves the others at their initial values.
            for (; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(All))
                    if (!f.IsDefined(typeof(EngineStateAttribute)) && !f.IsInitOnly) yield return f;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, CloneValue(f.GetValue(src), map));
        }

        // A reference into the cloned hierarchy points at the clone; arrays, lists and plain serializable classes are copied.
        static object CloneValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object) return map.TryGetValue(v, out var m) ? m : v;
            var type = v.GetType();
            if (type.IsPrimitive || v is string || type.IsEnum || v is Delegate) return v;
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(type.GetElementType(), a.Length); map[v] = copy;
                for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type); map[v] = copy;
                foreach (var item in list) copy.Add(CloneValue(item, map));
                return copy;
            }
            // An instance of a class without [Serializable] is shared between original and clone
            // here. Unity does not serialize such a field, so its clone would not receive it.
            if (!type.IsDefined(typeof(SerializableAttribute))) return v;
            var obj = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            if (!type.IsValueType) map[v] = obj;
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(All)) f.SetValue(obj, CloneValue(f.GetValue(v), map));
            return obj;
        }
    }

    /// <summary>Marks the stand-in's own bookkeeping fields, which Instantiate does not copy.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class EngineStateAttribute : Attribute { }

    public partial class Component : Object
    {
        [EngineState] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string tag) => go.CompareTag(tag);
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => go.GetComponentsInParent<T>(includeInactive);
        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(method, value, options);
        internal override void DestroyNow()
        {
            if (destroyed) return;
            // Destroying the Transform destroys its whole game object here. Unity refuses and logs
            // an error instead.
            if (this is Transform) { go.DestroyNow(); return; }
            if (this is Behaviour b && b.enabled && go.activeInHierarchy) Messages.Call(this, "OnDisable");
            if (this is MonoBehaviour mb) { mb.StopAllCoroutines(); if (mb.awoken) Messages.Call(this, "OnDestroy"); }
            destroyed = true;
            go.components.Remove(this);
        }
    }

    public partial class Behaviour : Component
    {
        [EngineState] bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awoken && go.activeInHierarchy)
                {
                    Messages.Call(this, value ? "OnEnable" : "OnDisable");
                    // Disabling the script stops its coroutines here. In Unity they keep running
                    // while the script is disabled and stop only when the game object is
                    // deactivated or the script is destroyed.
                    if (!value) mb.StopAllCoroutines();
                }
            }
        }
        public bool isActiveAndEnabled => isEnabled && go != null && go.activeInHierarchy;
    }

    /// <summary>Finds and calls a script's messages by name, whatever their access; an exception is logged and ends that message only.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new();

        internal static MethodInfo[] Find(Type type, string name)
        {
            lock (cache)
            {
                if (cache.TryGetValue((type, name), out var found)) return found;
                var list = new List<MethodInfo>();
                for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && (list.Count == 0 || m.GetBaseDefinition() != list[0].GetBaseDefinition())));
                return cache[(type, name)] = list.ToArray();
            }
        }

        internal static bool Has(object target, string name) => Find(target.GetType(), name).Length > 0;

        /// <summary>Calls the message; returns whether the target has it. An IEnumerator result runs as a coroutine.</summary>
        internal static bool Call(Component target, string name, object arg = null, bool withArg = false)
        {
            var methods = Find(target.GetType(), name);
            if (methods.Length == 0) return false;
            var m = methods.FirstOrDefault(x => x.GetParameters().Length == (withArg ? 1 : 0)) ?? methods[0];
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                var result = m.Invoke(target, args);
                if (result is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            catch (ArgumentException ex) { Debug.LogException(ex); }
            return true;
        }
    }
}
