// Stand-in for the Unity engine: the messages Unity sends to components by name (Awake, OnEnable,
// Start, Update, OnDisable, OnDestroy, ...), found by reflection like Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<Component> awake = new HashSet<Component>();
        static readonly HashSet<Component> enabled = new HashSet<Component>();
        static readonly HashSet<Component> started = new HashSet<Component>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo method;
            if (methods.TryGetValue((type, name), out method)) return method;
            for (var t = type; t != null && method == null; t = t.BaseType)
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod);
            return methods[(type, name)] = method;
        }

        // Calls the message if the component has it; returns what it returned.
        internal static object Call(Object c, string name, params object[] args)
        {
            var method = FindMethod(c.GetType(), name);
            if (method == null) return null;
            try { return method.Invoke(c, method.GetParameters().Length == 0 ? null : args.Length == 0 ? new object[] { null } : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static bool Send(Component c, string name, object value)
        {
            if (FindMethod(c.GetType(), name) == null) return false;
            Call(c, name, value);
            return true;
        }

        internal static bool IsAwake(Component c) { return awake.Contains(c); }
        internal static bool IsStarted(Component c) { return started.Contains(c); }

        internal static void Awaken(Component c)
        {
            if (!awake.Add(c)) return;
            if (!(c is MonoBehaviour)) return;
            Call(c, "Awake");
            if (((Behaviour)c).enabled && c.gameObject.activeInHierarchy) Enable(c);
            // Unity sends OnApplicationPause(false) to each behaviour as it initialises, just after Awake.
            Call(c, "OnApplicationPause", false);
        }

        internal static void Enable(Component c)
        {
            if (!(c is MonoBehaviour) || !enabled.Add(c)) return;
            Call(c, "OnEnable");
        }

        internal static void Disable(Component c)
        {
            if (!enabled.Remove(c)) return;
            Call(c, "OnDisable");
        }

        internal static void Start(MonoBehaviour c)
        {
            if (!started.Add(c)) return;
            var result = Call(c, "Start") as IEnumerator;
            if (result != null) c.StartCoroutine(result);
        }

        internal static void Destroyed(Component c)
        {
            var mono = c as MonoBehaviour;
            if (mono != null) mono.StopAllCoroutines();
            if (awake.Remove(c) && mono != null) Call(c, "OnDestroy");
            enabled.Remove(c);
            started.Remove(c);
        }

        internal static void ActivationChanged(List<GameObject> activeBefore, IEnumerable<GameObject> hierarchy)
        {
            foreach (var g in hierarchy.ToList())
            {
                var was = activeBefore.Contains(g);
                var now = g.activeInHierarchy;
                if (!was && now)
                {
                    foreach (var c in g.components.ToList())
                    {
                        if (!g.activeInHierarchy) break;
                        if (!IsAwake(c)) Awaken(c);
                        else if (c is Behaviour b && b.enabled) Enable(c);
                    }
                }
                else if (was && !now)
                {
                    foreach (var c in g.components.ToList())
                    {
                        Disable(c);
                        if (c is MonoBehaviour m) m.StopAllCoroutines();
                    }
                }
            }
        }

        internal static void Clear() { awake.Clear(); enabled.Clear(); started.Clear(); }
    }
}
