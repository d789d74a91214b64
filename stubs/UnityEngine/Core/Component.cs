// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the lifecycle messages (called by reflection on the
// declared methods, as Unity does), coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;
        internal bool m_OnEnableCalled;
        internal bool m_Started;
        internal bool m_Registered;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return m_GameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return m_GameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return m_GameObject.GetComponentInChildren(type);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return m_GameObject.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            m_GameObject.SendMessage(methodName, value, options);
        }

        internal virtual bool IsEnabled
        {
            get { return true; }
        }

        // Brings the component's lifecycle in line with its GameObject's activeInHierarchy and its enabled flag.
        internal void RefreshState()
        {
            if (m_Destroyed || m_GameObject == null || m_GameObject.m_IsAsset)
            {
                return;
            }
            bool goActive = m_GameObject.activeInHierarchy;
            if (goActive && !m_Awoken)
            {
                m_Awoken = true;
                Messages.Call(this, "Awake");
                if (m_Destroyed)
                {
                    return;
                }
            }
            bool on = goActive && IsEnabled && m_Awoken;
            if (on && !m_OnEnableCalled)
            {
                m_OnEnableCalled = true;
                PlayerLoop.Register(this);
                Messages.Call(this, "OnEnable");
            }
            else if (!on && m_OnEnableCalled)
            {
                m_OnEnableCalled = false;
                Messages.Call(this, "OnDisable");
            }
            if (!goActive)
            {
                PlayerLoop.StopCoroutines(this);
            }
        }

        internal void Teardown(bool wasActive)
        {
            if (m_OnEnableCalled)
            {
                m_OnEnableCalled = false;
                Messages.Call(this, "OnDisable");
            }
            PlayerLoop.StopCoroutines(this);
            PlayerLoop.CancelInvokes(this);
            if (m_Awoken)
            {
                Messages.Call(this, "OnDestroy");
            }
        }

        internal override void DestroyNow()
        {
            // Unity refuses to destroy a Transform and logs an error instead. This stub destroys
            // the whole GameObject.
            if (this is Transform)
            {
                m_GameObject.DestroyNow();
                return;
            }
            if (m_Destroyed)
            {
                return;
            }
            Teardown(m_GameObject.activeInHierarchy);
            base.DestroyNow();
            m_GameObject.m_Components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    RefreshState();
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_OnEnableCalled; }
        }

        internal override bool IsEnabled
        {
            get { return m_Enabled; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return PlayerLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName);
            object[] args = m != null && m.GetParameters().Length == 1 ? new[] { value } : null;
            var routine = m?.Invoke(this, args) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            // Unity logs its inactive-object error for this overload too. Here it returns null
            // without logging anything, after the method has already been invoked to get its
            // IEnumerator.
            if (!gameObject.activeInHierarchy)
            {
                return null;
            }
            return PlayerLoop.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            PlayerLoop.StopCoroutine(this, c => c.m_Routine == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            PlayerLoop.StopCoroutine(this, c => c == routine);
        }

        public void StopCoroutine(string methodName)
        {
            PlayerLoop.StopCoroutine(this, c => c.m_MethodName == methodName);
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.StopCoroutines(this);
        }

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.AddInvoke(this, methodName, time);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    // Finds and calls the message methods (Awake, Update, ...) a script declares, public or private, as Unity does.
    static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> s_Cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            MethodInfo m;
            if (s_Cache.TryGetValue((type, name), out m))
            {
                return m;
            }
            for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (candidate.Name == name && candidate.GetParameters().Length <= 1 && !candidate.IsGenericMethodDefinition)
                    {
                        if (m == null || candidate.GetParameters().Length == 0)
                        {
                            m = candidate;
                        }
                    }
                }
            }
            s_Cache[(type, name)] = m;
            return m;
        }

        internal static bool Has(Component c, string name)
        {
            return Find(c.GetType(), name) != null;
        }

        // Calls the message; an exception in it is logged and the loop goes on, as in Unity.
        internal static bool Call(Component c, string name, object arg = null)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null)
            {
                return false;
            }
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine && c is MonoBehaviour mb && mb.gameObject.activeInHierarchy)
                {
                    PlayerLoop.StartCoroutine(mb, routine, name);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static bool Send(Component c, string name, object arg)
        {
            return Call(c, name, arg);
        }
    }
}
