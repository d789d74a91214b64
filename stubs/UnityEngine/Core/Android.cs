// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy, AndroidJNI). No device:
// calls do nothing and return the type's default, or an empty AndroidJavaObject so that chained calls also do nothing.
// The host may play the Java side: AndroidJavaObject.onCall sees each void call (class, method, arguments), and a
// proxy's Invoke calls its C# method by name, as Java would.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // Host API.
        public static Action<string, string, object[]> onCall;

        readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        internal AndroidJavaObject()
        {
        }

        public void Call(string methodName, params object[] args)
        {
            onCall?.Invoke(m_ClassName, methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Default<T>();
        }

        public void CallStatic(string methodName, params object[] args)
        {
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Default<T>();
        }

        public T Get<T>(string fieldName)
        {
            return Default<T>();
        }

        public T GetStatic<T>(string fieldName)
        {
            return Default<T>();
        }

        public void SetStatic<T>(string fieldName, T val)
        {
        }

        public void Dispose()
        {
        }

        static T Default<T>()
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }

    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface)
        {
        }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            GetType().GetMethod(methodName)?.Invoke(this, args);
            return null;
        }
    }

    public static class AndroidJNI
    {
        public static int PushLocalFrame(int capacity)
        {
            return 0;
        }

        public static IntPtr PopLocalFrame(IntPtr ptr)
        {
            return IntPtr.Zero;
        }
    }
}
