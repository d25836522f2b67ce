// Stand-in for UnityEngine.Events: UnityAction and UnityEvent. Persistent calls (a target and a
// method name, as wired in Unity's inspector) are copied with the object; runtime listeners are not.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public string argument;
    }

    [Serializable]
    public class UnityEvent
    {
        [SerializeField]
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        /// <summary>
        /// Wires a public method of target, with no argument or one given as text.
        /// </summary>
        public void AddPersistentListener(Object target, string methodName, string argument = null)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        public void Invoke()
        {
            foreach (PersistentCall call in m_PersistentCalls.Where(c => c.target))
            {
                int count = call.argument == null ? 0 : 1;
                MethodInfo method = call.target.GetType().GetMethods().First(m => m.Name == call.methodName && m.GetParameters().Length == count);
                method.Invoke(call.target, count == 0 ? null
                    : new[] { Convert.ChangeType(call.argument, method.GetParameters()[0].ParameterType) });
            }

            listeners.ToList().ForEach(l => l());
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            listeners.ToList().ForEach(l => l(arg0));
        }
    }
}
