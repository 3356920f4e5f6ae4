// Stand-in for the Unity engine: Instantiate, a deep copy of a GameObject tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcRoot = original as GameObject;
            if (srcRoot == null && original is Component)
            {
                srcRoot = ((Component)original).gameObject;
            }
            if (srcRoot == null)
            {
                // This stub clones only game objects and components, unlike Unity, which can also
                // instantiate other objects such as a ScriptableObject.
                throw new NotSupportedException("Instantiate of " + original.GetType().Name + " is not supported here.");
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(srcRoot, null, map, pairs);
            root.name = srcRoot.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                CopyFields(p.Key, p.Value, map);
            }

            Transform t = root.m_Transform;
            Vector3 worldPos = srcRoot.transform.position;
            Quaternion worldRot = srcRoot.transform.rotation;
            // When a parent is given, this stub ignores position and rotation and keeps the copied
            // local pose, unlike Unity, whose overload with a parent applies them as the world
            // pose.
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            else
            {
                Engine.AddRoot(root);
                t.localPosition = position.HasValue ? position.Value : worldPos;
                t.localRotation = rotation.HasValue ? rotation.Value : worldRot;
            }

            List<GameObject> all = new List<GameObject>();
            Collect(root, all);
            foreach (GameObject go in all)
            {
                go.m_Suspended = false;
            }
            Engine.ActiveChanged(root, false);
            return (Object)map[original];
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform c in go.m_Transform.m_Children)
            {
                Collect(c.m_GameObject, all);
            }
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.name, true, src.m_Transform is RectTransform);
            dst.m_IsAsset = false;
            dst.m_Suspended = true;
            dst.layer = src.layer;
            dst.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = dst;
            map[src.m_Transform] = dst.m_Transform;
            pairs.Add(new KeyValuePair<Component, Component>(src.m_Transform, dst.m_Transform));
            if (parent != null)
            {
                dst.m_Transform.m_Parent = parent;
                parent.m_Children.Add(dst.m_Transform);
            }
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = dst;
                dst.m_Components.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                CloneTree(child.m_GameObject, dst.m_Transform, map, pairs);
            }
            return dst;
        }

        /// <summary>
        /// Scripts copy their serialized fields (public ones and [SerializeField] ones); engine
        /// components copy their state, except fields marked [NonSerialized].
        /// </summary>
        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Behaviour)
            {
                ((Behaviour)dst).enabled = ((Behaviour)src).enabled;
            }
            bool script = src is MonoBehaviour;
            for (Type t = src.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly && script || f.Name == "m_Parent" || f.Name == "m_Children")
                    {
                        continue;
                    }
                    if (script && !IsSerialized(f))
                    {
                        continue;
                    }
                    f.SetValue(dst, Map(f.GetValue(src), map, script));
                }
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsNotSerialized)
            {
                return false;
            }
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
            {
                return false;
            }
            return IsSerializableType(f.FieldType);
        }

        /// <summary>The field types Unity serializes.</summary>
        internal static bool IsSerializableType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                // An array or List whose elements are themselves arrays or Lists passes this
                // check, unlike Unity, which does not serialize such nested collections.
                return type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(type.GetGenericArguments()[0]);
            }
            if (type.IsValueType && type.Namespace == "UnityEngine")
            {
                return true;
            }
            return !type.IsAbstract && !type.IsInterface && !typeof(Delegate).IsAssignableFrom(type) && type.IsSerializable && !type.IsGenericType
                && (type.Namespace == null || !type.Namespace.StartsWith("System"));
        }

        static object Map(object value, Dictionary<object, object> map, bool script)
        {
            // A null field stays null in this stub; Unity's serializer gives a script's field of a
            // custom serializable class a new instance in the copy instead.
            if (value == null)
            {
                return null;
            }
            if (value is Object)
            {
                object mapped;
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType)
            {
                return value;
            }
            if (value is Delegate)
            {
                return null;
            }
            if (value is Array)
            {
                Array src = (Array)value;
                Array dst = Array.CreateInstance(type.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    dst.SetValue(Map(src.GetValue(i), map, script), i);
                }
                return dst;
            }
            if (value is IList && type.IsGenericType)
            {
                IList dst = (IList)Activator.CreateInstance(type);
                foreach (object o in (IList)value)
                {
                    dst.Add(Map(o, map, script));
                }
                return dst;
            }
            if (value is IDictionary)
            {
                IDictionary dst = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in (IDictionary)value)
                {
                    dst[e.Key] = Map(e.Value, map, script);
                }
                return dst;
            }
            if (type.IsSerializable)
            {
                object dst = Activator.CreateInstance(type, true);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsNotSerialized && (!script || IsSerialized(f)))
                        {
                            f.SetValue(dst, Map(f.GetValue(value), map, script));
                        }
                    }
                }
                return dst;
            }
            return value;
        }
    }
}
