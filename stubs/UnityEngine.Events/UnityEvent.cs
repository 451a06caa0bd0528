// Stand-in for the Unity engine: UnityEngine.Events (UnityEvent and UnityAction); listeners added
// in code are runtime listeners, which Instantiate does not copy, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> listeners = new List<Delegate>();
        protected IEnumerable<T> Listeners<T>() where T : Delegate { return (listeners ?? (listeners = new List<Delegate>())).OfType<T>().ToList(); }
        protected void Add(Delegate d) { (listeners ?? (listeners = new List<Delegate>())).Add(d); }
        protected void Remove(Delegate d) { listeners?.Remove(d); }
        public void RemoveAllListeners() { listeners?.Clear(); }
        public int GetPersistentEventCount() { return 0; }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (var l in Listeners<UnityAction>()) l(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (var l in Listeners<UnityAction<T0>>()) l(arg0); }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (var l in Listeners<UnityAction<T0, T1>>()) l(arg0, arg1); }
    }
}
