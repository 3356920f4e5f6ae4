// Stand-in for the Unity engine: GameObject, its components and its active state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity also has RequireReceiver = 0, under which a message that no script takes logs an
    /// error; the stub has only this value, and SendMessage ignores it.
    /// </summary>
    public enum SendMessageOptions
    {
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        /// <summary>A prefab asset: outside the scene, it gets no messages until instantiated.</summary>
        internal bool m_IsAsset;
        /// <summary>Built by the host's scene loader and not yet activated.</summary>
        internal bool m_Suspended;

        /// <summary>
        /// A plain field with no range check; in Unity, layer is a property that logs an error for
        /// a value outside 0 to 31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset, bool rect = false)
        {
            this.name = name;
            m_IsAsset = asset;
            m_Suspended = Engine.s_Loading && !asset;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset)
            {
                Engine.AddRoot(this);
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || m_Suspended || !m_ActiveSelf)
                {
                    return false;
                }
                Transform p = m_Transform.m_Parent;
                return p == null ? true : p.m_GameObject.activeInHierarchy;
            }
        }

        /// <summary>In the scene and active: the objects that get messages.</summary>
        internal bool IsLive
        {
            get { return !m_IsAsset && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool was = IsLive;
            m_ActiveSelf = value;
            Engine.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return m_Transform;
            }
            if (componentType == typeof(RectTransform))
            {
                if (!(m_Transform is RectTransform))
                {
                    RectTransform rt = new RectTransform();
                    rt.CopyPoseFrom(m_Transform);
                    int i = m_Components.IndexOf(m_Transform);
                    m_Components[i] = rt;
                    m_Transform = rt;
                    rt.m_GameObject = this;
                }
                return m_Transform;
            }
            // There is no RequireComponent handling here: Unity also adds the components that such
            // an attribute names, and this stub does not.
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        internal static bool Matches(Component c, Type type)
        {
            return !IsNull(c) && type.IsInstanceOfType(c);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (Matches(c, type))
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>By type name: the component's own type or one of its base types.</summary>
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
            {
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                {
                    if (!IsNull(c) && (t.Name == type || t.FullName == type))
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in m_Components)
            {
                if (Matches(c, typeof(T)))
                {
                    found.Add((T)(object)c);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (t.m_GameObject.activeInHierarchy || t.m_GameObject.m_IsAsset)
                {
                    Component c = t.m_GameObject.GetComponent(typeof(T));
                    if (c != null)
                    {
                        return (T)(object)c;
                    }
                }
            }
            return default(T);
        }

        /// <summary>An active scene object by name, or by a path "A/B" from a root.</summary>
        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                string rootName = path.Split('/')[0];
                foreach (GameObject root in Engine.Roots())
                {
                    if (root.name == rootName && root.activeInHierarchy)
                    {
                        Transform t = path.Length == rootName.Length ? root.transform : root.transform.Find(path.Substring(rootName.Length + 1));
                        if (t != null && t.gameObject.activeInHierarchy)
                        {
                            return t.gameObject;
                        }
                    }
                }
                return null;
            }
            foreach (GameObject go in Engine.AllSceneObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>Calls the method on every script of this object, as Unity does.</summary>
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (!IsNull(mb))
                {
                    Messages.Send(mb, methodName, null);
                }
            }
        }
    }
}
