// Stand-in for the Unity engine: Transform and RectTransform (position only adds up; no rotation or scale).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent => parentT;

        // Keeps the world position, as Unity's one-argument SetParent does.
        public void SetParent(Transform p)
        {
            var world = position;
            Engine.Detach(gameObject);
            Engine.AttachTo(gameObject, p);
            position = world;
            Engine.Refresh(gameObject);
        }

        public Transform GetChild(int index) => children[index];

        public int childCount => children.Count;

        public Transform Find(string name)
        {
            foreach (var c in children)
                if (c.name == name) return c;
            return null;
        }

        /// <summary>
        /// A root transform throws here because parentT is null, whereas Unity returns its index
        /// among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex()
            => parentT.children.IndexOf(this);

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT == null ? value : value - parentT.position;
        }

        public void Translate(Vector3 translation) => localPosition += translation;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}
