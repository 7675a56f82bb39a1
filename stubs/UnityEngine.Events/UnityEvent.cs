// Stands in for UnityEngine.Events: UnityAction and a UnityEvent holding runtime listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in m_Calls.ToArray()) call();
        }
    }
}
