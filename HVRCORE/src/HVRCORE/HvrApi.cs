/*
 * Forwards every static call unchanged to HVRPluginCore, which supplies the SDK version, the
 * helmet, controller, gaze and render handles, and the integer results of plugin operations. This
 * class keeps no state, so call order and results depend entirely on HVRPluginCore.
 */
using UnityEngine;
namespace HVRCORE
{
    public class HvrApi
    {
        /// <summary>
        /// The four event bases are spaced 0x01000000 apart, so helmet is 16777216 and controller
        /// 33554432.
        /// </summary>
        public const int HelmetEventBase = 0x01000000;
        public const int ControllerEventBase = 0x02000000;
        public const int GestureEventBase = 0x03000000;
        public const int GazeEventBase = 0x04000000;

        /// <summary>
        /// These limits of 256 are not checked by any method in this class.
        /// </summary>
        public const int FilePathLengthMax = 256;
        public const int PackageNameLengthMax = 256;

        public static string GetHvrSdkVersion()
        {
            return HVRPluginCore.GetHvrSdkVersion();
        }

        public static IHelmetHandle GetHelmetHandle()
        {
            return HVRPluginCore.GetHelmetHandle();
        }

        public static IControllerHandle GetControllerHandle()
        {
            return HVRPluginCore.GetControllerHandle();
        }
        public static IGazingHandle GetGazingHandle()
        {
            return HVRPluginCore.GetGazingHandle();
        }

        public static IRenderHandle GetRenderHandle()
        {
            return HVRPluginCore.GetRenderHandle();
        }

        public static int JumpToAppMarketDetail(string packageName, bool enable)
        {
            return HVRPluginCore.JumpToAppMarketDetail(packageName, enable);
        }

        public static int EnableSvsEffect(bool enable)
        {
            return HVRPluginCore.EnableSvsEffect(enable);
        }

        /// <summary>
        /// Unlike the other wrappers, this one forwards to an Android-prefixed plugin call.
        /// </summary>
        public static int EnableHiAnalytics(bool isEnable)
        {
            return HVRPluginCore.HVR_Android_EnableHiAnalytics(isEnable);
        }
    }
}
