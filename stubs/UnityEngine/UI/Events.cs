// Stand-in for UnityEngine.Events (UnityAction, UnityEvent): the calls a prefab sets (a method of an object of the
// prefab, given the event's arguments, or the prefab's own int or bool by m_Mode as in Unity), then the listeners
// added at run time, called in order by Invoke.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    [Serializable]
    class ArgumentCache
    {
        public int m_IntArgument;
        public bool m_BoolArgument;
    }

    [Serializable]
    class PersistentCall
    {
        // A GameObject target calls the first of its components that has the method.
        public Object m_Target;
        public string m_MethodName;
        // Unity's PersistentListenerMode: 0 the event's arguments, 3 int, 6 bool.
        public int m_Mode;
        public ArgumentCache m_Arguments = new ArgumentCache();

        internal void Invoke(object[] args)
        {
            object[] values = m_Mode == 3 ? new object[] { m_Arguments.m_IntArgument } : m_Mode == 6 ? new object[] { m_Arguments.m_BoolArgument } : args;
            var go = m_Target as GameObject;
            Func<Object, MethodInfo> find = o => o.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(m => m.Name == m_MethodName
                && m.GetParameters().Length == values.Length && m.GetParameters().Select((p, i) => p.ParameterType.IsInstanceOfType(values[i])).All(ok => ok));
            Object target = go != null ? go.m_Components.FirstOrDefault(c => find(c) != null) : m_Target;
            if (target)
            {
                try
                {
                    find(target).Invoke(target, values);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    [Serializable]
    class PersistentCallGroup
    {
        public List<PersistentCall> m_Calls = new List<PersistentCall>();
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private PersistentCallGroup m_PersistentCalls = new PersistentCallGroup();
        private readonly List<Delegate> m_Calls = new List<Delegate>();

        protected void InvokePersistent(params object[] args) { foreach (var c in m_PersistentCalls.m_Calls) c.Invoke(args); }

        protected void Add(Delegate call) { if (call != null) m_Calls.Add(call); }

        protected void Remove(Delegate call) { m_Calls.Remove(call); }

        public void RemoveAllListeners() { m_Calls.Clear(); }

        // A copy, so listeners may add or remove listeners while being called.
        protected Delegate[] Calls() { return m_Calls.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { InvokePersistent(); foreach (var c in Calls()) ((UnityAction)c)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { InvokePersistent(arg0); foreach (var c in Calls()) ((UnityAction<T0>)c)(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { InvokePersistent(arg0, arg1); foreach (var c in Calls()) ((UnityAction<T0, T1>)c)(arg0, arg1); }
    }
}
