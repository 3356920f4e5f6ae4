// Stand-in for the headset's native plugin (HVRPluginCore): each call goes to the simulated
// device, HVRDevice, whose state the host sets.
using System;
using UnityEngine;

namespace HVRCORE
{
    /// <summary>
    /// Every entry point here only records its name and arguments on HVRDevice, or hands back
    /// HVRDevice's fields or one of its four fixed handles, and each int-returning call gives 0. No
    /// headset is reached, so the render statistics are counted from the recorded SendMsg calls
    /// rather than measured, and ATWFrameCnt is the TimeWarp total since HVRDevice.Reset.
    /// </summary>
    public static class HVRPluginCore
    {
        public enum HVRControllerWaveformType
        {
            Type1 = 0,
            Sine = 1
        }

        public static string GetHvrSdkVersion()
        {
            return HVRDevice.SdkVersion;
        }

        public static IHelmetHandle GetHelmetHandle()
        {
            return HVRDevice.s_Helmet;
        }

        public static IControllerHandle GetControllerHandle()
        {
            return HVRDevice.s_ControllerHandle;
        }

        public static IGazingHandle GetGazingHandle()
        {
            return HVRDevice.s_Gazing;
        }

        public static IRenderHandle GetRenderHandle()
        {
            return HVRDevice.s_Render;
        }

        public static int JumpToAppMarketDetail(string packageName, bool enable)
        {
            HVRDevice.Record("JumpToAppMarketDetail", packageName, enable);
            return 0;
        }

        public static int EnableSvsEffect(bool enable)
        {
            HVRDevice.Record("EnableSvsEffect", enable);
            return 0;
        }

        public static int HVR_Android_EnableHiAnalytics(bool isEnable)
        {
            HVRDevice.Record("HVR_Android_EnableHiAnalytics", isEnable);
            return 0;
        }

        public static void HVR_SetLogEnabled(bool enable)
        {
            HVRDevice.Record("HVR_SetLogEnabled", enable);
        }

        public static void HVR_SetInitVariables(IntPtr activity)
        {
            HVRDevice.Record("HVR_SetInitVariables", activity);
        }

        /// <summary>The device keeps the callback; the host fires it when the glasses disconnect.</summary>
        public static void UnityExitCallBackFun(Action callback)
        {
            HVRDevice.ExitCallback = callback;
            HVRDevice.Record("UnityExitCallBackFun");
        }

        public static void SendMsg(HVRDefCore.PluginMsg msg, int param = 0)
        {
            HVRDevice.Record("SendMsg", msg, param);
        }

        public static void HVR_SetEyeParms(int width, int height)
        {
            HVRDevice.Record("HVR_SetEyeParms", width, height);
        }

        public static void HVR_SendMessage(string key, string value)
        {
            HVRDevice.Record("HVR_SendMessage", key, value);
        }

        /// <summary>0 when the phone sits in VR glasses, 1 for a phone alone.</summary>
        public static int HVR_SensorGetContainer()
        {
            return HVRDevice.SensorContainer;
        }

        public class ControllerHandleImp : IControllerHandle
        {
            public static bool hasControllerUsed = false;

            /// <summary>The indices of the available controllers.</summary>
            public int[] GetValidIndices()
            {
                System.Collections.Generic.List<int> valid = new System.Collections.Generic.List<int>();
                for (int i = 1; i < HVRDevice.Controllers.Length; i++)
                {
                    if (HVRDevice.Controllers[i].Available)
                    {
                        valid.Add(i);
                    }
                }
                return valid.ToArray();
            }

            public IController GetControllerByIndex(int index)
            {
                return index > 0 && index < HVRDevice.Controllers.Length ? HVRDevice.Controllers[index] : null;
            }
        }

        internal class HelmetHandleImp : IHelmetHandle
        {
            public int GetHelmetInfo(ref HelmetModel helmetModel)
            {
                helmetModel = HVRDevice.Helmet;
                return 0;
            }

            public int GetPosture(ref Posture posture)
            {
                posture.position = HVRDevice.HelmetPosition;
                posture.rotation = HVRDevice.HelmetRotation;
                return 0;
            }
        }

        internal class GazingHandleImp : IGazingHandle
        {
        }

        /// <summary>Frame rates counted from what was submitted in the last second of real time.</summary>
        internal class RenderHandleImp : IRenderHandle
        {
            public int GetRenderStatics(ref RenderStatistics renderStatistics)
            {
                renderStatistics.SubmitFrameRate = HVRDevice.CountLastSecond(HVRDefCore.PluginMsg.LeftEyeEndFrame, HVRDefCore.PluginMsg.EndFrameSinglePass, HVRDefCore.PluginMsg.LeftEyeFoveatedEndFrame);
                renderStatistics.RenderFrameRate = HVRDevice.CountLastSecond(HVRDefCore.PluginMsg.TimeWarp);
                renderStatistics.ATWFrameCnt = HVRDevice.TimeWarpCount;
                return 0;
            }
        }
    }
}
