// Stand-in for the Unity engine: what Instantiate does. The whole hierarchy is copied; the
// serialized fields of each component (public, or [SerializeField], and all of an engine
// component's own state) are copied, references into the
// copied hierarchy are pointed at the copies, and serializable lists/arrays and strings start empty, not null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                 && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || t.Assembly == typeof(Object).Assembly)
                        && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType)));
            return fieldCache[type] = list.ToArray();
        }

        static bool IsCollection(Type t) { return t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)); }

        internal static void FillEmptyCollections(object target)
        {
            foreach (var f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) == null) f.SetValue(target, CopyValue(null, f.FieldType, null));
            }
        }

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var sourceObject = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceObject == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            var root = CopyHierarchy(sourceObject, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            root.name = sourceObject.name + "(Clone)";
            var t = root.transform;
            var src = sourceObject.transform;
            if (parent != null) t.SetParent(parent, false);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            else if (parent != null && worldPositionStays) { t.position = src.position; t.rotation = src.rotation; }
            var before = new List<GameObject>();
            Lifecycle.ActivationChanged(before, root.Hierarchy());
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name);
            copy.SetActiveSilently(source.activeSelf);
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            var st = source.transform;
            if (st is RectTransform sr)
            {
                var r = copy.transform.ToRectTransform();
                r.anchorMin = sr.anchorMin; r.anchorMax = sr.anchorMax; r.pivot = sr.pivot; r.sizeDelta = sr.sizeDelta;
            }
            var ct = copy.transform;
            ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
            map[st] = ct;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var component = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.AttachComponent(component);
                if (c is Behaviour b) ((Behaviour)component).SetEnabledSilently(b.enabled);
                map[c] = component;
            }
            foreach (var child in st.children)
            {
                var childCopy = CopyHierarchy(child.gameObject, map);
                childCopy.transform.SetParentSilently(ct);
            }
            return copy;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map));
        }

        static object CopyValue(object value, Type declared, Dictionary<object, object> map)
        {
            if (value == null)
            {
                if (IsCollection(declared))
                    return declared.IsArray ? Array.CreateInstance(declared.GetElementType(), 0) : Activator.CreateInstance(declared);
                // A null field of a [Serializable] class type stays null in the copy here, while
                // Unity's serializer does not keep null for such classes and gives the clone a new
                // instance.
                return declared == typeof(string) ? "" : null;
            }
            var type = value.GetType();
            if (value is Object obj) { object mapped; return map.TryGetValue(obj, out mapped) ? mapped : obj; }
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType) return value;
            if (type.IsArray)
            {
                var array = (Array)value;
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), type.GetElementType(), map), i);
                return copy;
            }
            if (IsCollection(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(CopyValue(item, type.GetGenericArguments()[0], map));
                return list;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var copy = Activator.CreateInstance(type);
                CopyFields(value, copy, map);
                return copy;
            }
            // An object of any other class is shared between original and copy here. Unity does
            // not serialize fields whose class lacks [Serializable], so its clone does not get the
            // original's object.
            return value;
        }
    }
}
