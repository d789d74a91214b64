// Stand-in for UnityEngine.ScriptableObject: a data asset made by CreateInstance (Awake and OnEnable called as in Unity).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)ObjectCopier.CreateLike(type);
            ObjectCopier.InitSerialized(so, 0);
            so.name = "";
            so.Loaded();
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        internal void Loaded()
        {
            Call("Awake");
            Call("OnEnable");
        }

        void Call(string message)
        {
            for (Type t = GetType(); t != typeof(ScriptableObject); t = t.BaseType)
            {
                var m = t.GetMethod(message, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    try
                    {
                        m.Invoke(this, null);
                    }
                    catch (System.Reflection.TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException);
                    }
                    return;
                }
            }
        }
    }
}
