// Stand-in for the Unity engine: the Android system behind AndroidJavaObject, emulating just the Java classes the code names.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// The Java side: android.os.SystemProperties.get, com.unity3d.player.UnityPlayer.currentActivity,
    /// com.huawei.vrframework.VrFramework.isVRMode, com.huawei.vrlab.HVRPlugin.AlertBox and
    /// com.galvorio.dfx.AidlClient (initConnection, unInit, registerJsonCallback) and android.util.Log
    /// (i, d, e, to the engine's log). The host sets
    /// and reads the state here.
    /// </summary>
    internal static class AndroidSystem
    {
        /// <summary>
        /// Invoke answers only the few class, method and argument-count combinations tested below,
        /// reading or writing the static state that the host also touches. Everything else throws
        /// the NoSuchMethodError or NoSuchFieldError text that Unity would surface for a real
        /// missing member.
        /// </summary>
        const string k_SystemProperties = "android.os.SystemProperties";
        const string k_UnityPlayer = "com.unity3d.player.UnityPlayer";
        const string k_Activity = "com.unity3d.player.UnityPlayerActivity";
        const string k_VrFramework = "com.huawei.vrframework.VrFramework";
        const string k_HVRPlugin = "com.huawei.vrlab.HVRPlugin";
        const string k_AidlClient = "com.galvorio.dfx.AidlClient";
        const string k_DfxCallback = "com.galvorio.dfx.RegisterCallback";
        const string k_Log = "android.util.Log";

        static readonly string[] s_Classes = { k_SystemProperties, k_UnityPlayer, k_VrFramework, k_HVRPlugin, k_AidlClient, k_DfxCallback, k_Log };

        static readonly object s_Lock = new object();
        static AndroidJavaObject s_Activity;

        internal static Dictionary<string, string> s_Properties = new Dictionary<string, string>();
        internal static bool s_VRMode = true;
        /// <summary>The texts of HVRPlugin.AlertBox, shown on the screen.</summary>
        internal static List<string> s_Alerts = new List<string>();
        /// <summary>What AidlClient.registerJsonCallback was last given (null: none).</summary>
        internal static AndroidJavaProxy s_DfxCallback;

        /// <summary>Java class names with dots: "android/os/SystemProperties" is "android.os.SystemProperties".</summary>
        internal static string ClassName(string className)
        {
            if (className == null)
            {
                throw new ArgumentNullException("className");
            }
            return className.Replace('/', '.');
        }

        internal static void FindClass(string className)
        {
            if (Array.IndexOf(s_Classes, className) < 0)
            {
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            }
        }

        /// <summary>new on a class: each emulated class has a constructor without arguments.</summary>
        internal static void Construct(AndroidJavaObject obj, object[] args)
        {
            if (args.Length != 0 || obj.m_ClassName == k_DfxCallback)
            {
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no constructor of " + args.Length + " arguments in class L" + obj.m_ClassName.Replace('.', '/') + ";");
            }
        }

        static AndroidJavaObject Activity()
        {
            lock (s_Lock)
            {
                if (s_Activity == null)
                {
                    // The activity's class is not in s_Classes and Invoke has no case for it, so
                    // any method called on this object throws AndroidJavaException, unlike a real
                    // activity.
                    s_Activity = new AndroidJavaObject(k_Activity, true, null);
                }
                return s_Activity;
            }
        }

        internal static object GetStatic(string className, string fieldName)
        {
            if (className == k_UnityPlayer && fieldName == "currentActivity")
            {
                return Activity();
            }
            throw new AndroidJavaException("java.lang.NoSuchFieldError: no static field with name='" + fieldName + "' in class L" + className.Replace('.', '/') + ";");
        }

        static string Text(object[] args, int i)
        {
            return i < args.Length ? args[i] as string : null;
        }

        internal static object Invoke(AndroidJavaObject target, bool isStatic, string method, object[] args)
        {
            string cls = target.m_ClassName;
            // A boxed float or double is printed with .NET invariant formatting, so 1.0 reads "1",
            // whereas Java's toString gives "1.0".
            if (target.m_Value != null && !isStatic && method == "toString" && args.Length == 0)
            {
                // A boxed java.lang value.
                return target.m_Value is bool ? ((bool)target.m_Value ? "true" : "false") : Convert.ToString(target.m_Value, CultureInfo.InvariantCulture);
            }
            if (isStatic)
            {
                if (cls == k_SystemProperties && method == "get" && (args.Length == 1 || args.Length == 2) && Text(args, 0) != null)
                {
                    string value;
                    if (s_Properties.TryGetValue(Text(args, 0), out value) && !string.IsNullOrEmpty(value))
                    {
                        return value;
                    }
                    return args.Length == 2 ? Text(args, 1) : "";
                }
                if (cls == k_Log && (method == "i" || method == "d" || method == "e") && args.Length == 2)
                {
                    // Logcat is the engine's log here.
                    string line = Text(args, 0) + ": " + Text(args, 1);
                    if (method == "e")
                    {
                        Debug.LogError(line);
                    }
                    else
                    {
                        Debug.Log(line);
                    }
                    // Android's Log methods return the number of bytes written; here every call
                    // gives 0.
                    return 0;
                }
                if (cls == k_VrFramework && method == "isVRMode" && args.Length == 1)
                {
                    return s_VRMode;
                }
                if (cls == k_HVRPlugin && method == "AlertBox" && args.Length == 2)
                {
                    lock (s_Lock)
                    {
                        s_Alerts.Add(Text(args, 1) ?? "");
                    }
                    return null;
                }
            }
            else if (cls == k_AidlClient)
            {
                if ((method == "initConnection" || method == "unInit") && args.Length == 1)
                {
                    return null;
                }
                if (method == "registerJsonCallback" && args.Length == 1 && (args[0] == null || args[0] is AndroidJavaProxy))
                {
                    lock (s_Lock)
                    {
                        s_DfxCallback = (AndroidJavaProxy)args[0];
                    }
                    return null;
                }
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: no " + (isStatic ? "static" : "non-static") + " method with name='"
                + method + "' and " + args.Length + " arguments in class L" + cls.Replace('.', '/') + ";");
        }

        /// <summary>
        /// What the DFX tool does: asks the registered callback getJson(key) on the calling
        /// thread and gives its answer; null when no callback is registered.
        /// </summary>
        internal static string AskDfx(string key)
        {
            AndroidJavaProxy callback;
            lock (s_Lock)
            {
                callback = s_DfxCallback;
            }
            if (callback == null)
            {
                return null;
            }
            AndroidJavaObject answer = callback.Invoke("getJson", new object[] { key });
            if (answer == null)
            {
                return null;
            }
            return answer.m_Value as string ?? answer.Call<string>("toString");
        }

        internal static void Reset()
        {
            lock (s_Lock)
            {
                s_Properties.Clear();
                s_VRMode = true;
                s_Alerts.Clear();
                s_DfxCallback = null;
            }
        }
    }
}
