// Part of the plain stand-in for the Unity engine: Instantiate, cloning a hierarchy and its serialised fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Cloner
    {
        public static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = Copy(source, parent, map);
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
                foreach (var field in Serialization.Fields(pair.Key.GetType()))
                    field.SetValue(pair.Value, Value(field.GetValue(pair.Key), map));
            foreach (var g in root.Hierarchy().ToList())
                if (g.activeInHierarchy) g.Activate();
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, active = source.activeSelf };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.parentTransform = parent;
            parent?.children.Add(go.transform);
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform)
                Copy(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>References into the cloned hierarchy point at their clones; lists and serializable classes are copied.</summary>
        static object Value(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var clone) ? clone : o;
                case string _: return value;
                case Array array:
                    var newArray = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(Value(array.GetValue(i), map), i);
                    return newArray;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list) newList.Add(Value(item, map));
                    return newList;
            }
            Type type = value.GetType();
            // A struct is returned as it is, so an Object reference inside it keeps pointing at
            // the original; Unity remaps such references to the clone.
            if (type.IsValueType || !type.IsSerializable) return value;
            object copy = Activator.CreateInstance(type, true);
            foreach (var field in Serialization.Fields(type))
                field.SetValue(copy, Value(field.GetValue(value), map));
            return copy;
        }
    }
}
