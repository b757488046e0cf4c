// Stand-in for the Unity engine: the scene, the messages and the frame loop (Engine is the stand-in's own API, not Unity's).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(string obj, string method, object value)> messages = new List<(string, string, object)>();
        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();

        // The plain C# object standing for the Android activity.
        public static object CurrentActivity { get; set; }

        // Raised once a frame, after Update; DOTween advances its tweens on it.
        public static event Action Ticked;

        public static void Frame(float deltaTime)
        {
            var queued = messages.ToArray();
            messages.Clear();
            foreach (var m in queued) GameObject.Find(m.obj)?.SendMessage(m.method, m.value);

            Time.deltaTime = deltaTime;
            var comps = new List<Component>();
            foreach (var go in ActiveObjects()) comps.AddRange(go.comps);
            foreach (var c in comps)
                if (!c.started && Live(c)) { c.started = true; Call(c, "Start"); }
            foreach (var c in comps)
                if (c.started && Live(c)) Call(c, "Update");
            Ticked?.Invoke();

            var doomed = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (var o in doomed) DestroyNow(o);
        }

        // A fresh scene: drops every object without messages and clears the queues.
        public static void Reset()
        {
            foreach (var go in roots) MarkDestroyed(go);
            roots.Clear();
            destroyQueue.Clear();
            messages.Clear();
            Time.deltaTime = 0;
        }

        // Delivered at the start of the next Frame, as Android's UnitySendMessage is.
        public static void SendMessageNextFrame(string objectName, string methodName, object value)
            => messages.Add((objectName, methodName, value));

        /// <summary>
        /// Looks only at whether the object is active, since no component here has an enabled flag;
        /// Unity also requires a Behaviour to be enabled before it gets Start, Update or OnEnable.
        /// </summary>
        static bool Live(Component c) => !c.destroyed && c.go.activeInHierarchy;

        internal static List<GameObject> ActiveObjects()
        {
            var list = new List<GameObject>();
            foreach (var go in roots.ToArray()) AddActive(go, list);
            return list;
        }

        static void AddActive(GameObject go, List<GameObject> list)
        {
            if (!go.active) return;
            list.Add(go);
            foreach (var t in go.transform.children) AddActive(t.gameObject, list);
        }

        static void Collect(GameObject go, List<Component> into)
        {
            into.AddRange(go.comps);
            foreach (var t in go.transform.children) Collect(t.gameObject, into);
        }

        internal static void Invoke(MethodInfo m, object target, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        // Awake, OnEnable, ...: found by name, any access, on the type or its base types, parameterless.
        static void Call(Component c, string message)
        {
            var key = (c.GetType(), message);
            if (!messageCache.TryGetValue(key, out var found))
            {
                for (var t = c.GetType(); t != null && found == null; t = t.BaseType)
                    found = t.GetMethod(message, AnyInstance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messageCache[key] = found;
            }
            if (found != null) Invoke(found, c, null);
        }

        // After any change that may alter activeness under go: OnDisable on what stopped being active,
        // then all the Awakes (parents before children), then all the OnEnables.
        internal static void Refresh(GameObject go)
        {
            var list = new List<Component>();
            Collect(go, list);
            foreach (var c in list)
                if (c.enabledNow && !Live(c)) { c.enabledNow = false; Call(c, "OnDisable"); }
            var waking = list.FindAll(c => !c.enabledNow && Live(c));
            foreach (var c in waking)
                if (!c.awoken && Live(c)) { c.awoken = true; Call(c, "Awake"); }
            foreach (var c in waking)
                if (!c.enabledNow && Live(c)) { c.enabledNow = true; Call(c, "OnEnable"); }
        }

        internal static void QueueDestroy(Object o) => destroyQueue.Add(o);

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                var list = new List<Component>();
                Collect(go, list);
                foreach (var c in list)
                    if (c.enabledNow) { c.enabledNow = false; Call(c, "OnDisable"); }
                foreach (var c in list)
                    if (c.awoken) Call(c, "OnDestroy");
                Detach(go);
                MarkDestroyed(go);
            }
            else if (o is Component c)
            {
                if (c.enabledNow) { c.enabledNow = false; Call(c, "OnDisable"); }
                if (c.awoken) Call(c, "OnDestroy");
                c.go.comps.Remove(c);
                c.destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.comps) c.destroyed = true;
            foreach (var t in go.transform.children) MarkDestroyed(t.gameObject);
        }

        internal static void Detach(GameObject go)
        {
            var t = go.transform;
            if (t.parentT != null) t.parentT.children.Remove(t);
            else roots.Remove(go);
            t.parentT = null;
        }

        internal static void AttachTo(GameObject go, Transform parent)
        {
            parent.children.Add(go.transform);
            go.transform.parentT = parent;
        }

        // Copies the tree with its components and their fields; references inside the tree point at the copy.
        internal static Object Instantiate(Object original, Transform parent)
        {
            // A Component passed as the original throws InvalidCastException here, unlike Unity,
            // which clones that component's whole GameObject and returns the copied component.
            var src = (GameObject)original;
            var map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
            var copy = CopyTree(src, map);
            foreach (var pair in map)
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            copy.name = src.name + "(Clone)";
            AttachTo(copy, parent);
            Refresh(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, Object> map)
        {
            var go = new GameObject(src.name, false) { active = src.active };
            map[src] = go;
            for (int i = 0; i < src.comps.Count; i++)
            {
                var c = i == 0 ? go.comps[0] : (Component)Activator.CreateInstance(src.comps[i].GetType(), true);
                if (i > 0) go.Attach(c);
                map[src.comps[i]] = c;
            }
            foreach (var child in src.transform.children)
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform.parentT = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        /// <summary>
        /// Copies every instance field of any access declared below Component, except Transform's
        /// parent and child links. Unity's Instantiate carries over only serialized fields, so a
        /// private or [NonSerialized] field keeps the source's value here but not in Unity.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
                    if (t != typeof(Transform) || f.Name != "parentT" && f.Name != "children")
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object v, Dictionary<object, Object> map)
        {
            if (v is Object o && map.TryGetValue(o, out var copy)) return copy;
            return v;
        }
    }
}
