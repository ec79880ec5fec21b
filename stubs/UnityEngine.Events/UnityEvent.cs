// Stand-in for UnityEngine.Events: the UnityAction delegates and UnityEvent listener lists (runtime listeners only).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Calls.Add(call); }

        // Calls the listeners in the order they were added; a listener added during the call takes effect next time.
        public void Invoke()
        {
            foreach (UnityAction call in m_Calls.ToArray())
                call();
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_Calls.ToArray())
                call(arg0);
        }
    }
}
