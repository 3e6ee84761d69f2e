// Plain stand-in of the Unity engine (Unity is not on these machines): GameObject, its components and activation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        bool selfActive = true;
        internal bool registered;
        string objTag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            tr = new Transform { go = this };
            components.Add(tr);
            if (register) Register(false);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted here, unlike Unity, which throws a UnityException when the tag is
        /// not defined in the tag manager.
        /// </summary>
        public string tag { get => objTag; set => objTag = value; }
        public int layer { get; set; }
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && !destroyed && (tr.parent == null || tr.parent.go.activeInHierarchy);
        public bool CompareTag(string t) => objTag == t;

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            var before = Subtree().Where(g => g.activeInHierarchy).ToList();
            selfActive = value;
            if (value) { if (registered) Activated(Subtree().Where(g => g.activeInHierarchy && !before.Contains(g))); }
            else foreach (var g in before) g.Deactivated();
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (var child in tr.children.ToArray())
                foreach (var g in child.go.Subtree()) yield return g;
        }

        // Awake once, then OnEnable for each enabled script, as objects become active.
        static void Activated(IEnumerable<GameObject> objects)
        {
            var list = objects.ToList();
            foreach (var g in list)
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && g.activeInHierarchy)
                    {
                        if (!mb.awoken) { mb.awoken = true; Messages.Call(mb, "Awake"); }
                        if (mb.enabled && !mb.destroyed && g.activeInHierarchy) Messages.Call(mb, "OnEnable");
                    }
        }

        void Deactivated()
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    mb.StopAllCoroutines();
                    if (mb.enabled) Messages.Call(mb, "OnDisable");
                }
        }

        // Puts a new object (and its children) into the scene and wakes its scripts.
        internal void Register(bool wake)
        {
            var list = Subtree().ToList();
            foreach (var g in list) if (!g.registered) { g.registered = true; Scene.objects.Add(g); }
            if (wake) Activated(list.Where(g => g.activeInHierarchy));
        }

        internal void Unregister()
        {
            foreach (var g in Subtree().ToList()) { g.registered = false; Scene.objects.Remove(g); }
        }

        internal static GameObject CloneStructure(GameObject src, Dictionary<object, object> map)
        {
            var clone = new GameObject(src.name, false) { selfActive = src.selfActive, objTag = src.objTag, layer = src.layer };
            map[src] = clone;
            if (src.tr is RectTransform) clone.ReplaceTransform(new RectTransform());
            map[src.tr] = clone.tr;
            clone.tr.CopyLocal(src.tr);
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.tr.children)
                CloneStructure(child.go, map).tr.SetParentRaw(clone.tr);
            return clone;
        }

        internal void ReplaceTransform(Transform t)
        {
            t.go = this;
            t.CopyLocal(tr);
            t.TakeHierarchy(tr);
            components[components.IndexOf(tr)] = t;
            tr = t;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type.IsSubclassOf(typeof(Transform)))
            {
                if (!type.IsInstanceOfType(tr)) ReplaceTransform((Transform)Activator.CreateInstance(type, true));
                return tr;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            if (c is MonoBehaviour) Serialized(c);
            components.Add(c);
            if (c is MonoBehaviour mb && registered && activeInHierarchy)
            {
                mb.awoken = true;
                Messages.Call(mb, "Awake");
                if (mb.enabled && !mb.destroyed && activeInHierarchy) Messages.Call(mb, "OnEnable");
            }
            return c;
        }

        // The inspector's serialization: a script's serialized strings, arrays, lists and plain classes are never null.
        static void Serialized(Component c)
        {
            foreach (var f in Fields(c.GetType()))
            {
                var t = f.FieldType;
                if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || f.GetValue(c) != null) continue;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
                else if (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();

        IEnumerable<GameObject> Below(bool includeInactive) =>
            includeInactive ? Subtree() : Subtree().Where(g => g.activeInHierarchy);
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Below(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        public T GetComponentInParent<T>() => GetComponentsInParent<T>().FirstOrDefault();
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (var t = tr; t != null; t = t.parent)
                if (includeInactive || t.go.activeInHierarchy) found.AddRange(t.go.GetComponents<T>());
            return found.ToArray();
        }

        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) received |= Messages.Call(mb, method, value, value != null);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {method} has no receiver!");
        }

        // Finds an active object by name, or by path ("a/b") from a root.
        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var root in Scene.objects.Where(g => g.tr.parent == null && g.name == parts[0] && g.activeInHierarchy).ToArray())
                {
                    var t = root.tr.Find(parts[1]);
                    if (t != null && t.go.activeInHierarchy) return t.go;
                }
                return null;
            }
            return Scene.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// An undefined tag gives null in this stub, unlike Unity, which throws a UnityException.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Scene.objects.FirstOrDefault(g => g.objTag == tag && g.activeInHierarchy);

        internal override void DestroyNow()
        {
            if (destroyed) return;
            var list = Subtree().ToList();
            foreach (var g in list)
            {
                bool wasActive = g.activeInHierarchy;
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb)
                    {
                        mb.StopAllCoroutines();
                        if (wasActive && mb.enabled && mb.awoken) Messages.Call(mb, "OnDisable");
                        if (mb.awoken) Messages.Call(mb, "OnDestroy");
                    }
            }
            if (tr.parent != null) tr.parent.children.Remove(tr);
            foreach (var g in list)
            {
                g.destroyed = true; g.registered = false; Scene.objects.Remove(g);
                foreach (var c in g.components) c.destroyed = true;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// Only two required types are held here, while Unity's RequireComponent also has a third
        /// field and a three-type constructor.
        /// </summary>
        public Type m_Type0, m_Type1;
        public RequireComponent(Type type) { m_Type0 = type; }
        public RequireComponent(Type type, Type type2) { m_Type0 = type; m_Type1 = type2; }
    }
}
