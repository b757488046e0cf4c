// Stand-in for the Unity engine: the base Object, with Unity's "destroyed equals null" comparison.
using System;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        internal bool destroyed;

        public virtual string name { get; set; }

        public int GetInstanceID() => id;

        // Queued; carried out at the end of the current or next Engine.Frame.
        public static void Destroy(Object obj)
        {
            if (obj != null) Engine.QueueDestroy(obj);
        }

        /// <summary>
        /// Does nothing here, so Engine.Reset drops this object with the rest; in Unity, it
        /// survives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var go in Engine.ActiveObjects())
                foreach (var c in go.comps)
                    if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
            => (T)Engine.Instantiate(original, parent);

        static bool IsNull(Object o) => (object)o == null || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other)
            => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => id;
    }
}
