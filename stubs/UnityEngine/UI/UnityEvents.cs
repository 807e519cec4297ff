// Stand-in for the Unity engine: UnityEngine.Events (UnityAction delegates and UnityEvent with runtime
// listeners, and the persistent calls a scene wires to an event).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Listeners are called in the order they were added; a listener added or removed while the
    // event runs takes part from the next Invoke on, as in Unity.
    public abstract class UnityEventBase
    {
        internal readonly List<System.Delegate> m_calls = new List<System.Delegate>();

        // Persistent calls (set in the layout): the method of that name on the target component,
        // given the call's constant argument where it has one (int, float, string, bool), else the
        // event's argument when it takes one; called before the runtime listeners.
        // Instantiate copies them onto the copied targets, not the runtime listeners.
        internal readonly List<(Component target, string method, object arg)> m_persistent = new List<(Component, string, object)>();

        internal void InvokePersistent(object arg)
        {
            foreach ((Component target, string method, object constant) in m_persistent.ToArray())
            {
                object a = constant ?? arg;
                System.Reflection.MethodInfo m = Messages.Find(target.GetType(), method, a);
                World.Call((MonoBehaviour)target, m, m == null || m.GetParameters().Length == 0 ? null : new object[] { a });
            }
        }

        internal void Add(System.Delegate call)
        {
            if (call != null)
            {
                m_calls.Add(call);
            }
        }

        internal void Remove(System.Delegate call)
        {
            int index = m_calls.IndexOf(call);
            if (index >= 0)
            {
                m_calls.RemoveAt(index);
            }
        }

        internal System.Delegate[] Calls()
        {
            return m_calls.ToArray();
        }

        public void RemoveAllListeners()
        {
            m_calls.Clear();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }

        public void Invoke()
        {
            InvokePersistent(null);
            foreach (System.Delegate call in Calls())
            {
                ((UnityAction)call)();
            }
        }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (System.Delegate call in Calls())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
