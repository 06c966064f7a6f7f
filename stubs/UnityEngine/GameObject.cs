// Stand-in for UnityEngine.GameObject (Unity engine), written for this project.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        // As in Unity, typeof(RectTransform) among the components replaces the Transform.
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool active)
        {
            this.name = name;
            this.active = active;
            Attach(new Transform());
            Engine.Register(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is kept as a tag here, whereas Unity throws when the tag is not defined in
        /// the Tag Manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept as the layer here, whereas Unity accepts only 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (value == active || destroyed) return;
            bool was = activeInHierarchy;
            active = value;
            Engine.ActiveChanged(this, was);
        }

        void Attach(Component c)
        {
            c.go = this;
            if (c is Transform t) { transform = t; components.Insert(0, t); }
            else components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        internal Component AddComponent(Type type)
        {
            if (type.IsSubclassOf(typeof(Transform)) || type == typeof(Transform))
            {
                if (type.IsInstanceOfType(transform)) return transform;
                Transform old = transform;
                components.Remove(old);
                Attach((Component)Activator.CreateInstance(type, true));
                transform.ReplaceOf(old);
                return transform;
            }
            // RequireComponent and DisallowMultipleComponent are ignored here. Unity adds the
            // required components and refuses a second copy.
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Added(c);
            return c;
        }

        internal Component AddForClone(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return AddComponent(type);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Track(c);
            return c;
        }

        public T GetComponent<T>() { foreach (Component c in components) if (c is T t) return t; return default; }
        public T[] GetComponents<T>() { var found = new List<T>(); foreach (Component c in components) if (c is T t) found.Add(t); return found.ToArray(); }
        // Depth first, on active objects only.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        // A path "A/B/C" names an active object C whose parent is B whose parent is A; a leading
        // "/" asks for A to be a root.
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in Engine.Objects())
            {
                if (!g.activeInHierarchy) continue;
                Transform t = g.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.gameObject.name == parts[i]) { t = t.parent; i--; }
                if (i < 0 && (!rooted || t == null)) return g;
            }
            return null;
        }
    }
}
