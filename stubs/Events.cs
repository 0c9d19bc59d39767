// Stand-in for Unity's engine: UnityEngine.Events (UnityAction and UnityEvent).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    // Keeps the listeners. Invoke calls a snapshot of them and skips a listener whose target is a
    // destroyed Object, as Unity does.
    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>
        /// Only listeners added in code are kept here; Unity's UnityEvent also invokes persistent
        /// listeners set up in the Inspector, which this stub has no way to hold.
        /// </summary>
        private readonly List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        protected void AddDelegate(Delegate listener)
        {
            if (listener != null)
            {
                listeners.Add(listener);
            }
        }

        protected void RemoveDelegate(Delegate listener)
        {
            listeners.RemoveAll(d => d.Equals(listener));
        }

        protected Delegate[] Snapshot()
        {
            return listeners.ToArray();
        }

        protected static bool TargetDestroyed(Delegate listener)
        {
            return listener.Target is Object o && !o;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveDelegate(call);
        }

        public void Invoke()
        {
            foreach (Delegate d in Snapshot())
            {
                if (!TargetDestroyed(d))
                {
                    ((UnityAction)d)();
                }
            }
        }
    }

    /// <summary>
    /// Unlike Unity's UnityEvent&lt;T0&gt;, this stub has no RemoveListener, so a single listener
    /// can only be dropped by clearing them all.
    /// </summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddDelegate(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Snapshot())
            {
                if (!TargetDestroyed(d))
                {
                    ((UnityAction<T0>)d)(arg0);
                }
            }
        }
    }
}
