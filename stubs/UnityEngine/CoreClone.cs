// Stand-in for the Unity engine API (UnityEngine): Object.Instantiate, which clones a whole hierarchy
// with the fields Unity would serialize, written from the callers' needs; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Copy rules: for types of this assembly every instance field not [NonSerialized]; for other
    // (game) types public or [SerializeField] fields of serializable types. Objects of the original
    // hierarchy are mapped to their clones; other Objects (prefabs, assets) are shared.
    internal static class Cloner
    {
        static readonly Assembly Stubs = typeof(Object).Assembly;
        static readonly object Skip = new object();
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original is null || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                Object copy = original.ShallowCopy();
                copy.objectName = original.objectName + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject clone = CloneTree(source, map, pairs);
            clone.objectName = source.objectName + "(Clone)";
            foreach ((Component from, Component to) in pairs)
            {
                if (from is Behaviour b)
                    ((Behaviour)to).enabledField = b.enabledField;
                CopyFields(from, to, from.GetType(), map, 0);
            }
            Transform t = clone.transform;
            Transform s = source.transform;
            // With a parent, position and rotation are not applied here: the clone keeps the
            // source's local pose or, with worldPositionStays, its world position and rotation.
            // Unity's Instantiate(original, position, rotation, parent) puts the clone at the
            // given world pose.
            if (parent is null)
            {
                t.localPositionField = position ?? s.position;
                t.localRotationField = rotation ?? s.rotation;
            }
            else
            {
                t.Link(parent);
                if (worldPositionStays)
                {
                    t.position = s.position;
                    t.rotation = s.rotation;
                }
            }
            if (clone.activeInHierarchy)
                Engine.Activate(clone);     // wakes at once; Start comes in its first frame
            return original is GameObject ? clone : map[original];
        }

        // Builds the clone's objects and components (no message, no field yet) with the local pose.
        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(source.objectName, source.transform is RectTransform)
            {
                tag = source.tag,
                layer = source.layer,
                activeSelfField = source.activeSelfField,
            };
            map[source] = go;
            Transform s = source.transform;
            Transform t = go.transform;
            map[s] = t;
            t.localPositionField = s.localPositionField;
            t.localRotationField = s.localRotationField;
            t.localScaleField = s.localScaleField;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component copy = go.Attach(c.GetType());
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in s.children)
                CloneTree(child.owner, map, pairs).transform.Link(t);
            return go;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType)
            {
                bool stub = t.Assembly == Stubs;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                        continue;
                    if (!stub && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serializable(f.FieldType)))
                        continue;
                    object value = Copy(f.GetValue(from), map, depth + 1, stub);
                    if (value != Skip)
                        f.SetValue(to, value);
                }
            }
        }

        // As Unity deserializes a game script added to a scene: its empty serialized strings, lists,
        // arrays and [Serializable] class fields are made, not left null.
        internal static void Fill(object target, Type type, int depth)
        {
            for (Type t = type; depth < 7 && t != null && t != typeof(object) && !IsEngineBase(t) && t.Assembly != Stubs; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    Type ft = f.FieldType;
                    if (f.IsLiteral || f.IsInitOnly || f.GetValue(target) != null || typeof(Object).IsAssignableFrom(ft)
                        || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(NonSerializedAttribute), false)
                        || ft.IsValueType || !Serializable(ft) || (!ft.IsArray && ft != typeof(string) && ft.GetConstructor(Type.EmptyTypes) == null))
                        continue;
                    object value = ft == typeof(string) ? "" : ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0)
                        : Activator.CreateInstance(ft, true);
                    f.SetValue(target, value);
                    if (!ft.IsArray && !IsList(ft) && ft != typeof(string))
                        Fill(value, ft, depth + 1);
                }
            }
        }

        static bool IsEngineBase(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
            || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);

        static bool IsSystem(Type t) => t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal);

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        // What Unity serializes in a game type's field.
        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (IsList(t))
                return Serializable(t.GetGenericArguments()[0]);
            if (IsSystem(t) || typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface)
                return false;
            return (t.IsValueType && t.Assembly == Stubs) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Copy(object value, Dictionary<Object, Object> map, int depth, bool stub)
        {
            if (value is null)
                return null;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string)
                return value;
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (depth > 10)
                return Skip;        // Unity's serialization depth limit
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object element = Copy(array.GetValue(i), map, depth + 1, stub);
                    copy.SetValue(element == Skip ? null : element, i);
                }
                return copy;
            }
            if (IsList(t))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object element in (IList)value)
                {
                    object e = Copy(element, map, depth + 1, stub);
                    copy.Add(e == Skip ? null : e);
                }
                return copy;
            }
            bool ownType = !IsSystem(t) && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
            if (t.IsValueType)
            {
                if (!ownType || t.Assembly == Stubs)
                    return value;    // Vector3, Color, ...: copied as a value
                object boxed = RuntimeHelpers.GetObjectValue(value);
                CopyFields(value, boxed, t, map, depth);
                return boxed;
            }
            if (ownType)
            {
                object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true)
                    : RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(value, copy, t, map, depth);
                return copy;
            }
            return stub ? value : Skip;     // a stand-in's other references are shared
        }
    }
}
