// Stand-in for the Unity engine: UnityEngine.Events (UnityEvent and UnityAction); listeners added
// in code are runtime listeners, which Instantiate does not copy, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> listeners = new List<Delegate>();
        protected IEnumerable<T> Listeners<T>() where T : Delegate { return (listeners ?? (listeners = new List<Delegate>())).OfType<T>().ToList(); }
        protected void Add(Delegate d) { (listeners ?? (listeners = new List<Delegate>())).Add(d); }
        protected void Remove(Delegate d) { listeners?.Remove(d); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (var l in Listeners<UnityAction>()) l(); }
    }
}
