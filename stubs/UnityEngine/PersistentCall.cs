// Engine stand-in: a UnityEvent's persistent call, a listener set in the inspector: a target object and the name
// of a public method called on it (with the event's argument, or none). A prefab description gives an event's
// calls as "m_OnClick": { "m_PersistentCalls": [ { "m_Target": "path", "m_MethodName": "Shut" } ] }; the target
// path names an object, and the call goes to the first of its components that has the method.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    [Serializable]
    public class PersistentCall
    {
        [SerializeField]
        private Object m_Target;
        [SerializeField]
        private string m_MethodName;

        internal void Invoke(object[] args)
        {
            Object[] targets = m_Target is Component c ? c.gameObject.GetComponents<Component>() : new[] { m_Target };
            foreach (Object target in targets.Where(t => t != null))
            {
                MethodInfo method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .Where(m => m.Name == m_MethodName && m.GetParameters().Length <= args.Length)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
                if (method != null)
                {
                    method.Invoke(target, args.Take(method.GetParameters().Length).ToArray());
                    return;
                }
            }
            Debug.LogError("persistent call: no method " + m_MethodName + " on " + m_Target);
        }
    }
}
