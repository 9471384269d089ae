// Stand-in for UnityEngine.GameObject: keeps its name, tag, layer, active flag, components and Transform.
// Components are added, found by type (interfaces too) and removed; a live list serves Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            live.Add(this);
            Attach(new Transform());
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is kept as the tag here, whereas Unity throws a UnityException when a tag
        /// that is not defined in the project is assigned.
        /// </summary>
        public string tag { get; set; }
        /// <summary>
        /// Any int is kept here, whereas Unity only accepts layers in the range 0 to 31 and logs an
        /// error otherwise.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == active)
                return;
            if (!value)
                foreach (Behaviour b in GetComponentsInChildren<Behaviour>(true))
                    b.Disable();
            active = value;
            Activate();
        }

        // Awake once, then OnEnable, for every component of the tree that has just come alive.
        internal void Activate()
        {
            foreach (Component c in GetComponentsInChildren<Component>(false))
                c.Wake();
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        // Components a type requires come first; a RectTransform takes the place of the plain Transform.
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null)
                    AddComponent(r.type);
            Component c = (Component)Activator.CreateInstance(type, true);
            if (c is RectTransform && !(transform is RectTransform))
            {
                transform.CopyTo((RectTransform)c);
                c.gameObject = this;
                components[0] = c;
                return c;
            }
            Attach(c);
            Activate();
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is Behaviour)
                ((Behaviour)c).Disable();
            c.Destroyed();
            components.Remove(c);
        }

        internal void DestroyTree()
        {
            transform.Detach();
            foreach (Transform child in transform.children.ToArray())
                DestroyImmediate(child.gameObject);
            foreach (Component c in components.ToArray().Reverse())
            {
                RemoveComponent(c);
                c.destroyed = true;
            }
            live.Remove(this);
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            GameObject copy = (GameObject)MemberwiseClone();
            map[this] = copy;
            copy.components = new List<Component>();
            foreach (Component c in components)
            {
                Component cc = c.Clone();
                copy.Attach(cc);
                map[c] = cc;
            }
            copy.transform.children = transform.children.Select(t => t.gameObject.CloneTree(map).transform).ToList();
            live.Add(copy);
            return copy;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            GetComponentsInChildren(includeInactive, result);
            return result.ToArray();
        }

        // This object first, then its children depth first, as the engine orders them.
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            Collect(includeInactive, result);
        }

        void Collect<T>(bool includeInactive, List<T> result)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            result.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children)
                child.gameObject.Collect(includeInactive, result);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() != null)
                    return t.gameObject.GetComponent<T>();
            return default(T);
        }

        // A name, or a path of names ending in it ("a/b"; "/a" for a root object), among active objects.
        public static GameObject Find(string name)
        {
            return live.FirstOrDefault(g => g.activeInHierarchy && g.transform.HasPath(name));
        }

        /// <summary>
        /// A tag that no object carries gives an empty array here, even when the tag was never
        /// defined, whereas Unity throws a UnityException for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return live.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }
    }
}
