// Engine stand-in: UnityEngine.Events (UnityAction, UnityEvent). Listeners added from code are runtime state, kept
// in a [NonSerialized] field, so Instantiate gives the copy a fresh event without them, as in Unity. Calls set in the
// inspector (m_PersistentCalls: a target object, a method of one of its components, a fixed argument or none) are
// serialized with the event, copied by Instantiate and run first, as Unity runs them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A call set in the inspector: the public method of that name on one of the target's components.</summary>
    [Serializable]
    public class PersistentCall
    {
        public GameObject target;
        public string method;
        public string argument;//the fixed argument; none: the event's own argument, if any

        internal void Invoke(object[] eventArgs)
        {
            object[] args = string.IsNullOrEmpty(argument) ? eventArgs : new object[] { argument };
            foreach (Component c in target.GetComponents<Component>())
            {
                MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                if (m != null)
                {
                    m.Invoke(c, m.GetParameters().Select((p, i) => args[i] is string text && p.ParameterType != typeof(string)
                        ? (p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, text) : Convert.ChangeType(text, p.ParameterType)) : args[i]).ToArray());
                    return;
                }
            }
            throw new MissingMethodException(target.name, method);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized]
        private List<Delegate> listeners = new List<Delegate>();
        [SerializeField]
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        protected void InvokePersistent(params object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToList())
            {
                call.Invoke(args);
            }
        }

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

        protected Delegate[] Calls()
        {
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
            InvokePersistent(arg0);
            foreach (UnityAction<T0> call in Calls())
            {
                call(arg0);
            }
        }
    }
}
