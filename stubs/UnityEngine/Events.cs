// Stand-in for the Unity engine's UnityEvent: listeners added in code, and persistent listeners
// (a target object and a method name, as the editor's inspector wires them) that are serialized,
// so Instantiate carries them to the copy pointed at the copied target.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 Arg0);
    public delegate void UnityAction<T0, T1>(T0 Arg0, T1 Arg1);

    [Serializable]
    public class PersistentCall
    {
        public Object Target;
        public string MethodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] private List<Delegate> Calls = new List<Delegate>();

        /// <summary>What the editor's inspector does when a designer wires a listener.</summary>
        public void AddPersistentListener(Object Target, string MethodName) =>
            m_PersistentCalls.Add(new PersistentCall { Target = Target, MethodName = MethodName });

        public int GetPersistentEventCount() => m_PersistentCalls.Count;

        protected void AddCall(Delegate Call) => Calls.Add(Call);

        protected void RemoveCall(Delegate Call) => Calls.Remove(Call);

        public void RemoveAllListeners() => Calls.Clear();

        protected void InvokeAll(params object[] Arguments)
        {
            foreach (var Call in m_PersistentCalls.Where(Call => Call.Target))
            {
                var Method = Call.Target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(M => M.Name == Call.MethodName && M.GetParameters().Length <= Arguments.Length);
                Method?.Invoke(Call.Target, Arguments.Take(Method.GetParameters().Length).ToArray());
            }
            foreach (var Call in Calls.ToList())
                Call.DynamicInvoke(Arguments);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction Call) => AddCall(Call);
        public void RemoveListener(UnityAction Call) => RemoveCall(Call);
        public void Invoke() => InvokeAll();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> Call) => AddCall(Call);
        public void RemoveListener(UnityAction<T0> Call) => RemoveCall(Call);
        public void Invoke(T0 Arg0) => InvokeAll(Arg0);
    }
}
