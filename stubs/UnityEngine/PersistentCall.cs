// Engine stand-in: a UnityEvent's persistent call, a listener set in the inspector: a target object and the name
// of a public method called on it (with a fixed argument set in the inspector, else the event's argument, or none).
// A prefab description gives an event's calls as
// "m_OnClick": { "m_PersistentCalls": [ { "m_Target": "path", "m_MethodName": "Shut", "m_Argument": "..." } ] };
// the target path names an object, and the call goes to the first of its components (or the GameObject) that has it.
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
        [SerializeField]
        private string m_Argument;

        internal void Invoke(object[] args)
        {
            Object[] targets = m_Target is Component c ? c.gameObject.GetComponents<Component>().Append<Object>(c.gameObject).ToArray() : new[] { m_Target };
            if (!string.IsNullOrEmpty(m_Argument))
            {
                args = new object[] { m_Argument };
            }
            foreach (Object target in targets.Where(t => t != null))
            {
                MethodInfo method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .Where(m => m.Name == m_MethodName && m.GetParameters().Length <= args.Length)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
                if (method != null)
                {
                    method.Invoke(target, method.GetParameters().Select((p, i) => args[i] is string text && p.ParameterType != typeof(string)
                        ? (p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, text) : Convert.ChangeType(text, p.ParameterType)) : args[i]).ToArray());
                    return;
                }
            }
            Debug.LogError("persistent call: no method " + m_MethodName + " on " + m_Target);
        }
    }
}
