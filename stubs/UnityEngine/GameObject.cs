// Part of the plain stand-in for the Unity engine: a game object holding components and a Transform.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true;
        internal bool keptOnLoad;
        internal bool active = true;

        public Transform transform { get; private set; }
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            transform = new Transform();
            Attach(transform);
            if (inScene) scene.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => inScene && !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = Hierarchy().Where(g => g.activeInHierarchy).ToList();
            active = value;
            foreach (var g in Hierarchy())
            {
                bool was = before.Contains(g);
                if (!was && g.activeInHierarchy) g.Activate();
                else if (was && !g.activeInHierarchy) g.Each<MonoBehaviour>(b => b.Disable());
            }
        }

        internal IEnumerable<GameObject> Hierarchy()
        {
            yield return this;
            foreach (Transform child in transform)
                foreach (var g in child.gameObject.Hierarchy()) yield return g;
        }

        /// <summary>Runs Awake the first time and OnEnable for enabled behaviours.</summary>
        internal void Activate()
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
            {
                if (!activeInHierarchy) return;
                b.Wake();
            }
        }

        internal void Each<T>(Action<T> action) where T : Component
        {
            foreach (var c in components.OfType<T>().ToList()) action(c);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type need = req.type == typeof(Collider2D) ? typeof(BoxCollider2D) : req.type;
                if (GetComponent(req.type) == null) AddComponent(need);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour b && activeInHierarchy) b.Wake();
            return c;
        }

        internal Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        /// <summary>Calls the named method, whatever its access, on every behaviour of the object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // An object where no behaviour has the method is passed over silently; Unity by
            // default logs an error when there is no receiver.
            Each<MonoBehaviour>(b => b.Call(methodName, value));
        }
    }
}
