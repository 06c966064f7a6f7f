// Stand-in for the copying that Unity's Object.Instantiate does (engine side), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Assembly engine = typeof(Object).Assembly;

        // Copies the hierarchy inactive, copies every component's fields (references inside the
        // copy pointed at the copies), places it, then lets it become active as the original was.
        internal static T Clone<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var pairs = new List<(Component, Component)>();
            GameObject root = CopyTree(source, false, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, map, 0);
            root.name = source.name + "(Clone)";
            Transform t = root.transform;
            t.Link(parent);
            if (placed) { t.position = position; t.rotation = rotation; }
            else if (parent is null) { t.localPosition = source.transform.position; t.localRotation = source.transform.rotation; }
            if (source.activeSelf) root.SetActive(true);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject from, bool active, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var to = new GameObject(from.name, active) { tag = from.tag, layer = from.layer };
            map[from] = to;
            foreach (Component c in from.components)
            {
                Component copy = to.AddForClone(c.GetType());
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in from.transform.children)
                CopyTree(child.gameObject, child.gameObject.activeSelf, map, pairs).transform.Link(to.transform);
            return to;
        }

        // Game types: their serialized fields. Stand-in types: all their own fields of serializable
        // types, as Unity keeps a built-in component's state whatever it is called.
        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Transform))
                {
                    var a = (Transform)from; var b = (Transform)to;
                    b.localPosition = a.localPosition; b.localRotation = a.localRotation; b.localScale = a.localScale;
                    continue;
                }
                if (t == typeof(Behaviour)) { ((Behaviour)to).enabled = ((Behaviour)from).enabled; continue; }
                if (t == typeof(MonoBehaviour)) continue;
                bool all = t.Assembly == engine;
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (IsSerialized(f, all)) f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
            }
        }

        static bool IsSerialized(FieldInfo f, bool anyAccess) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
            && (anyAccess || f.IsPublic || f.IsDefined(typeof(SerializeFieldAttribute), false))
            && Serializable(f.FieldType, true);

        static bool Serializable(Type t, bool allowCollection)
        {
            // Every value type passes here, including structs without [Serializable]. Unity's
            // serializer would leave such fields at their default in a clone.
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && Serializable(t.GetElementType(), false);
            if (t.IsGenericType) return allowCollection && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0], false);
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            // Delegates are handed over as they are, so a clone shares them.
            if (v == null || v is string || v.GetType().IsValueType || v is Delegate) return v;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return copy;
            }
            Type t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) copy.Add(CopyValue(item, map, depth));
                return copy;
            }
            // [Serializable] plain classes are copied by value, as Unity's serializer does (to its depth limit).
            if (t.IsDefined(typeof(SerializableAttribute), false) && depth < 10)
            {
                object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            // Past ten levels of nesting, the original instance is shared with the copy. Unity's
            // serializer stops carrying data at its depth limit instead.
            return v;
        }
    }
}
