// A stand-in of the Unity engine's UnityEvent and UnityAction (UnityEngine.Events), keeping state only: the runtime listeners, each called through Engine.Call when the event is invoked.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// The listener list is runtime state: it is not copied by Instantiate and is made on first use
    /// (a copied event may be made without running its constructor).
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] private List<Delegate> m_Listeners;

        internal List<Delegate> listeners => m_Listeners ?? (m_Listeners = new List<Delegate>());

        internal void Add(Delegate listener)
        {
            if (listener != null) listeners.Add(listener);
        }

        /// <summary>The listeners as they are when the event is invoked; changes during the call apply next time.</summary>
        internal Delegate[] Snapshot() => m_Listeners == null ? new Delegate[0] : m_Listeners.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }

        public void Invoke()
        {
            foreach (Delegate listener in Snapshot())
            {
                var call = (UnityAction)listener;
                Engine.Call(() => call());
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate listener in Snapshot())
            {
                var call = (UnityAction<T0>)listener;
                Engine.Call(() => call(arg0));
            }
        }
    }
}
