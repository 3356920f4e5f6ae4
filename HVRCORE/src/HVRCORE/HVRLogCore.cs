/*
 * Writes tagged log lines at level i, d or e, and drops every line while
 * HVRRenderMgrCore.isHVRLOGOpen is false. On the Android player GetAndroidLogClass must run before
 * lines reach android.util.Log; until then, and on other platforms, e lines go to Debug.LogError
 * and the rest to Debug.Log with the tag in front.
 */
using UnityEngine;

namespace HVRCORE
{
    /// <summary>
    /// The SDK's log: tagged lines to the engine's log while HVRRenderMgrCore.isHVRLOGOpen.
    /// </summary>
    public class HVRLogCore
    {
        private static AndroidJavaClass m_LogClass = null;

        /// <summary>
        /// On the Android player the lines go to android.util.Log; elsewhere to Debug.
        /// </summary>
        public static void GetAndroidLogClass()
        {
            // The Java class is made at most once; later calls keep the first one.
            if (Application.platform == RuntimePlatform.Android && m_LogClass == null)
            {
                m_LogClass = new AndroidJavaClass("android.util.Log");
            }
        }

        public static void LOGI(string tag, string msg)
        {
            Write("i", tag, msg);
        }

        public static void LOGD(string tag, string msg)
        {
            Write("d", tag, msg);
        }

        public static void LOGE(string tag, string msg)
        {
            Write("e", tag, msg);
        }

        private static void Write(string level, string tag, string msg)
        {
            if (!HVRRenderMgrCore.isHVRLOGOpen)
            {
                return;
            }
            if (m_LogClass != null && Application.platform == RuntimePlatform.Android)
            {
                // The level letter is the name of the static android.util.Log method called, with
                // tag and message as its two arguments.
                m_LogClass.CallStatic<int>(level, tag, msg);
            }
            else if (level == "e")
            {
                Debug.LogError(tag + ": " + msg);
            }
            else
            {
                Debug.Log(tag + ": " + msg);
            }
        }
    }
}
