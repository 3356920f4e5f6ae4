using UnityEngine;

namespace HVRCORE
{
    /// <summary>
    /// Names, depths and messages the SDK's parts share: the rig's object names, the eye camera
    /// depths, the UI layer names and the messages sent to the native plugin.
    /// </summary>
    public class HVRDefCore
    {
        public const string m_HVR_version = "HVR Unity SDK v3.0.0";

        // Rig object names; HVRCamCore and HVRDfx find the cameras by these names.
        public const string m_CamCtrName = "Center Camera";
        public const string m_LeftCamName = "Left Camera";
        public const string m_RightCamName = "Right Camera";
        public const string m_SingleCamName = "Single Camera";
        public const string m_LeftFoveatedCamName = "Left Foveated Camera";
        public const string m_RightFoveatedCamName = "Right Foveated Camera";

        public const float m_LeftCamDepth = 0;
        public const float m_RightCamDepth = 1;
        public const float m_SingleCamDepth = 0;
        public const float m_LeftFoveatedCamDepth = 0;
        public const float m_RightFoveatedCamDepth = 1;

        // Layers the app may define for UI drawn as separate layers.
        public const string m_UILayerName = "HVRUI";
        public const string m_VolumeUILayerName = "HVRVolumeUI";

        public const string m_text_connectVRGlass_zh = "请连接VR眼镜";
        public const string m_text_connectVRGlass_tc = "請連接VR眼鏡";
        public const string m_text_connectVRGlass_en = "Please connect the VR glasses";

        /// <summary>
        /// One eye texture and the native id sent with it.
        /// </summary>
        public struct RenderTexInfo
        {
            public RenderTexture rendertex;
            public int irendertexID;
        }

        /// <summary>
        /// Messages HVRRenderMgrCore sends to the native plugin.
        /// </summary>
        public enum PluginMsg
        {
            InitRenderThread = 0,
            InitRenderThreadSinglePass,
            InitRenderThreadFoveated,
            ShutdownRenderThread,
            Pause,
            Resume,
            LeftEyeEndFrame,
            RightEyeEndFrame,
            EndFrameSinglePass,
            LeftEyeFoveatedEndFrame,
            RightEyeFoveatedEndFrame,
            LeftEyeUILayer,
            RightEyeUILayer,
            TimeWarp,
            SendDepthSinglePass,
            UpdateTextureSinglePass,
            DeleteTextureSinglePass,
            SendDepthFoveated,
            UpdateTextureFoveated,
            DeleteTextureFoveated
        }

        public enum Language
        {
            ZH_CN = 0,
            ZH_HK = 1,
            EN_US = 2
        }
    }
}
