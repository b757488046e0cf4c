// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour and the built-in components.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, enabledNow, started; // engine bookkeeping: Awake done, OnEnable delivered, Start done

        public GameObject gameObject => go;
        public Transform transform => go.transform;

        public override string name => go.name;

        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Color color { get; set; } = Color.white;
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Only sets isPlaying and logs, and isPlaying never turns false here; Unity's also emits
        /// particles, and a non-looping system stops by itself.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            Debug.Log("ParticleSystem.Play " + name);
        }
    }

    public class Camera : Behaviour { }

    public class Collider2D : Behaviour { }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1;
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponentAttribute : Attribute
    {
        internal readonly Type type;
        public RequireComponentAttribute(Type requiredComponent) { type = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspectorAttribute : Attribute { }
}
