// Stand-in for the Unity engine (UnityEngine): serialized fields, placeholders for missing scene and prefab data, Instantiate's copy. Not the engine; plain reflection so the game's scripts run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialized
    {
        private static readonly Dictionary<(Type, bool), FieldInfo[]> _fields = new Dictionary<(Type, bool), FieldInfo[]>();

        /// <summary>The fields Unity serializes (public non-readonly or [SerializeField], not [NonSerialized]), base class first.
        /// With anyType (JSON) the field's type is not checked.</summary>
        internal static FieldInfo[] Fields(Type type, bool anyType = false)
        {
            if (_fields.TryGetValue((type, anyType), out FieldInfo[] cached))
                return cached;
            var levels = new List<FieldInfo[]>();
            for (Type t = type; t is not null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                levels.Insert(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType) && (anyType || IsSerializable(f.FieldType)))
                    .ToArray());
            return _fields[(type, anyType)] = levels.SelectMany(l => l).ToArray();
        }

        private static bool IsSerializable(Type t)
        {
            // Any struct counts here, while Unity serializes only primitives, enums, its own value
            // types and custom structs marked [Serializable].
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            // Arrays and lists nest here, so jagged and multidimensional arrays and lists of lists
            // pass, where Unity serializes none of these.
            if (t.IsArray)
                return IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializable(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly;
        }

        /// <summary>Gives each null serialized field of an engine object type a placeholder, standing in for a scene reference that no scene file fills.</summary>
        internal static void FillPlaceholders(Component owner)
        {
            // Unity leaves an unassigned reference field null; here a GameObject, Transform or
            // component field gets a new child object or a matching component from the object or
            // its parents, and other concrete engine-object types get a blank instance.
            foreach (FieldInfo f in Fields(owner.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(owner) is not null)
                    continue;
                object value;
                if (t.IsArray)
                    value = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    value = Activator.CreateInstance(t);
                else if (!typeof(Object).IsAssignableFrom(t) || t.IsAbstract || t.ContainsGenericParameters)
                    continue;
                else if (t == typeof(GameObject))
                    value = NewChild(owner, f, null);
                else if (typeof(Transform).IsAssignableFrom(t))
                    value = NewChild(owner, f, null)._transform;
                else if (typeof(Component).IsAssignableFrom(t))
                    value = InParents(owner._gameObject, t) ?? NewChild(owner, f, t).GetComponent(t);
                else
                {
                    var blank = (Object)Activator.CreateInstance(t, true);
                    blank.name = f.Name.TrimStart('_');
                    value = blank;
                }
                f.SetValue(owner, value);
            }
        }

        private static Component InParents(GameObject go, Type type)
        {
            for (Transform t = go._transform; t is not null; t = t._parent)
                if (t._gameObject.GetComponent(type) is Component found)
                    return found;
            return null;
        }

        private static GameObject NewChild(Component owner, FieldInfo field, Type componentType)
        {
            var child = new GameObject(field.Name.TrimStart('_'), owner._gameObject._asset);
            child._transform.SetParent(owner._gameObject._transform, false);
            if (componentType is not null)
            {
                if (Engine.InactivePlaceholderTypes.Any(p => p.IsAssignableFrom(componentType)))
                    child._activeSelf = false;
                child.AddComponent(componentType);
            }
            return child;
        }

        /// <summary>Clones a GameObject tree (or a plain asset), pointing references inside the tree at the copies.</summary>
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            GameObject source = original as GameObject ?? (original as Component)?._gameObject;
            if (source is null)
                return original.CloneShallow();
            var map = new Dictionary<Object, Object>();
            GameObject root;
            Engine._assetDepth++;
            try
            {
                root = CloneTree(source, map);
            }
            finally
            {
                Engine._assetDepth--;
            }
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c && c is not Transform)
                    CopyFields(c, pair.Value, map, 0);
            root.name = source.name + "(Clone)";
            if (parent is null || worldPositionStays)
            {
                root._transform.position = source._transform.position;
                root._transform.eulerAngles = source._transform.eulerAngles;
            }
            if (Engine._assetDepth == 0 && (parent is null || !parent._gameObject._asset))
                Engine.AddToScene(root);
            if (parent is not null)
                root._transform.SetParent(parent, worldPositionStays);
            Engine.Refresh(root);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, _activeSelf = source._activeSelf };
            map[source] = go;
            map[source._transform] = go._transform;
            go._transform.CopyFrom(source._transform);
            foreach (Component c in source._components)
            {
                if (c is Transform)
                    continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b)
                    ((Behaviour)copy)._enabled = b._enabled;
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in source._transform._children)
            {
                Transform copy = CloneTree(child._gameObject, map)._transform;
                copy._parent = go._transform;
                go._transform._children.Add(copy);
            }
            return go;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                case string:
                case ValueType:
                    return value;
                case Object o:
                    return map.TryGetValue(o, out Object copy) ? copy : o;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                        newArray.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                    return newArray;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list)
                        newList.Add(CopyValue(item, map, depth));
                    return newList;
                default:
                    if (depth >= 10)
                        return null;
                    object clone = Activator.CreateInstance(value.GetType(), true);
                    CopyFields(value, clone, map, depth + 1);
                    return clone;
            }
        }
    }
}
