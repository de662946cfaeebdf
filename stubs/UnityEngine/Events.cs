// Engine stand-in: UnityEngine.Events (UnityAction, UnityEvent). Listeners added from code are runtime state, kept
// in a [NonSerialized] field, so Instantiate gives the copy a fresh event without them, as in Unity. The calls set in
// the inspector (persistent calls) are serialized: in a prefab description, "m_Calls": [ { "target": "path",
// "method": "Name", "argument": "text" } ] calls the public method of that name on a component of the target object,
// with the argument (if given) converted to the method's parameter type; they run before the runtime listeners.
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
        public GameObject target;
        public string method;
        public string argument;

        internal void Invoke()
        {
            if (target == null || !target.activeInHierarchy)
            {
                return;
            }
            int count = argument == null ? 0 : 1;
            foreach (Component c in target.GetComponents<Component>())
            {
                MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == count);
                if (m != null)
                {
                    m.Invoke(c, count == 0 ? new object[0] : new[] { Convert.ChangeType(argument, m.GetParameters()[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) });
                    return;
                }
            }
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized]
        private List<Delegate> listeners = new List<Delegate>();
        [SerializeField]
        private List<PersistentCall> m_Calls = new List<PersistentCall>();

        protected void InvokePersistent()
        {
            foreach (PersistentCall call in m_Calls.ToList())
            {
                call.Invoke();
            }
        }

        // The listeners set in the inspector (a prefab's "m_PersistentCalls"), called before those added from code.
        [SerializeField]
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        protected void Add(Delegate call)
        {
            listeners.Add(call);
        }

        protected void Remove(Delegate call)
        {
            listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        protected Delegate[] Calls(params object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                call.Invoke(args);
            }
            return listeners.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            Remove(call);
        }

        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction call in Calls())
            {
                call();
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Calls(arg0))
            {
                call(arg0);
            }
        }
    }
}
