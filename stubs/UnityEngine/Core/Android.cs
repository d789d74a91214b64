// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy, AndroidJNI). No device:
// calls do nothing and return the type's default, or an empty AndroidJavaObject so that chained calls also do nothing.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        internal AndroidJavaObject()
        {
        }

        public void Call(string methodName, params object[] args)
        {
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
