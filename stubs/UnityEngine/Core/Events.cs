// Stand-in for the Unity engine: UnityEvent, with persistent listeners (from a prefab), remapped by Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>A listener saved with the object: a target and a method name, remapped by Instantiate.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField]
        List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        internal void AddPersistentListener(Object target, string methodName)
        {
            PersistentCall call = new PersistentCall();
            call.target = target;
            call.methodName = methodName;
            m_PersistentCalls.Add(call);
        }

        /// <summary>Calls each persistent listener's public method on its target, by name.</summary>
        protected void InvokePersistent()
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (Object.IsNull(call.target))
                {
                    continue;
                }
                System.Reflection.MethodInfo mi = call.target.GetType().GetMethod(call.methodName, Type.EmptyTypes);
                if (mi == null)
                {
                    Debug.LogError("Missing method " + call.methodName + " on " + call.target.GetType().Name);
                    continue;
                }
                try
                {
                    mi.Invoke(call.target, null);
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void Invoke()
        {
            InvokePersistent();
        }
    }
}
