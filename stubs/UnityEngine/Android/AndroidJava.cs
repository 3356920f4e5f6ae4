// Stand-in for the Unity engine: AndroidJavaObject, AndroidJavaClass and AndroidJavaProxy over the emulated Java classes.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace UnityEngine
{
    /// <summary>A Java exception reaching C#, as Unity raises it (here: a class or method the emulation lacks).</summary>
    public sealed class AndroidJavaException : Exception
    {
        internal AndroidJavaException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// A Java object. Only the classes that AndroidSystem emulates exist; any other class,
    /// method or field throws AndroidJavaException, so a missing emulation shows.
    /// </summary>
    public class AndroidJavaObject
    {
        static long s_NextHandle = 0x1000;

        internal readonly string m_ClassName;
        readonly IntPtr m_Handle;
        // What a boxed Java value (java.lang.String ...) holds.
        internal readonly object m_Value;

        public AndroidJavaObject(string className, params object[] args) : this(className, false, null)
        {
            AndroidSystem.Construct(this, Args(args));
        }

        internal AndroidJavaObject(string className, bool known, object value)
        {
            m_ClassName = AndroidSystem.ClassName(className);
            if (!known)
            {
                AndroidSystem.FindClass(m_ClassName);
            }
            m_Value = value;
            m_Handle = new IntPtr(Interlocked.Increment(ref s_NextHandle));
        }

        // Unity passes a lone null argument as new object[] { null }.
        static object[] Args(object[] args)
        {
            return args ?? new object[] { null };
        }

        public void Call(string methodName, params object[] args)
        {
            AndroidSystem.Invoke(this, false, methodName, Args(args));
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return Convert<ReturnType>(AndroidSystem.Invoke(this, false, methodName, Args(args)));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            AndroidSystem.Invoke(this, true, methodName, Args(args));
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return Convert<ReturnType>(AndroidSystem.Invoke(this, true, methodName, Args(args)));
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return Convert<FieldType>(AndroidSystem.GetStatic(m_ClassName, fieldName));
        }

        /// <summary>A distinct non-zero handle per object, as a JNI reference is.</summary>
        public IntPtr GetRawObject()
        {
            return m_Handle;
        }

        static T Convert<T>(object result)
        {
            if (result == null)
            {
                return default(T);
            }
            AndroidJavaObject boxed = result as AndroidJavaObject;
            if (boxed != null && boxed.m_Value != null && !(result is T))
            {
                result = boxed.m_Value;
            }
            return (T)result;
        }

        /// <summary>A C# value as a Java object: strings and numbers become java.lang boxes.</summary>
        internal static AndroidJavaObject Box(object value)
        {
            if (value == null || value is AndroidJavaObject)
            {
                return (AndroidJavaObject)value;
            }
            string type;
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.String: type = "java.lang.String"; break;
                case TypeCode.Boolean: type = "java.lang.Boolean"; break;
                case TypeCode.Int32: type = "java.lang.Integer"; break;
                case TypeCode.Int64: type = "java.lang.Long"; break;
                case TypeCode.Single: type = "java.lang.Float"; break;
                case TypeCode.Double: type = "java.lang.Double"; break;
                default: throw new AndroidJavaException("java.lang.IllegalArgumentException: cannot box " + value.GetType());
            }
            return new AndroidJavaObject(type, true, value);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, false, null)
        {
        }
    }

    /// <summary>
    /// A C# object standing for a Java interface: a Java call of a method reaches the C#
    /// method of that name on this object, of any visibility.
    /// </summary>
    public class AndroidJavaProxy
    {
        /// <summary>The interface is looked up as a Java class: one the emulation lacks throws AndroidJavaException.</summary>
        public AndroidJavaProxy(string javaInterface)
        {
            new AndroidJavaClass(javaInterface);
        }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            return AndroidJavaObject.Box(InvokeMethod(methodName, args ?? new object[0]));
        }

        internal object InvokeMethod(string methodName, object[] args)
        {
            foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name != methodName || !Fits(m.GetParameters(), args))
                {
                    continue;
                }
                try
                {
                    return m.Invoke(this, args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
                }
            }
            throw new Exception("No such proxy method: " + GetType() + "." + methodName + "(" + args.Length + " arguments)");
        }

        static bool Fits(ParameterInfo[] ps, object[] args)
        {
            if (ps.Length != args.Length)
            {
                return false;
            }
            for (int i = 0; i < ps.Length; i++)
            {
                Type t = ps[i].ParameterType;
                if (args[i] == null ? t.IsValueType : !t.IsInstanceOfType(args[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
