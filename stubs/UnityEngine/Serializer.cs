// Stand-in for the Unity engine (not Unity): the part of its serializer that Instantiate and new
// components need. Serialized fields are the public ones and those marked [SerializeField].
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Serializer
    {
        static IEnumerable<FieldInfo> Fields(Component component)
        {
            for (var t = component.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType)) yield return f;
                }
            }
        }

        static bool Serializable(Type t)
        {
            // Nested arrays and lists pass this check through the recursion, although Unity's
            // serializer does not serialize jagged arrays or lists of lists.
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            // Only these kinds count here, so fields of custom [Serializable] classes are skipped
            // and not copied by Clone, unlike Unity, which serializes such classes inline.
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t == typeof(UnityEvent);
        }

        /// <summary>Fills null strings, arrays, lists and events, as a newly serialized component has them.</summary>
        internal static void InitDefaults(Component component)
        {
            foreach (var f in Fields(component))
            {
                if (f.GetValue(component) != null || f.FieldType.IsValueType || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                f.SetValue(component, f.FieldType == typeof(string) ? "" : f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
            }
        }

        /// <summary>Copies a hierarchy; the map takes each original object to its copy.</summary>
        internal static Dictionary<Object, Object> Clone(GameObject source)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var root = CloneObject(source, null, map, pairs);
            root.name = source.name + "(Clone)";
            foreach (var (from, to) in pairs)
            {
                foreach (var f in Fields(from)) f.SetValue(to, CloneValue(f.GetValue(from), map));
            }
            return map;
        }

        static GameObject CloneObject(GameObject from, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(from.name) { tag = from.tag, active = from.active };
            map[from] = go;
            foreach (var c in from.components)
            {
                var copy = c is Transform && c.GetType() == typeof(Transform) ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (copy != go.transform) go.Attach(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            go.transform.SetParent(parent, false);
            foreach (var child in from.transform.children) CloneObject(child.gameObject, go.transform, map, pairs);
            return go;
        }

        internal static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case UnityEvent e:
                    return e.Clone(map);
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CloneValue(a.GetValue(i), map), i);
                    return array;
                case IList l:
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (var item in l) list.Add(CloneValue(item, map));
                    return list;
                default:
                    return value;
            }
        }
    }
}
