// Stand-in for the Unity engine: the Android Java bridge, calling a plain C# object instead.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly object target;

        internal AndroidJavaObject(object target) { this.target = target; }

        // Calls the method of that name (and argument count) on the wrapped object.
        public void Call(string methodName, params object[] args)
        {
            foreach (var m in target.GetType().GetMethods(Engine.AnyInstance))
            {
                if (m.Name != methodName || m.GetParameters().Length != args.Length) continue;
                try { m.Invoke(target, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                return;
            }
            throw new MissingMethodException(target.GetType().FullName, methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject, IDisposable
    {
        readonly string className;

        public AndroidJavaClass(string className) : base(null) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return (T)(object)new AndroidJavaObject(Engine.CurrentActivity);
            return default;
        }

        public void Dispose() { }
    }
}
