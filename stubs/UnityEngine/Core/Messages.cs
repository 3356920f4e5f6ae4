// Stand-in for the Unity engine: calling a script's message methods by name, as Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> s_Cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

        /// <summary>The script's methods of that name, private and inherited ones too, most derived first.</summary>
        static MethodInfo[] Find(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo[] found;
            if (!s_Cache.TryGetValue(key, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition)
                        {
                            list.Add(mi);
                        }
                    }
                }
                found = list.ToArray();
                s_Cache[key] = found;
            }
            return found;
        }

        static MethodInfo Pick(MonoBehaviour mb, string name, object arg, out object[] args)
        {
            args = null;
            foreach (MethodInfo mi in Find(mb.GetType(), name))
            {
                ParameterInfo[] ps = mi.GetParameters();
                if (ps.Length == 0)
                {
                    args = new object[0];
                    return mi;
                }
                if (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))
                {
                    args = new object[] { arg };
                    return mi;
                }
            }
            return null;
        }

        /// <summary>Calls the message if the script has it; an exception is logged and the loop goes on.</summary>
        internal static void Send(MonoBehaviour mb, string name, object arg)
        {
            object[] args;
            MethodInfo mi = Pick(mb, name, arg, out args);
            if (mi == null)
            {
                return;
            }
            try
            {
                // The result is dropped, so a Start that returns IEnumerator never runs its body
                // here; Unity runs such a Start as a coroutine.
                mi.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        /// <summary>Calls the method and gives back its result (for StartCoroutine by name).</summary>
        internal static object Call(MonoBehaviour mb, string name)
        {
            object[] args;
            MethodInfo mi = Pick(mb, name, null, out args);
            if (mi == null)
            {
                return null;
            }
            try
            {
                return mi.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }
}
