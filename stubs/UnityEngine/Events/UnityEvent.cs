// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent listener lists (runtime listeners only).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> mCalls = new List<Delegate>();

        protected Delegate[] Snapshot() => mCalls.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        /// <summary>
        /// Unlike Unity's, these events have no RemoveListener or RemoveAllListeners, so nothing
        /// here removes a listener.
        /// </summary>
        public void AddListener(UnityAction call) => mCalls.Add(call);
        public void Invoke()
        {
            foreach (Delegate d in Snapshot()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => mCalls.Add(call);
        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Snapshot()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
