// Stand-in for Unity's UnityEngine.GameObject: components, active flag, tag; missing Find paths are created.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        static readonly string[] Tags = { "Untagged", "Respawn", "Finish", "EditorOnly", "MainCamera", "Player", "GameController", "UiManager" };
        internal readonly List<Component> components = new List<Component>();
        internal bool asset, active = true;
        internal string scene;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            transform = new RectTransform { go = this };
            components.Add(transform);
            if (!asset) Engine.AddRoot(this);
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public string tag { get; set; } = "Untagged";

        public bool activeInHierarchy => active && !destroyed && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.Activate(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) => Engine.Add(this, type, 0);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            var c = components.FirstOrDefault(x => type.IsInstanceOfType(x) && !x.destroyed);
            // When no live component matches, a concrete component type is added and returned;
            // Unity's GetComponent returns null instead.
            if (c == null && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface) c = AddComponent(type);
            return c;
        }

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var c = GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
            // With nothing found, the fallback GetComponent may add a component, where Unity
            // returns null.
            return c != null ? c : GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.Walk().Where(t => includeInactive || t.gameObject.activeInHierarchy || asset).SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();

        public static GameObject Find(string name)
        {
            var path = name.TrimStart('/').Split('/');
            var root = Engine.Live().FirstOrDefault(g => g.transform.parent == null && g.name == path[0] && g.activeInHierarchy);
            if (path.Length == 1)
            {
                var hit = root ?? Engine.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
                if (hit) return hit;
            }
            // A missing root or child path is created rather than found; Unity's Find returns
            // null.
            if (!root) root = new GameObject(path[0]);
            return path.Length == 1 ? root : root.transform.Find(string.Join("/", path.Skip(1))).gameObject;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            if (!Tags.Contains(tag)) throw new UnityException("Tag: " + tag + " is not defined.");
            return Engine.Live().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }
}
