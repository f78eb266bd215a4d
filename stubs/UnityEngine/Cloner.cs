// Stand-in for the Unity engine: Object.Instantiate. The whole hierarchy is cloned with all its
// components; serialized fields (public or [SerializeField], not [NonSerialized]) are copied, a
// reference into the cloned hierarchy points to its clone, and [Serializable] plain objects, arrays
// and lists are copied rather than shared.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        public static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject root = original as GameObject;
            if (root == null)
            {
                root = ((Component)original).gameObject;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CloneObject(root, null, map, pairs);
            copy.name = root.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            copy.transform.localPositionField = position ?? root.transform.position;
            copy.transform.localRotationField = rotation ?? root.transform.rotation;
            List<GameObject> created = new List<GameObject>();
            Collect(copy, created);
            foreach (GameObject go in created)
            {
                Engine.RegisterClone(go);
            }
            // While Loading is set, the clones wait for EndScene to wake. Unity's Instantiate runs
            // Awake and OnEnable on each active clone before it returns.
            if (!Engine.Loading)
            {
                foreach (GameObject go in created)
                {
                    if (go.activeInHierarchy)
                    {
                        Engine.Wake(go);
                    }
                }
            }
            return (Object)map[original];
        }

        private static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, list);
            }
        }

        private static GameObject CloneObject(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            Type[] rect = source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes;
            GameObject copy = new GameObject(source.name, rect);
            copy.activeSelfField = source.activeSelfField;
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            Transform t = copy.transform;
            t.localPositionField = source.transform.localPositionField;
            t.localRotationField = source.transform.localRotationField;
            if (source.transform is RectTransform sr)
            {
                ((RectTransform)t).sizeDelta = sr.sizeDelta;
            }
            if (parent != null)
            {
                t.parentField = parent;
                parent.children.Add(t);
            }
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.AttachComponent(cc);
                if (c is Behaviour b)
                {
                    ((Behaviour)cc).enabledField = b.enabledField;
                }
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in source.transform.children)
            {
                if (!child.destroyed)
                {
                    CloneObject(child.gameObject, t, map, pairs);
                }
            }
            return copy;
        }

        private static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized)
                    {
                        continue;
                    }
                    if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
            {
                object value = f.GetValue(source);
                object copied;
                if (TryCopy(value, f.FieldType, map, out copied))
                {
                    f.SetValue(target, copied);
                }
            }
        }

        private static bool IsSerializableType(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        // Copies one serialized value; returns false for values Unity would not serialize, which
        // keep the clone's own initial value.
        private static bool TryCopy(object value, Type declared, Dictionary<object, object> map, out object copied)
        {
            copied = value;
            if (value == null)
            {
                // A null field of a [Serializable] class, array or list stays null in this stub's
                // clone. Unity's serializer gives such a field a new default object or an empty
                // collection instead.
                return IsSerializableType(declared) || declared.IsArray || IsList(declared);
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
            {
                return true;
            }
            if (value is Object uo)
            {
                object mapped;
                copied = map.TryGetValue(uo, out mapped) ? mapped : uo;
                return true;
            }
            if (type.IsArray)
            {
                Array source = (Array)value;
                Type element = type.GetElementType();
                Array array = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    object item;
                    TryCopy(source.GetValue(i), element, map, out item);
                    array.SetValue(item, i);
                }
                copied = array;
                return true;
            }
            if (IsList(type))
            {
                Type element = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object o in (IList)value)
                {
                    object item;
                    TryCopy(o, element, map, out item);
                    list.Add(item);
                }
                copied = list;
                return true;
            }
            if ((type.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(type))
            {
                // A [Serializable] struct is boxed and assigned whole here, so any Unity object,
                // list or class inside it stays the original's. Unity copies a struct field by
                // field and points its references into the cloned hierarchy at the clones.
                if (type.IsValueType)
                {
                    return true;
                }
                object existing;
                // A plain object reached through two fields gets one shared clone in this stub.
                // Unity's serializer, without SerializeReference, gives each field its own
                // separate copy.
                if (map.TryGetValue(value, out existing))
                {
                    copied = existing;
                    return true;
                }
                object clone = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true)
                    : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                map[value] = clone;
                CopyFields(value, clone, map);
                copied = clone;
                return true;
            }
            return false;
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }
    }
}
