// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        GameObject owner;
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner == null ? null : owner.transform; } }
        public override string name { get { return owner == null ? base.name : owner.name; } set { if (owner == null) base.name = value; else owner.name = value; } }
        internal void Attach(GameObject gameObject) { owner = gameObject; }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return owner.GetComponents(type); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return owner.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public Component GetComponentInParent(Type type) { return owner.GetComponentInParent(type); }
        public T[] GetComponentsInParent<T>() { return owner.GetComponentsInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return owner.GetComponentsInParent<T>(includeInactive); }
        public Component[] GetComponentsInParent(Type type, bool includeInactive) { return owner.GetComponentsInParent(type, includeInactive); }

        internal override void DestroyNow()
        {
            // Destroying a Transform is ignored without a word here; Unity also keeps the
            // Transform but logs an error telling the caller to destroy the game object instead.
            if (destroyed || this is Transform) return;
            if (owner != null && owner.activeInHierarchy) Lifecycle.Disable(this);
            Lifecycle.Destroyed(this);
            owner?.components.Remove(this);
            base.DestroyNow();
        }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (gameObject == null || !gameObject.activeInHierarchy || !Lifecycle.IsAwake(this)) return;
                if (value) Lifecycle.Enable(this); else Lifecycle.Disable(this);
            }
        }
        internal void SetEnabledSilently(bool value) { enabledValue = value; }
        public bool isActiveAndEnabled { get { return enabledValue && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                // Unity logs the same error but returns null; this stub returns a Coroutine
                // already marked finished, so code that yields on it resumes without waiting.
                return new Coroutine(this, routine) { finished = true };
            }
            var coroutine = new Coroutine(this, routine);
            coroutines.Add(coroutine);
            coroutine.MoveNext();
            return coroutine;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var method = Lifecycle.FindMethod(GetType(), methodName);
            if (method == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var args = method.GetParameters().Length == 0 ? null : new[] { value };
            var coroutine = StartCoroutine((IEnumerator)method.Invoke(this, args));
            coroutine.methodName = methodName;
            return coroutine;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopCoroutine(string methodName) { foreach (var c in coroutines.Where(c => c.methodName == methodName).ToList()) c.Stop(); }
        public void StopAllCoroutines() { foreach (var c in coroutines.ToList()) c.Stop(); }
    }
}
