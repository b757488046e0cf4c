// Stand-in for the Unity engine: GameObject, a named node that holds components.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool active = true;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool atSceneRoot)
        {
            this.name = name;
            // Every object here starts with a RectTransform as its first component, while Unity
            // gives a new GameObject a plain Transform.
            Attach(new RectTransform());
            if (atSceneRoot) Engine.roots.Add(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
        }

        public Transform transform => (Transform)comps[0];

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !active) return false;
                var p = transform.parentT;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            var c = AddComponentNoMessages(typeof(T));
            Engine.Refresh(this);
            return (T)c;
        }

        // Adds [RequireComponent] types first if missing.
        internal Component AddComponentNoMessages(System.Type type)
        {
            foreach (RequireComponentAttribute req in type.GetCustomAttributes(typeof(RequireComponentAttribute), true))
            {
                bool has = false;
                foreach (var c in comps) has |= req.type.IsInstanceOfType(c);
                if (!has) AddComponentNoMessages(req.type);
            }
            var added = (Component)System.Activator.CreateInstance(type, true);
            Attach(added);
            return added;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps)
                if (c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in comps)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public static GameObject Find(string name)
        {
            foreach (var go in Engine.ActiveObjects())
                if (go.name == name) return go;
            return null;
        }

        // Calls the one-argument method of that name on every component, whatever its access.
        public void SendMessage(string methodName, object value)
        {
            // Only one-parameter methods match, and a missing receiver passes silently. Unity's
            // SendMessage also calls a parameterless method of that name and by default logs an
            // error when nothing receives it.
            foreach (var c in comps.ToArray())
            {
                for (var t = c.GetType(); t != null; t = t.BaseType)
                {
                    MethodInfo found = null;
                    foreach (var m in t.GetMethods(Engine.AnyInstance | BindingFlags.DeclaredOnly))
                        if (m.Name == methodName && m.GetParameters().Length == 1) found = m;
                    if (found == null) continue;
                    Engine.Invoke(found, c, new[] { value });
                    break;
                }
            }
        }
    }
}
