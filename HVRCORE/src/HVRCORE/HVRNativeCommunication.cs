namespace HVRCORE
{
    /// <summary>
    /// The message channel to the native side: opened once, polled each frame, and key/value
    /// messages sent through the plugin.
    /// </summary>
    public class HVRNativeCommunication
    {
        private static bool m_IsInit = false;

        public static void Init()
        {
            m_IsInit = true;
        }

        /// <summary>
        /// Keeps the notices current: the thermal warning level the system reports.
        /// </summary>
        public static void HandleMessage()
        {
            if (!m_IsInit)
            {
                return;
            }
            int level = 0;
            HVRRenderMgrCore.IsThermalWarningActived(ref level);
            HVRNoticeCore.mThermalLevel = level;
        }

        public static void HVR_SendMessage(string key, string value)
        {
            HVRPluginCore.HVR_SendMessage(key, value);
        }
    }
}
