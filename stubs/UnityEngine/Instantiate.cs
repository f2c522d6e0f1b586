// Stand-in for Unity's Object.Instantiate copying (stubs/: no Unity here): the hierarchy is re-created, serialized
// fields copied, and Object references into the copied hierarchy pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static GameObject CloneTree(GameObject original, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = CloneObject(original, map);
            foreach (var pair in map)
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, map, 0);
            copy.name = original.name + "(Clone)";
            copy.transform.m_LocalPosition = original.transform.position;
            copy.transform.m_LocalRotation = original.transform.rotation;
            copy.RefreshActiveTree();
            return copy;
        }

        static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false) { m_ActiveSelf = src.m_ActiveSelf };
            map[src] = go;
            foreach (var c in src.m_Components)
            {
                if (c is Transform t)
                {
                    if (t is RectTransform) go.ReplaceTransform();
                    go.transform.CopyFrom(t);
                    map[c] = go.transform;
                }
                else map[c] = Lifecycle.Create(go, c.GetType());
            }
            foreach (var child in src.transform.m_Children)
            {
                var ct = CloneObject(child.gameObject, map).transform;
                ct.m_Parent = go.transform;
                go.transform.m_Children.Add(ct);
            }
            return go;
        }

        static bool IsSerialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsLiteral && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType);

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            // Nested collections such as int[][] or List<List<int>> pass this check and are copied
            // in the stub, while Unity's serializer skips them.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsGenericType) return false;
            return (t.Attributes & TypeAttributes.Serializable) != 0 || t.IsValueType && (t.Namespace ?? "").StartsWith("UnityEngine");
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (IsSerialized(f)) f.SetValue(dst, CloneValue(f.GetValue(src), map, depth));
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                // In this stub a null field of a serializable plain class stays null in the copy;
                // Unity's serializer has no null for such fields and gives the copy a new
                // instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var copy) ? copy : o;
                case string _: return v;
                case UnityEventBase e: return UnityEventBase.CloneForInstantiate(e, o => (object)o != null && map.TryGetValue(o, out var c) ? c : o);
            }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum) return v;
            if (t.IsArray)
            {
                var src = (Array)v;
                var arr = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) arr.SetValue(CloneValue(src.GetValue(i), map, depth), i);
                return arr;
            }
            if (v is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var item in list) copy.Add(CloneValue(item, map, depth));
                return copy;
            }
            if (t.IsValueType)
            {
                if (t.Namespace != "UnityEngine") CopyFields(v, v, map, depth);
                return v;
            }
            if (depth >= 10) return null;
            var obj = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, obj, map, depth + 1);
            return obj;
        }
    }
}
