/*
 * Manages the eye render textures and the per-frame message exchange between Unity and a native
 * rendering plugin for a stereo headset. Awake turns inspector settings into static flags that
 * pick one of three modes: a ring of per-eye textures, one single-pass texture, or two foveated
 * textures. It then configures the app, initializes the plugin and allocates the textures for that
 * mode, and Start detects the headset and starts the render-thread init after a short frame delay.
 * Each Update rotates the ring indices and, when m_UpdateWidth/m_UpdateHeight differ from the
 * applied size, starts a coroutine that allocates new textures, reports the new size to the plugin
 * and releases the old textures four frames later. The static Get*Texture and Post*Render methods
 * give out the current eye texture and send its native id when an eye finishes; everything except
 * the editor help overlay runs only on Android.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using AOT;

namespace HVRCORE
{
    /// <summary>
    /// Most of the state below is static, so mode flags, texture tables and ring indices are shared
    /// by every instance of this component. The attribute only stops a second copy on the same
    /// GameObject.
    /// </summary>
    [DisallowMultipleComponent]
    public class HVRRenderMgrCore : MonoBehaviour
    {
        private static readonly string TAG = "Unity_HVRRenderMgrCore";
        /// <summary>
        /// Static so that InitNative runs at most once per process, even if this component is
        /// destroyed and created again; Awake sets it right after calling InitNative.
        /// </summary>
        private static bool m_bNativeInit = false;
        /// <summary>
        /// Only a starting value: InitRenderTexturesUI overwrites it with half the shorter screen
        /// side before any UI texture is created.
        /// </summary>
        private int m_ResolutionUIX = 512;
        /// <summary>
        /// m_Width/m_Height hold the size last applied to the textures. Update compares them with
        /// m_UpdateWidth/m_UpdateHeight to detect a pending resize. Both start at 1080, matching
        /// the default request, so no resize fires until a different size is asked for.
        /// </summary>
        private int m_Width = m_ResolutionX;
        private int m_Height = m_ResolutionY;
        private const int m_ResolutionX = 1080;
        private const int m_ResolutionY = 1080;
        /// <summary>
        /// Number of stereo frames in the ring. The arrays hold twice this many slots because each
        /// frame uses two of them: left eye at an even index, right eye at the next odd one.
        /// </summary>
        private const int m_BufferSize = 6;
        private const int m_BufferSizeUI = 6;
        /// <summary>
        /// Used as the StringBuilder capacity and also as the upper clamp (4096) for width and
        /// height in the three resize coroutines.
        /// </summary>
        private const int m_MaxDataSize = 4096;
        private StringBuilder m_EventData = new StringBuilder(m_MaxDataSize);//cache string for plugin
        /// <summary>
        /// Cached and reused by TimeWarpFunc on every frame, so the loop does not allocate a new
        /// yield object each time.
        /// </summary>
        private static WaitForEndOfFrame m_waitForFrameEndFunc = new WaitForEndOfFrame();
        /// <summary>
        /// Applied to Application.targetFrameRate in ConfigApp, after vSync has been turned off
        /// there.
        /// </summary>
        internal static int m_TargetFramerate = 30;
        /// <summary>
        /// The requested render size, written by SetUpdateTextureSize and read by Update and
        /// InitRenderTextures. Values under 128 in either dimension are ignored by both.
        /// </summary>
        internal static int m_UpdateWidth = m_ResolutionX;
        internal static int m_UpdateHeight = m_ResolutionY;

        // RenderTexInfo
        private static HVRDefCore.RenderTexInfo m_singleRenderTexInfo = new HVRDefCore.RenderTexInfo();
        /// <summary>
        /// The old/new pair supports a single-pass resize. "old" keeps the previous texture until
        /// ReleaseSingleTex frees it, and "new" holds the freshly allocated texture, which also
        /// becomes the current one.
        /// </summary>
        private static HVRDefCore.RenderTexInfo m_oldSingleRenderTexInfo = new HVRDefCore.RenderTexInfo();
        private static HVRDefCore.RenderTexInfo m_newSingleRenderTexInfo = new HVRDefCore.RenderTexInfo();

        /// <summary>
        /// Index 0 is the left eye and index 1 the right eye, as read by GetFoveatedCamTexture.
        /// </summary>
        private static HVRDefCore.RenderTexInfo[] m_foveatedRenderTexInfo = new HVRDefCore.RenderTexInfo[2];
        private static HVRDefCore.RenderTexInfo[] m_oldFoveatedRenderTexInfo = new HVRDefCore.RenderTexInfo[2];
        private static HVRDefCore.RenderTexInfo[] m_newFoveatedRenderTexInfo = new HVRDefCore.RenderTexInfo[2];

        /// <summary>
        /// Twelve slots forming six stereo pairs. UpdateRenderTextures advances the pair each
        /// frame, and PostRenderFunc/GetCamTexture read the current pair.
        /// </summary>
        private static HVRDefCore.RenderTexInfo[] m_rendertexinfo = new HVRDefCore.RenderTexInfo[m_BufferSize * 2];
        private static HVRDefCore.RenderTexInfo[] m_newRendertexinfo = new HVRDefCore.RenderTexInfo[m_BufferSize * 2];
        /// <summary>
        /// During a multi-pass resize, this array keeps each replaced texture until ReleaseTex
        /// frees it.
        /// </summary>
        private static HVRDefCore.RenderTexInfo[] m_oldRendertexinfo = new HVRDefCore.RenderTexInfo[m_BufferSize * 2];

        /// <summary>
        /// Same even/odd pair layout as the eye ring, but filled only when a UI layer exists (see
        /// Awake).
        /// </summary>
        private static HVRDefCore.RenderTexInfo[] m_rendertexinfoUI = new HVRDefCore.RenderTexInfo[m_BufferSizeUI * 2];

        /// <summary>
        /// Even index of the pair used this frame. m_NextRTIndex is the pair that becomes current
        /// on the next UpdateRenderTextures call.
        /// </summary>
        private static int m_CurrentRTIndex = 0;
        private static int m_CurrentRTIndexUI = 0;
        private static int m_NextRTIndex = 0;
        private static int m_NextRTIndexUI = 0;

        /// <summary>
        /// Sent as the argument of every TimeWarp message posted by TimeWarpFunc.
        /// </summary>
        internal static int m_TimeWarpIndex = 0;
        internal static bool isHVRLOGOpen = true;
        private static bool m_bStarted = false;
        /// <summary>
        /// Depth-buffer bits passed to every RenderTexture constructor and sent to the plugin.
        /// Awake sets it to 16, 24 or 32 from renderDepthFormat.
        /// </summary>
        internal static int m_bitDepth = 24;
        internal static bool is2DVisualEnabled = false;
        public static bool isShowVolume = false;
        internal static bool isHVRUILayerCreated = false;
        internal static bool isHVRVolumeUILayerCreated = false;
        /// <summary>
        /// Set in Start: true when the helmet model is unknown or not found. It also enables the
        /// volume UI ring update in Update.
        /// </summary>
        internal static bool isFistGenVR = false;
        internal static HVRLayoutCore layoutCore = null;
        /// <summary>
        /// When true, PostRenderFunc submits the left-eye texture for the right eye as well.
        /// </summary>
        internal static bool mIsMonocularDisplay = false;
        internal static bool mIsSinglePass = false;

        private static bool mIsTipShow = false;
        private static bool mIsShowPerformance = true;

        /// <summary>
        /// Bit flags tested against the integer system property read in ProcessPropertyEvent.
        /// </summary>
        private static int PROP_FPS = 1 << 0;
        private static int PROP_GUI = 1 << 1;
        private static int PROP_DFX = 1 << 2;

        /// <summary>
        /// Awake maps _16Bit to 16, _24Bit to 24 and _24BitWithStencil to 32 depth bits.
        /// </summary>
        public enum bitDepth
        {
            _16Bit =0,
            _24Bit =1,
            _24BitWithStencil=2
        }

        /// <summary>
        /// 局部清晰度分级档位
        /// </summary>
        public enum foveatedAreaStatus
        {
            /// <summary>
            /// 局部清晰度关闭
            /// </summary>
            _off = 0,
            /// <summary>
            /// 低等清晰度
            /// </summary>
            _lowQuality = 1,
            /// <summary>
            /// 中等清晰度
            /// </summary>
            _middleQuality = 2,
            /// <summary>
            /// 高等清晰度
            /// </summary>
            _highQuality = 3
        }
        /// <summary>
        /// 渲染纹理大小等级
        /// </summary>
        public enum foveatedTextureSizeLevel
        {
            /// <summary>
            /// 720*720，渲染成本最低
            /// </summary>
            Low=720,//(previous_pixel面积*1.6/FOV面积)
            /// <summary>
            /// 1080*1080，渲染成本中等
            /// </summary>
            middle =1080,
            /// <summary>
            /// 1280*1280，渲染成本最高
            /// </summary>
            high = 1280
        }

        /// <summary>
        /// The serialized fields are read only in Awake and InitRenderTextures, so changing them at
        /// runtime has no effect on textures that already exist.
        /// </summary>
        [SerializeField]
        private bitDepth renderDepthFormat = bitDepth._24Bit;

        /// <summary>
        /// Used only by the default branch of InitRenderTextures. For example, 0.5 gives 540x540
        /// and 2.0 gives 2160, which is clamped to 2048.
        /// </summary>
        [SerializeField]
        [Range(0.25f, 2f),
        Tooltip("Value between 0.25 and 2.0")]
        private float renderResolutionScale = 1f;

        /// <summary>
        /// Awake clears this when foveated mode turns on, so foveated mode takes priority. It can
        /// also be turned off later by the helmet check.
        /// </summary>
        [Tooltip("Enable only in singlePass mode")]
        [SerializeField]
        private bool singlePass = false;

        /// <summary>
        /// Any value other than _off asks for foveated rendering. The level also selects the
        /// foveated texture size (720, 1080 or 1280) unless debug properties already set one.
        /// </summary>
        [SerializeField]
        private foveatedAreaStatus PartitionedRenderingStatus = foveatedAreaStatus._off;

        [SerializeField]
        private bool _2DVisualRender = false;

        /// <summary>
        /// Copied into isHVRLOGOpen in Awake and passed to the native plugin there.
        /// </summary>
        [SerializeField]
        private bool HuaweiVRSDKLOG = true;

        /// <summary>
        /// Signature of the native quit callback registered in Awake with GlassDisConnected.
        /// </summary>
        internal delegate void AppQuitCallBack();

        internal static foveatedAreaStatus mFoveatedStatus = foveatedAreaStatus._off;
        // 清晰化区域比例，取值0.05到0.95
        internal static float mFoveatedAreaRatio = 0.4f;
        /// <summary>
        /// 0x0 means no size has been chosen yet. IsSDKSupportedFoveatedMode may set the size from
        /// debug properties; otherwise Awake picks it from the quality level. SetUpdateTextureSize
        /// uses it as an upper cap.
        /// </summary>
        internal static int mFoveatedTextureW = 0;
        internal static int mFoveatedTextureH = 0;
        internal static bool mIsFoveatedMode = false;
        /// <summary>
        /// Incremented once per Android Update. The FPS text refreshes when it is a multiple of 60,
        /// which is about every two seconds at 30 fps.
        /// </summary>
        private int mFrameCount = 0;
        private bool mIsShowFps = false;
        /// <summary>
        /// Number of frames InitRenderThreadFun waits before starting the plugin render thread, set
        /// by CalcDelayNumber.
        /// </summary>
        private int delayNum = 0;
        private GameObject mPerformance = null;
        private bool mIsShowFpsGui = false;

        private IRenderHandle mRender;
        private RenderStatistics renderStatics;
        private GameObject m_text;
        private string m_version;
        private IController mController;

        /// <summary>
        /// Order matters in Awake: the mode flags and depth bits must be final before
        /// InitRenderTextures allocates textures, and the Android native init must come before the
        /// VR-mode check and the texture creation.
        /// </summary>
        private void Awake()
        {
            HVRLogCore.GetAndroidLogClass();

            // IsSDKSupportedFoveatedMode runs first because, with the debug property set to
            // "true", it can overwrite mFoveatedAreaRatio and the texture size that the lines
            // below rely on.
            if (IsSDKSupportedFoveatedMode() && (PartitionedRenderingStatus != foveatedAreaStatus._off))
            {
                mIsFoveatedMode = true;
                mFoveatedStatus = PartitionedRenderingStatus;
                HVRCamCore.mFoveatedAreaRatio = mFoveatedAreaRatio;
                // Skipped when the debug width/height properties already supplied a size, so those
                // overrides survive.
                if (mFoveatedTextureW == 0 && mFoveatedTextureH == 0)
                {
                    switch (mFoveatedStatus)
                    {
                        case foveatedAreaStatus._lowQuality:
                            mFoveatedTextureW = (int)foveatedTextureSizeLevel.Low;
                            mFoveatedTextureH = (int)foveatedTextureSizeLevel.Low;
                            break;
                        case foveatedAreaStatus._middleQuality:
                            mFoveatedTextureW = (int)foveatedTextureSizeLevel.middle;
                            mFoveatedTextureH = (int)foveatedTextureSizeLevel.middle;
                            break;
                        case foveatedAreaStatus._highQuality:
                            mFoveatedTextureW = (int)foveatedTextureSizeLevel.high;
                            mFoveatedTextureH = (int)foveatedTextureSizeLevel.high;
                            break;
                    }
                }
                HVRLogCore.LOGI(TAG, "Open Foveated Rendering mode! ratio = " + mFoveatedAreaRatio + ", size = " + mFoveatedTextureW);

                // Foveated and single-pass modes are exclusive, and foveated wins when both are
                // requested.
                singlePass = false;
            }

            if (singlePass)
            {
                mIsSinglePass = true;
                HVRLogCore.LOGI(TAG, "Open Multiview SinglePass mode!");
            }

            // Must run before Start, because Start launches InitRenderThreadFun, which counts
            // delayNum down.
            CalcDelayNumber();

            if (Application.platform == RuntimePlatform.Android)
            {
                HVRLogCore.LOGI(TAG, HVRDefCore.m_HVR_version + " COMPILE TIME : " + "20200702-14:50");

                HVRNativeCommunication.Init();
            }
            
            //LOG
            isHVRLOGOpen = HuaweiVRSDKLOG;
            if (Application.platform == RuntimePlatform.Android)
            {
                HVRPluginCore.HVR_SetLogEnabled(isHVRLOGOpen);
            }
            HVRLogCore.LOGI(TAG, "HuaweiVRSDK, HVRCORELOG = " + isHVRLOGOpen);
            if (Application.platform == RuntimePlatform.Android)
            {
                HVRPluginCore.HVR_SetLogEnabled(isHVRLOGOpen);
            }

            HVRLogCore.LOGI(TAG, "HVRRenderMgrCore Awake(), m_bNativeInit = " + m_bNativeInit);

            //Set bit value
            if (renderDepthFormat == bitDepth._16Bit)
            {
                m_bitDepth = 16;
            }
            else if (renderDepthFormat == bitDepth._24Bit)
            {
                m_bitDepth = 24;
            }
            else
            {
                // Only _24BitWithStencil reaches here, and it selects a 32-bit depth buffer.
                m_bitDepth = 32;
            }

            is2DVisualEnabled = _2DVisualRender;

            //UILayer
            isHVRUILayerCreated = (LayerMask.NameToLayer(HVRDefCore.m_UILayerName) < 0) ? false : true;
            // LayerMask.NameToLayer returns -1 for a layer name not defined in the project, so
            // these flags mean "the layer exists".
            isHVRVolumeUILayerCreated = (LayerMask.NameToLayer(HVRDefCore.m_VolumeUILayerName) < 0) ? false : true;
            HVRLogCore.LOGI(TAG, "HVRUILayer = " + LayerMask.NameToLayer(HVRDefCore.m_UILayerName)
                + ", isHVRUILayerCreated = " + isHVRUILayerCreated);

            {
                // ConfigApp runs on every platform, but only Android reads the system property
                // inside it.
                ConfigApp();

                if (Application.platform == RuntimePlatform.Android)
                {
                    // InitNative hands the current activity to the plugin, guarded by the static
                    // flag so it happens only once.
                    if (!m_bNativeInit)
                    {
                        InitNative();
                        m_bNativeInit = true;
                    }

                    // Quits before any texture is allocated when the device is not in VR mode; the
                    // return skips the rest of Awake.
                    if (!checkVRMode())
                    {
                        HVRLogCore.LOGE(TAG, "HVR Error, Current mode is not VRMode, ApplicationQuit\n");
                        Application.Quit();
                        return;
                    }

                    if (mIsSinglePass || mIsFoveatedMode)
                    {
                        IHelmetHandle mHelmetHandle = HvrApi.GetHelmetHandle();
                        HelmetModel helmetModel = HelmetModel.HVR_HELMET_UNKNOWN;
                        int helmetResult = mHelmetHandle.GetHelmetInfo(ref helmetModel);
                        // On a device not in mobile mode with one of the listed helmet results,
                        // foveated mode is turned off and single pass stays on only for a
                        // second-generation helmet. In mobile mode, or with any other helmet
                        // result, both flags are kept.
                        if (!IsMobileMode() && (helmetModel == HelmetModel.HVR_HELMET_NOT_FOUND || helmetModel == HelmetModel.HVR_HELMET_FIRST_GEN || helmetModel == HelmetModel.HVR_HELMET_SECOND_GEN))
                        {
                            // support to singlepass default
                            mIsSinglePass = (helmetModel == HelmetModel.HVR_HELMET_SECOND_GEN) ? mIsSinglePass : false;
                            mIsFoveatedMode = false;
                            HVRLogCore.LOGI(TAG, "SinglePass support : " + mIsSinglePass + ", foveated mode support : " + mIsFoveatedMode);
                        }
                    }

                    // Registers the static callback that the plugin calls to quit the app.
                    HVRPluginCore.UnityExitCallBackFun(GlassDisConnected);

                    // Comes after the helmet check because it allocates textures for whichever
                    // mode is left after the downgrade.
                    InitRenderTextures();

                    if(isHVRUILayerCreated || isHVRVolumeUILayerCreated)
                    {
                        // Without a UI layer the UI slots never receive textures, so
                        // UpdateRenderTexturesUI and the UI getters depend on this call.
                        InitRenderTexturesUI();
                    }
                }
            }

            // Added on every platform, including the editor, unlike most of the setup above.
            layoutCore = this.gameObject.AddComponent<HVRLayoutCore>();
        }

        private void Start()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                IHelmetHandle mHelmetHandle = HvrApi.GetHelmetHandle();
                HelmetModel helmetModel = HelmetModel.HVR_HELMET_UNKNOWN;
                int helmetResult = mHelmetHandle.GetHelmetInfo(ref helmetModel);
                // An unknown or missing helmet is treated as first generation and reported to the
                // native side. Any other model marks the controller as used and requests the
                // controller handle.
                if (helmetModel == HelmetModel.HVR_HELMET_UNKNOWN || helmetModel == HelmetModel.HVR_HELMET_NOT_FOUND)
                {
                    isFistGenVR = true;
                    HVRNativeCommunication.HVR_SendMessage("isFistGenVR", isFistGenVR.ToString());
                }
                else
                {
                    isFistGenVR = false;
                    HVRPluginCore.ControllerHandleImp.hasControllerUsed = true;
                    HvrApi.GetControllerHandle();
                }

                // Reads the debug property that can enable the FPS text, the performance GUI and
                // the extra component.
                ProcessPropertyEvent();

                // DFX-determine FPS
                m_version = HvrApi.GetHvrSdkVersion();
                // Text object for the FPS readout, parented to this manager. When FPS display is
                // on, Update moves it in front of the camera every frame.
                m_text = new GameObject();
                m_text.AddComponent<TextMesh>();
                m_text.GetComponent<TextMesh>().characterSize = 1f;
                m_text.GetComponent<TextMesh>().fontSize = 30;
                m_text.transform.position = new Vector3(1, 1, 100);
                m_text.transform.parent = gameObject.transform;

                // Update uses mRender to read submit and render frame rates every 60 frames.
                mRender = HvrApi.GetRenderHandle();

                HVRLogCore.LOGI(TAG, "HVRRenderMgrCore Start()");

                // Render-thread startup is deferred by delayNum frames and happens only on
                // Android.
                StartCoroutine(InitRenderThreadFun());// for rendering thread
            }

            // Lets OnApplicationPause skip the resume path when a pause/resume arrives before
            // Start has run.
            m_bStarted = true;
        }

        /// <summary>
        /// Only called from Start on Android, where the Java SystemProperties class exists.
        /// </summary>
        private void ProcessPropertyEvent()
        {
            AndroidJavaObject objSystem = new AndroidJavaObject("android/os/SystemProperties");
            if (objSystem != null)
            {
                string prop = objSystem.CallStatic<string>("get", "hvr.unity.prop");
                int value = 0;
                try
                {
                    // An empty or non-numeric property makes int.Parse throw; value then stays 0
                    // and no flag is set.
                    value = int.Parse(prop);
                    HVRLogCore.LOGI(TAG, "hvr unity prop:" + value);
                }
                catch (Exception)
                {
                    HVRLogCore.LOGE(TAG, "get unity prop error.");
                }

                // FPS text and performance GUI are exclusive. The GUI bit is tested second, so a
                // value of 3 (both bits) ends with only the GUI shown.
                if ((value & PROP_FPS) > 0)
                {
                    mIsShowFps = true;
                    mIsShowFpsGui = false;
                }

                if ((value & PROP_GUI) > 0)
                {
                    mIsShowFpsGui = true;
                    mIsShowFps = false;
                }

                // The third bit works independently of the other two. For example, 5 enables the
                // FPS text and the extra component.
                if ((value & PROP_DFX) > 0)
                {
                    HVRLogCore.LOGI(TAG, "unity dfx enabled.");
                    gameObject.AddComponent<HVRDfx>();
                }
            }
        }

        /// <summary>
        /// Note the parameter order: height first, then width. Outside foveated mode the values are
        /// stored unchanged, and Update ignores them if either is under 128.
        /// </summary>
        public static void SetUpdateTextureSize(int height, int width)
        {
            m_UpdateWidth = width;
            m_UpdateHeight = height;
            if (mIsFoveatedMode)
            {
                //ADD: modify the texture resolution if the thermal throttling is actived
                {
                    int level = 0;
                    // With an active thermal warning the request is scaled to 71 percent. For
                    // example, 1280 becomes (int)908.8 = 908.
                    if (IsThermalWarningActived(ref level))
                    {
                        m_UpdateWidth = (int)(width * 0.71);
                        m_UpdateHeight = (int)(height * 0.71);
                    }
                }
                // Caps the request at the foveated texture size, so it can only shrink the size.
                // For example, with a cap of 1080 and no warning, a 1280x1280 request becomes
                // 1080x1080, while 908 from the thermal case stays 908.
                m_UpdateHeight = m_UpdateHeight >= mFoveatedTextureH ? mFoveatedTextureH : m_UpdateHeight;
                m_UpdateWidth = m_UpdateWidth >= mFoveatedTextureW ? mFoveatedTextureW : m_UpdateWidth;
            }
        }
        /// <summary>
        /// Returns true in the Windows editor without reading any property. On a device, support
        /// starts from a string comparison of the SDK version and can then be forced off or on by
        /// the "hvr.foveated.debug" property.
        /// </summary>
        private bool IsSDKSupportedFoveatedMode()
        {
            if (Application.platform == RuntimePlatform.WindowsEditor)
                return true;

            // check SDK version
            bool support = HvrApi.GetHvrSdkVersion().CompareTo("v3.0.0.27") >= 0;
            // disable the foveated mode via debug system property "hvr.foveated.debug"
            if (GetSystemProperties("hvr.foveated.debug").Equals("false"))
            {
                support = false;
            }
            // enable the foveated mode via debug system property "hvr.foveated.debug"
            if (GetSystemProperties("hvr.foveated.debug").Equals("true"))
            {
                // "true" both forces support on and enables the rate and size overrides below. Any
                // other value, including empty, leaves the version result as it is.
                support = true;

                //debug only
                string prop_rate_str = GetSystemProperties("hvr.foveated.rate");
                float prop_rate = (float)Convert.ToDouble(prop_rate_str== ""? mFoveatedAreaRatio.ToString() : prop_rate_str);
                if (prop_rate > 0.05 && prop_rate < 0.95)
                {
                    mFoveatedAreaRatio = prop_rate;
                }

                string prop_width_str = GetSystemProperties("hvr.foveated.width");
                int prop_width = Convert.ToInt32(prop_width_str== ""?"0": prop_width_str);
                string prop_height_str = GetSystemProperties("hvr.foveated.hight");
                int prop_height = Convert.ToInt32(prop_height_str== ""? "0": prop_height_str);
                // Width and height must both lie strictly between 128 and 3600, otherwise neither
                // is applied. Empty properties become 0 and so fail the check.
                if (prop_width > 128 && prop_width < 3600 && prop_height > 128 && prop_height < 3600)
                {
                    mFoveatedTextureH = prop_height;
                    mFoveatedTextureW = prop_width;
                }
            }
            return support;
        }

        /// <summary>
        /// True in the Windows editor. On a device it is true only when the property is exactly
        /// "enable".
        /// </summary>
        private bool IsMobileMode()
        {
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                return true;
            }
            return GetSystemProperties("hvr.imm.mobile").Equals("enable");
        }

        /// <summary>
        /// Writes the level parsed from the property to the out parameter, with empty treated as 0,
        /// and returns true for any positive level. Non-numeric text throws from Convert.ToInt32.
        /// </summary>
        public static bool IsThermalWarningActived(ref int level)
        {
            string prop_thermal_str=GetSystemProperties("sys.thermal.vr_warning_level");
            level = Convert.ToInt32(prop_thermal_str== ""? "0" : prop_thermal_str);
            return (level > 0);
        }

        /// <summary>
        /// Returns the empty string on every platform other than Android, so property-driven
        /// options stay at their defaults in the editor.
        /// </summary>
        public static string GetSystemProperties(string prop)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaObject objSystem = new AndroidJavaObject("android/os/SystemProperties");
                if (objSystem != null)
                {
                    return objSystem.CallStatic<string>("get", prop);
                }
            }
            return "";
        }

        /// <summary>
        /// Takes the digits of the first dotted part of the Unity version. For example,
        /// "2019.4.1f1" gives 2019, which means 10 frames of delay, while "5.6.3" gives 5, which
        /// means 2 frames.
        /// </summary>
        private void CalcDelayNumber()
        {
            string[] versionParts = Application.unityVersion.Split('.');
            string majorDigits = Regex.Replace(versionParts[0], @"[^0-9]+", "");
            int version;
            try
            {
                version = int.Parse(majorDigits);
            }
            catch (Exception e)
            {
                // If parsing fails, for example because the first part has no digits, the fallback
                // of 2017 selects the 10-frame branch.
                version = 2017; // normal unity version
                HVRLogCore.LOGE(TAG, "Calculate delaynum error :" + e); 
            }

            if (version < 6)
            {
                delayNum = 2;
            }
            else
            {
                delayNum = 10;
            }
            HVRLogCore.LOGI(TAG, "UnityVersion:" + Application.unityVersion + " delayNum :" + delayNum);         
        }

        //Delay init rendering thread
        private IEnumerator InitRenderThreadFun()
        {
            while(delayNum > 0)
            {
                delayNum--;
                yield return null;// wait 1 frame
            }
            
            if (mIsSinglePass)
            {
                HVRPluginCore.SendMsg(HVRDefCore.PluginMsg.InitRenderThreadSinglePass);
            }
            else if (mIsFoveatedMode)
            {
                // The area ratio is sent as a whole percentage; the default 0.4 is sent as 40.
                HVRPluginCore.SendMsg(HVRDefCore.PluginMsg.InitRenderThreadFoveated, (int)(mFoveatedAreaRatio * 100));
            }
            else
            {
                HVRPluginCore.SendMsg(HVRDefCore.PluginMsg.InitRenderThread);
            }
        }

        private void OnEnable()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                HVRLogCore.LOGI(TAG, "HVRRenderMgrCore OnEnable()");
                // TimeWarpFunc loops forever and stops only through StopAllCoroutines in
                // OnDisable.
                StartCoroutine(TimeWarpFunc());
            }
        }

        private void OnDisable()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                HVRLogCore.LOGI(TAG, "HVRRenderMgrCore OnDisable()");
                // This also cancels any pending resize, texture-release or resume coroutine
                // started by this component.
                StopAllCoroutines();
            }
        }

        private void OnApplicationPause(bool isPause)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                HVRLogCore.LOGI(TAG, "HVRRenderMgrCore OnApplicationPause, pause = " + isPause);
                // Pausing only notifies the plugin. Resuming first checks VR mode again and quits
                // if it fails.
                if (isPause)
                {
                    HVRPluginCore.SendMsg(HVRDefCore.PluginMsg.Pause);
                }
                else
                {
                    if (!checkVRMode())
                    {
                        HVRLogCore.LOGE(TAG, "HVR Error, OnApplicationPause, checkVRMode(), current mode is not VRMode\n");
                        Application.Quit();
                        return;
                    }

                    if (m_bStarted)//Application.Quit() when play -> home -> play
                    {
                        // Resume is sent by ResumeFunc five frames later, and only once Start has
                        // run.
                        StartCoroutine(ResumeFunc());
                    }
                }
            }
        }

        private void OnDestroy()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                HVRLogCore.LOGI(TAG, "HVRRenderMgrCore OnDestroy()");
                // Clears the active render target so it no longer points at one of this manager's
                // textures.
                RenderTexture.active = null;
            }
        }

        private void OnApplicationQuit()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                HVRLogCore.LOGI(TAG, "HVRRenderMgrCore OnApplicationQuit()");
                // Tells the plugin to stop its render thread before the app exits.
                HVRPluginCore.SendMsg(HVRDefCore.PluginMsg.ShutdownRenderThread);
            }
        }

        /// <summary>
        /// Unity主线程update方法，每个渲染帧调用一次
        /// </summary>
        private void Update()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // Handles pending native messages first, so flags they change take effect in this
                // same Update.
                HVRNativeCommunication.HandleMessage();

                // Only multi-pass mode rotates through the ring; single-pass and foveated modes
                // keep fixed textures until a resize.
                if(!mIsSinglePass && !mIsFoveatedMode)
                    UpdateRenderTextures();
                // 图片方案UI更新
                if ((isHVRUILayerCreated || (isHVRVolumeUILayerCreated && isFistGenVR)) || HVRVolumeControlCore.isShowVolume)
                {
                    // The UI ring rotates when the UI layer exists, when the volume layer exists
                    // on a first-generation helmet, or while the volume panel is shown.
                    UpdateRenderTexturesUI();
                }

                // 变更渲染分辨率
                if ((m_Width != m_UpdateWidth || m_Height != m_UpdateHeight) 
                    && m_UpdateWidth >= 128 && m_UpdateHeight >= 128)
                {
                    // Each resize coroutine sets m_Width/m_Height before its first yield.
                    // StartCoroutine runs code up to that yield at once, so the check above fails
                    // on the next frame and the resize starts only once per request.
                    if (mIsFoveatedMode)
                    {
                        StartCoroutine(UpdateFoveatedResolution(m_UpdateWidth, m_UpdateHeight));
                    }
                    else if (mIsSinglePass)
                    {
                        StartCoroutine(UpdateSingleResolution());
                    }
                    else
                    {
                        StartCoroutine(UpdateResolution());
                    }
                }

                mFrameCount++;

                // 显示FPS信息
                if (mIsShowFps)
                {
                    // Frame rates are read and the text rebuilt every 60th frame. The text
                    // position below is still updated every frame.
                    if (mFrameCount % 60 == 0)
                    {
                        mRender.GetRenderStatics(ref renderStatics);

                        string subFPS = ((int)renderStatics.SubmitFrameRate).ToString();
                        string secondRenderFPS = ((int)renderStatics.RenderFrameRate).ToString();

                        m_text.GetComponent<TextMesh>().text = m_version + "\n Submit:" + subFPS + "\n SecRender:" + secondRenderFPS;
                    }
                    // Glasses is not stable，TextMesh moving up and down violently.
                    m_text.transform.position = HVRLayoutCore.m_CamCtrObj.position + /**结果右方20米**/20f * HVRLayoutCore.m_CamCtrObj.right + /**结果上方40米**/40f * HVRLayoutCore.m_CamCtrObj.up + /**结果前方100米**/100f * HVRLayoutCore.m_CamCtrObj.forward;
                    m_text.transform.rotation = HVRLayoutCore.m_CamCtrObj.rotation;
                }

                // 显示FPS GUI信息
                if (mIsShowFpsGui)
                {
                    ChangePerformanceState();
                }
            }
            else
            {
                // Outside Android the only per-frame work is polling F8 to toggle the help
                // overlay.
                ChangeTipShowState();
            }
        }

        private void OnGUI()
        {
            // Runs on every GUI event outside Android and builds a green bold style each time; the
            // help text is drawn only while the F8 toggle is on.
            if (Application.platform != RuntimePlatform.Android)
            {
                GUIStyle myGuiStle = new GUIStyle();
                myGuiStle.normal.background = null;
                myGuiStle.normal.textColor = new Color(0, 1, 0, 1);
                myGuiStle.fontStyle = FontStyle.Bold;

                GUI.Label(new Rect(10, 5, 600, 300), "Press 'F8' to show help text !", myGuiStle);
                if (mIsTipShow)
                {
                    CreatHelpGUIText();
                }
            }
        }

        //UI HelpText in the Editor Game window
        private void CreatHelpGUIText()
        {
            int width = 600;
            int height = 300;
            int x = 10;
            // The help starts at y 25, just under the hint line at y 5. Each row moves down 15
            // pixels and each section heading adds 20.
            int y = 5 + 20;

            GUIStyle myGuiStle = new GUIStyle();
            myGuiStle.normal.background = null;
            myGuiStle.normal.textColor = new Color(0, 1, 0, 1);
            myGuiStle.fontStyle = FontStyle.Bold;

            GUI.color = Color.green; 
            GUI.Label(new Rect(x, y, width, height), "Head Movement:", myGuiStle);
            y += 15;
            GUI.Label(new Rect(x, y, width, height), "View Yaw:    Hold  'Alt'  + Move Mouse on X-axis");
            y += 15;
            GUI.Label(new Rect(x, y, width, height), "View Pitch:   Hold  'Alt'  + Move Mouse on Y-axis");
            y += 15;
            GUI.Label(new Rect(x, y, width, height), "View Roll:     Hold  'Ctrl' + Move Mouse on X-axis");
            y += 15;
            GUI.Label(new Rect(x, y, width, height), "Home Button to Recenter: Hold 'Alt' + Click 'Z'");

            y += 20;
            GUI.Label(new Rect(x, y, width, height), "Controller Input:", myGuiStle);
            y += 15;
            GUI.Label(new Rect(x, y, width, height), "Confirm pressed:     Hold 'Shift' + Click Mouse Left");
            y += 15;
            GUI.Label(new Rect(x, y, width, height), "Confirm:                  Click Mouse Left");
            y += 15;
            GUI.Label(new Rect(x, y, width, height), "Trigger pressed:      Hold 'Shift' + Click Mouse Middle");
            y += 15;
            GUI.Label(new Rect(x, y, width, height), "Trigger:                   Click Mouse Middle");
            y += 15;
            GUI.Label(new Rect(x, y, width, height), "Back pressed:        Hold 'Shift' + Click Mouse Right");
            y += 15;
            GUI.Label(new Rect(x, y, width, height), "Back:                      Click Mouse Right");
            y += 15;
            GUI.Label(new Rect(x, y, width, height), "Touchpad Swipe Up:        Hold 'Shift' + Click 'UpArrow'");
            y += 15;
            GUI.Label(new Rect(x, y, width, height), "Touchpad Swipe Down:    Hold 'Shift' + Click 'DownArrow'");
            y += 15;
            GUI.Label(new Rect(x, y, width, height), "Touchpad Swipe Left:       Hold 'Shift' + Click 'LeftArrow'");
            y += 15;
            GUI.Label(new Rect(x, y, width, height), "Touchpad Swipe Right:     Hold 'Shift' + Click 'RightArrow'");
            y += 15;
            GUI.Label(new Rect(x, y, width, height), "Touch Touchpad:             Hold 'Shift'");
        }

        private void ChangeTipShowState()
        {
            if (Input.GetKeyDown(KeyCode.F8))
            {
                mIsTipShow = !mIsTipShow;
            }
        }

        /// <summary>
        /// On the first call this only fetches a controller and skips the toggle check. After that,
        /// holding Back and Trigger together flips the performance panel.
        /// </summary>
        private void ChangePerformanceState()
        {
            if (mController == null)
            {
                int[] validIndices = HvrApi.GetControllerHandle().GetValidIndices();
                // Uses the last valid controller index: the second one when both controllers are
                // connected, the only one when a single controller is.
                mController = HvrApi.GetControllerHandle().GetControllerByIndex(validIndices[validIndices.Length - 1]);
            }
            else if (mController.IsAvailable() && mController.IsButtonDown(ButtonType.ButtonBack) && mController.IsButtonDown(ButtonType.ButtonTrigger))
            {
                // The toggle is tested every frame while both buttons are held, so a long press
                // can flip it more than once.
                mIsShowPerformance = !mIsShowPerformance;
                if (null != mPerformance)
                {
                    mPerformance.SetActive(mIsShowPerformance);
                }
            }

            // The prefab is loaded lazily the first time the panel should show. If it cannot be
            // loaded, mPerformance stays null and the load and error log repeat on every later
            // frame.
            if (null == mPerformance && mIsShowPerformance)
            {
                HVRLogCore.LOGI(TAG, "Show HVRPerformance");
                mPerformance = Instantiate(Resources.Load("Prefabs/HVRPerformance")) as GameObject;
                if (null != mPerformance)
                {
                    mPerformance.AddComponent<HVRPerformanceCore>();
                    mPerformance.transform.SetParent(transform);
                }
                else
                {
                    HVRLogCore.LOGE(TAG, "mPerformance is null");
                }
            }
        }

        private bool checkVRMode()
        {
            // Container 0 means glasses, 1 means phone, and any other value fails the check.
            int containType = HVRPluginCore.HVR_SensorGetContainer();
            if (containType == 0)// glasses
            {
                HVRLogCore.LOGI(TAG, "Glass Sensor, CheckVRMode");

                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaClass vrFramework = new AndroidJavaClass("com.huawei.vrframework.VrFramework");

                bool isVRMode = false;
                // When the Java framework reports the device is not in VR mode, an alert is shown
                // in Simplified Chinese, Traditional Chinese or English, chosen by
                // HVRLayoutCore.currentLanguage, and false is returned.
                isVRMode = vrFramework.CallStatic<bool>("isVRMode", jo);
                if (!isVRMode)
                {
                    int currentlang = HVRLayoutCore.GetLanguage();
                    AndroidJavaClass javaClass = new AndroidJavaClass("com.huawei.vrlab.HVRPlugin");
                    if (javaClass != null)
                    {
                        if (HVRLayoutCore.currentLanguage == HVRDefCore.Language.ZH_CN)
                            javaClass.CallStatic("AlertBox", jo, HVRDefCore.m_text_connectVRGlass_zh);
                        else if (HVRLayoutCore.currentLanguage == HVRDefCore.Language.ZH_HK)
                            javaClass.CallStatic("AlertBox", jo, HVRDefCore.m_text_connectVRGlass_tc);
                        else
                            javaClass.CallStatic("AlertBox", jo, HVRDefCore.m_text_connectVRGlass_en);
                    }

                    return false;
                }
                else
                    return true;
            }
            else if (containType == 1)// mobile phone
            {
                HVRLogCore.LOGI(TAG, "CheckVRMode PASS");
                return true;
            }
            else
            {
                HVRLogCore.LOGE(TAG, "CheckVRMode FAIL, SDK Quit");

                return false;
            }
       }

        /// <summary>
        /// The attribute lets the native plugin call this method through a function pointer under
        /// AOT compilation, which is why the method is static and matches AppQuitCallBack.
        /// </summary>
        [MonoPInvokeCallback(typeof(AppQuitCallBack))]
        private static void GlassDisConnected()
        {
            HVRLogCore.LOGI(TAG, "GlassDisConnected, Application.Quit()");
            Application.Quit();
        }

        /// <summary>
        /// New events kicked from left camera
        /// </summary>
        /// <param name="bLeftCam"></param>
        internal static void PostRenderFunc(bool bLeftCam)
        {
            // Left eye uses the even slot of the current pair and right eye the odd slot. These
            // must match the slots GetCamTexture hands out, and they do because both read
            // m_CurrentRTIndex, which Update advances before rendering.
            int irendertexID = -1;

            if (bLeftCam)
            {
                irendertexID = m_rendertexinfo[m_CurrentRTIndex].irendertexID;
                HVRPluginCore.SendMsg(HVRDefCore.PluginMsg.LeftEyeEndFrame, irendertexID);

                // In monocular display the left-eye texture id is also submitted as the right-eye
                // frame.
                if (mIsMonocularDisplay)
                {
                    HVRPluginCore.SendMsg(HVRDefCore.PluginMsg.RightEyeEndFrame, irendertexID);
                }
            }
            else
            {
                // 2D visual display in left screen
                if (!is2DVisualEnabled)
                {
                    irendertexID = m_rendertexinfo[m_CurrentRTIndex + 1].irendertexID;
                }
                else
                {
                    irendertexID = m_rendertexinfo[m_CurrentRTIndex].irendertexID;
                }

                HVRPluginCore.SendMsg(HVRDefCore.PluginMsg.RightEyeEndFrame, irendertexID);
            }
        }

        internal static void PostSingleRenderFunc()
        {
            // Single-pass mode submits its one shared texture for both eyes in a single message.
            HVRPluginCore.SendMsg(HVRDefCore.PluginMsg.EndFrameSinglePass, m_singleRenderTexInfo.irendertexID);
        }

        /// <summary>
        /// New events kicked from left camera
        /// </summary>
        /// <param name="bLeftCam"></param>
        internal static void PostFoveatedRenderFunc(bool bLeftCam)
        {
            // Foveated end-of-frame messages carry 0 rather than a texture id.
            if (bLeftCam)
            {
                HVRPluginCore.SendMsg(HVRDefCore.PluginMsg.LeftEyeFoveatedEndFrame, 0);
            }
            else
            {
                HVRPluginCore.SendMsg(HVRDefCore.PluginMsg.RightEyeFoveatedEndFrame, 0);
            }
        }

        internal static void PostRenderFuncUI(bool bLeftCam)
        {
            int irendertexID = -1;

            if (bLeftCam)
            {
                // Same even/odd pairing as PostRenderFunc, applied to the UI ring and its own
                // current index.
                irendertexID = m_rendertexinfoUI[m_CurrentRTIndexUI].irendertexID;
                HVRPluginCore.SendMsg(HVRDefCore.PluginMsg.LeftEyeUILayer, irendertexID);
            }
            else
            {
                irendertexID = m_rendertexinfoUI[m_CurrentRTIndexUI + 1].irendertexID;
                HVRPluginCore.SendMsg(HVRDefCore.PluginMsg.RightEyeUILayer, irendertexID);
            }
        }

        internal static RenderTexture GetCamTexture(bool bLeftCam)
        {
            if (bLeftCam)
            {
                // Returns the texture from the current pair. Update changes the pair each frame,
                // so a cached reference points at an older slot on the next frame.
                return m_rendertexinfo[m_CurrentRTIndex].rendertex;
            }
            else
            {
                return m_rendertexinfo[m_CurrentRTIndex + 1].rendertex;
            }
        }

        internal static RenderTexture GetSingleCamTexture()
        {
            // Single-pass mode returns the same texture every frame until a resize replaces it.
            return m_singleRenderTexInfo.rendertex;
        }
        internal static RenderTexture GetFoveatedCamTexture(bool bLeftCam)
        {
            if (bLeftCam)
            {
                return m_foveatedRenderTexInfo[0].rendertex;
            }
            else
            {
                return m_foveatedRenderTexInfo[1].rendertex;
            }
        }
        internal static RenderTexture GetCamTextureUI(bool bLeftCam)
        {
            if (bLeftCam)
            {
                // Without a UI layer these slots hold no texture, because InitRenderTexturesUI was
                // never called.
                return m_rendertexinfoUI[m_CurrentRTIndexUI].rendertex;
            }
            else
            {
                return m_rendertexinfoUI[m_CurrentRTIndexUI + 1].rendertex;
            }
        }

        private void ConfigApp()
        {
            //60beta can not query this property now
            bool isSecondaryScreenMode = true;

            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaObject objSystem = new AndroidJavaObject("android/os/SystemProperties");
                if (objSystem != null)
                {
                    isSecondaryScreenMode = objSystem.CallStatic<string>("get", "ro.vr.mode").Equals("true");
                }
            }
            HVRLogCore.LOGI(TAG, "isSecondaryScreenMode:" + isSecondaryScreenMode);
            HVRLogCore.LOGI(TAG, "Orientation ScreenSize: " + Screen.width + "x" + Screen.height + " Display.displays.Length:" + Display.displays.Length);
            // With more than one display in secondary-screen mode, the orientation flips against
            // the current aspect: a wider-than-tall screen goes portrait, and otherwise landscape
            // left. Otherwise it is always landscape left.
            if ((Display.displays.Length > 1) & isSecondaryScreenMode)
            {
                if (Screen.width > Screen.height)
                {
                    HVRLogCore.LOGI(TAG, "Orientation Portrait");
                    Screen.orientation = ScreenOrientation.Portrait;
                }
                else
                {
                    HVRLogCore.LOGI(TAG, "Orientation LandscapeLeft");
                    Screen.orientation = ScreenOrientation.LandscapeLeft;
                }
            }
            else
            {
                HVRLogCore.LOGI(TAG, "Only one screen, Orientation LandscapeLeft");
                Screen.orientation = ScreenOrientation.LandscapeLeft;
            }
            // The gyro is turned off, vSync is set to 0 so the 30 fps target governs frame pacing,
            // background running is stopped and the screen is kept from sleeping.
            Input.gyro.enabled = false;

            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = m_TargetFramerate;
            Application.runInBackground = false;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        private void InitNative()
        {
            //ApplicationContext
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Passes the raw JNI handle of the current activity to the plugin.
            HVRPluginCore.HVR_SetInitVariables(jo.GetRawObject());

            HVRLogCore.LOGI(TAG, "InitNative()");
        }

        private IEnumerator TimeWarpFunc()
        {
            while (true)
            {
                // Waits for the end of every rendered frame, then sends TimeWarp with the current
                // index.
                yield return m_waitForFrameEndFunc;
                HVRPluginCore.SendMsg(HVRDefCore.PluginMsg.TimeWarp, m_TimeWarpIndex);
            }
        }

        private IEnumerator ResumeFunc()
        {
            // Five single-frame yields delay Resume by five frames after the app is unpaused.
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            HVRPluginCore.SendMsg(HVRDefCore.PluginMsg.Resume);
        }

        // call only once after SDK Init
        private void InitRenderTextures()
        {
            /*m_ResolutionX && m_ResolutionY default is 1080，recommend to use "this value" as the renderTexture size. reference HVR_SetEyeParms(m_ResolutionX, m_ResolutionY);
                 * if you want to change this value, remember assignment mWidth and mHeight. that's the real render resolution*/
            int mWidth = m_ResolutionX;
            // Local copies are used so the default-scale branch can change the allocation size
            // without changing m_Width/m_Height, which stay at 1080 and therefore do not trigger a
            // resize.
            int mHeight = m_ResolutionY;

            // A custom size is taken only when it is at least 128x128 and differs from the
            // 1080x1080 default. Storing it in m_Width/m_Height keeps Update from resizing again
            // at once.
            if (m_UpdateWidth >= 128 && m_UpdateHeight >= 128 && !(m_UpdateWidth == m_ResolutionX && m_UpdateHeight == m_ResolutionY))
            {
                //customize
                m_Width = m_UpdateWidth;
                m_Height = m_UpdateHeight;
                mWidth = m_UpdateWidth;
                mHeight = m_UpdateHeight;

                // Clamps to 4..2048, then clears the lowest bit to make the size even. For
                // example, 1001x3000 becomes 1000x2048.
                mWidth = Math.Max(4, Math.Min(2048, mWidth));
                mHeight = Math.Max(4, Math.Min(2048, mHeight));
                mWidth = (mWidth >> 1) << 1;
                mHeight = (mHeight >> 1) << 1;

                HVRLogCore.LOGI(TAG, "Init changed RenderTextures, mWidth = " + mWidth + ", mHeight = " + mHeight);
            }
            else
            {
                //default
                if (renderResolutionScale != 1f)
                {
                    mWidth = Math.Max(4, Math.Min(2048, (int)(renderResolutionScale * m_ResolutionX)));
                    mHeight = Math.Max(4, Math.Min(2048, (int)(renderResolutionScale * m_ResolutionY)));
                    mWidth = (mWidth >> 1) << 1;
                    mHeight = (mHeight >> 1) << 1;

                    HVRLogCore.LOGI(TAG, "Init Scale !=1 RenderTextures, mWidth = " + mWidth + ", mHeight = " + mHeight);
                }
            }

            HVRLogCore.LOGI(TAG, "InitRenderTextures, m_bitDepth = " + m_bitDepth);
            HVRLogCore.LOGI(TAG, "InitRenderTextures, mWidth = " + mWidth + ", mHeight = " + mHeight);

            //send resolution only once at first frame
            HVRPluginCore.HVR_SetEyeParms(mWidth, mHeight);

            if (mIsFoveatedMode)
            {
                // Foveated mode creates one texture per eye at the computed size, then sends the
                // depth bits and the width to the plugin, in that order.
                for (var i = 0; i < 2; i++)
                {
                    // Native rendering reserved singlepass unity renderTexture，the x, y reversed for rendering native texture
                    m_foveatedRenderTexInfo[i].rendertex = new RenderTexture(mWidth, mHeight, m_bitDepth, RenderTextureFormat.ARGB32);
                    // Two MSAA samples per texture, set before Create allocates the texture on the
                    // GPU.
                    m_foveatedRenderTexInfo[i].rendertex.antiAliasing = 2;// MSAA
                    m_foveatedRenderTexInfo[i].rendertex.Create();
                    // The native texture pointer is cast to int and used as the id sent to the
                    // plugin.
                    m_foveatedRenderTexInfo[i].irendertexID = (int)m_foveatedRenderTexInfo[i].rendertex.GetNativeTexturePtr();
                }
                HVRLogCore.LOGI(TAG, "SendMsg UpdateTextureSinglePass mWidth" + mWidth);
                HVRPluginCore.SendMsg(HVRDefCore.PluginMsg.SendDepthFoveated, m_bitDepth);
                HVRPluginCore.SendMsg(HVRDefCore.PluginMsg.UpdateTextureFoveated, mWidth);
            }
            else if (mIsSinglePass)
            {
                // Native rendering reserved singlepass unity renderTexture，the x, y reversed for rendering native texture
                m_singleRenderTexInfo.rendertex = new RenderTexture(mWidth, mHeight, m_bitDepth, RenderTextureFormat.ARGB32);
                m_singleRenderTexInfo.rendertex.antiAliasing = 2;// MSAA
                m_singleRenderTexInfo.rendertex.Create();
                m_singleRenderTexInfo.irendertexID = (int)m_singleRenderTexInfo.rendertex.GetNativeTexturePtr();
                HVRLogCore.LOGI(TAG, "SendMsg UpdateTextureSinglePass mWidth" + mWidth);
                HVRPluginCore.SendMsg(HVRDefCore.PluginMsg.SendDepthSinglePass, m_bitDepth);
                HVRPluginCore.SendMsg(HVRDefCore.PluginMsg.UpdateTextureSinglePass, mWidth);
            }
            // do not reserve multiview rendering, cause 'GL_OUT_OF_MEMORY' error on Mate10 before UE rendering
            else
            {
                // Multi-pass mode allocates all twelve ring slots up front and sends no texture
                // message here.
                for (var i = 0; i < 2 * m_BufferSize; i++)
                {
                    m_rendertexinfo[i].rendertex = new RenderTexture(mWidth, mHeight, m_bitDepth, RenderTextureFormat.ARGB32);
                    m_rendertexinfo[i].rendertex.antiAliasing = 2;// MSAA
                    m_rendertexinfo[i].rendertex.Create();
                    m_rendertexinfo[i].irendertexID = (int)m_rendertexinfo[i].rendertex.GetNativeTexturePtr();
                }
            }
        }

        // call only once after SDK Init
        private void InitRenderTexturesUI()
        {
            // 控制UI层呈现大小
            m_ResolutionUIX = Math.Min(Screen.width, Screen.height) / 2;

            // The UI textures are square with half the shorter screen side. For example, a
            // 2340x1080 screen gives 540x540.
            HVRLogCore.LOGI(TAG, "InitRenderTexturesUI, m_bitDepth=" + m_bitDepth + ", m_ResolutionUIX: " + m_ResolutionUIX);

            for (var i = 0; i < 2 * m_BufferSizeUI; i++)
            {
                m_rendertexinfoUI[i].rendertex = new RenderTexture(m_ResolutionUIX, m_ResolutionUIX, m_bitDepth, RenderTextureFormat.ARGB32);
                m_rendertexinfoUI[i].rendertex.antiAliasing = 2;// MSAA
                m_rendertexinfoUI[i].rendertex.Create();
                m_rendertexinfoUI[i].irendertexID = (int)m_rendertexinfoUI[i].rendertex.GetNativeTexturePtr();
            }
        }

        //Single variable buffering in UE4.
        private void UpdateRenderTextures()
        {
            // Any slot whose GPU texture was lost (IsCreated false) is created again and its id
            // refreshed before the ring advances.
            for (var i = 0; i < 2 * m_BufferSize; i++)
            {
                //Safe for stereo OnDisable/OnEnable
                if (!m_rendertexinfo[i].rendertex.IsCreated())
                {
                    m_rendertexinfo[i].rendertex.Create();
                    m_rendertexinfo[i].irendertexID = (int)m_rendertexinfo[i].rendertex.GetNativeTexturePtr();
                }
            }
            m_CurrentRTIndex = m_NextRTIndex;
            // Steps through even indices 0, 2, 4, 6, 8, 10 and back to 0, so each pair is reused
            // every six frames.
            m_NextRTIndex = (m_NextRTIndex + 2) % (2 * m_BufferSize);// +2 大于上限则返回0
        }

        //UI Layer in UE4.
        private void UpdateRenderTexturesUI()
        {
            for (var i = 0; i < 2 * m_BufferSizeUI; i++)
            {
                //Safe for stereo OnDisable/OnEnable
                if (!m_rendertexinfoUI[i].rendertex.IsCreated())
                {
                    m_rendertexinfoUI[i].rendertex.Create();
                    m_rendertexinfoUI[i].irendertexID = (int)m_rendertexinfoUI[i].rendertex.GetNativeTexturePtr();
                }
            }
            m_CurrentRTIndexUI = m_NextRTIndexUI;
            // Same rotation as the eye ring, using the UI ring's own indices.
            m_NextRTIndexUI = (m_NextRTIndexUI + 2) % (2 * m_BufferSizeUI);// +2 大于上限则返回0
        }


        //Update step1
        private IEnumerator UpdateResolution()
        {
            // nearly same with the m_UpdateWidth except locked between 4 and 4096
            m_Width = m_UpdateWidth;
            m_Height = m_UpdateHeight;
            int Width = m_UpdateWidth;
            int Height = m_UpdateHeight;
            // Waits one frame, so the rest of the resize runs on the next frame.
            yield return null;

            // Clamps to 4..4096 and rounds down to even. For example, 5001 becomes 4096, and 1001
            // becomes 1000.
            Width = Math.Max(4, Math.Min(m_MaxDataSize, Width));
            Height = Math.Max(4, Math.Min(m_MaxDataSize, Height));
            Width = (Width >> 1) << 1;
            Height = (Height >> 1) << 1;

            HVRLogCore.LOGI(TAG,
                "RenderTextures resolution changed: m_Width = " + Width + ", m_Height = " + Height);

            // A size that ends up under 128 in either dimension changes nothing except
            // m_Width/m_Height, which were already set above.
            if (Width >= 128 && Height >= 128)
            {
                //send once
                HVRPluginCore.HVR_SetEyeParms(Width, Height);
                // For each slot, the old texture is kept in m_oldRendertexinfo, and a new texture
                // of the new size is created and becomes current, with a fresh id.
                for (var i = 0; i < 2 * m_BufferSize; i++)
                {
                    m_oldRendertexinfo[i].rendertex = m_rendertexinfo[i].rendertex;
                    m_newRendertexinfo[i].rendertex = new RenderTexture(Width, Height, m_bitDepth, RenderTextureFormat.ARGB32);
                    m_rendertexinfo[i].rendertex = m_newRendertexinfo[i].rendertex;
                    m_rendertexinfo[i].rendertex.antiAliasing = 2;// MSAA
                    m_rendertexinfo[i].rendertex.Create();
                    m_rendertexinfo[i].irendertexID = (int)m_rendertexinfo[i].rendertex.GetNativeTexturePtr();
                }
                // The replaced textures stay allocated for four more frames before ReleaseTex
                // frees them.
                StartCoroutine(ReleaseTex());
            }
        }
        //Update step1
        private IEnumerator UpdateSingleResolution()
        {
            // nearly same with the m_UpdateWidth except locked between 4 and 4096
            m_Width = m_UpdateWidth;
            m_Height = m_UpdateHeight;
            int Width = m_UpdateWidth;
            int Height = m_UpdateHeight;
            // Unlike the multi-pass resize, this waits for the end of the current frame rather
            // than a full frame.
            yield return new WaitForEndOfFrame();

            Width = Math.Max(4, Math.Min(m_MaxDataSize, Width));
            Height = Math.Max(4, Math.Min(m_MaxDataSize, Height));
            Width = (Width >> 1) << 1;
            Height = (Height >> 1) << 1;

            HVRLogCore.LOGI(TAG,
                "RenderTextures single resolution changed: m_Width = " + Width + ", m_Height = " + Height);

            if (Width >= 128 && Height >= 128)
            {
                //send once
                HVRPluginCore.HVR_SetEyeParms(Width, Height);

                // Keeps the previous texture in the "old" entry and creates a new one as the
                // current texture, with a fresh id.
                m_oldSingleRenderTexInfo.rendertex = m_singleRenderTexInfo.rendertex;
                m_newSingleRenderTexInfo.rendertex = new RenderTexture(Width, Height, m_bitDepth, RenderTextureFormat.ARGB32);
                m_singleRenderTexInfo.rendertex = m_newSingleRenderTexInfo.rendertex;
                m_singleRenderTexInfo.rendertex.antiAliasing = 2;// MSAA
                m_singleRenderTexInfo.rendertex.Create();
                m_singleRenderTexInfo.irendertexID = (int)m_singleRenderTexInfo.rendertex.GetNativeTexturePtr();

                HVRLogCore.LOGI(TAG, "SendMsg UpdateTextureSinglePass");

                // Sends only the width, so the plugin receives one dimension for a square texture.
                HVRPluginCore.SendMsg(HVRDefCore.PluginMsg.UpdateTextureSinglePass, Width);
                StartCoroutine(ReleaseSingleTex());
            }
        }
        /// <summary>
        /// Takes the size as arguments instead of reading the static fields. Like the other resize
        /// coroutines, it clamps the size, rounds it to even and requires at least 128 in each
        /// dimension.
        /// </summary>
        private IEnumerator UpdateFoveatedResolution(int width, int height)
        {
            // nearly same with the m_UpdateWidth except locked between 4 and 4096
            m_Width = width;
            m_Height = height;
            int Width = width;
            int Height = height;
            yield return new WaitForEndOfFrame();

            Width = Math.Max(4, Math.Min(m_MaxDataSize, Width));
            Height = Math.Max(4, Math.Min(m_MaxDataSize, Height));
            Width = (Width >> 1) << 1;
            Height = (Height >> 1) << 1;

            HVRLogCore.LOGI(TAG,
                "RenderTextures foveated resolution changed: m_Width = " + Width + ", m_Height = " + Height);

            if (Width >= 128 && Height >= 128)
            {
                //send once
                HVRPluginCore.HVR_SetEyeParms(Width, Height);

                // Replaces both eye textures. The old ones are kept in m_oldFoveatedRenderTexInfo
                // until ReleaseFoveatedTex runs four frames later.
                for (int i = 0; i < 2; i++)
                {
                    m_oldFoveatedRenderTexInfo[i].rendertex = m_foveatedRenderTexInfo[i].rendertex;
                    m_newFoveatedRenderTexInfo[i].rendertex = new RenderTexture(Width, Height, m_bitDepth, RenderTextureFormat.ARGB32);
                    m_foveatedRenderTexInfo[i].rendertex = m_newFoveatedRenderTexInfo[i].rendertex;
                    m_foveatedRenderTexInfo[i].rendertex.antiAliasing = 2;// MSAA
                    m_foveatedRenderTexInfo[i].rendertex.Create();
                    m_foveatedRenderTexInfo[i].irendertexID = (int)m_foveatedRenderTexInfo[i].rendertex.GetNativeTexturePtr();
                }

                HVRLogCore.LOGI(TAG, "SendMsg UpdateTextureFoveated");

                HVRPluginCore.SendMsg(HVRDefCore.PluginMsg.UpdateTextureFoveated, Width);
                StartCoroutine(ReleaseFoveatedTex());
            }
        }
        //Update step 3 release the old rendertex
        private IEnumerator ReleaseSingleTex()
        {
            // Four one-frame yields hold the old texture before it is released.
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            if (m_oldSingleRenderTexInfo.rendertex != null)
            {
                //Release() can be called multi times without destroy, but access it leads to black screen
                //Method Release() and Destroy() can work at any time even rendering thread is not run 
                m_oldSingleRenderTexInfo.rendertex.Release();
                // Nulling the entry means a second release on the same entry is skipped by the
                // null check.
                m_oldSingleRenderTexInfo.rendertex = null;
            }

            // The plugin is told to delete its texture only after Unity has released its own.
            HVRPluginCore.SendMsg(HVRDefCore.PluginMsg.DeleteTextureSinglePass);
        }

        private IEnumerator ReleaseFoveatedTex()
        {
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            // Releases both old eye textures after four frames, then sends the foveated delete
            // message.
            for (int i = 0; i < 2; i++)
            {
                if (m_oldFoveatedRenderTexInfo[i].rendertex != null)
                {
                    //Release() can be called multi times without destroy, but access it leads to black screen
                    //Method Release() and Destroy() can work at any time even rendering thread is not run 
                    m_oldFoveatedRenderTexInfo[i].rendertex.Release();
                    m_oldFoveatedRenderTexInfo[i].rendertex = null;
                }
            }

            HVRPluginCore.SendMsg(HVRDefCore.PluginMsg.DeleteTextureFoveated);
        }

        //Update step 3 release the old rendertex
        private IEnumerator ReleaseTex()
        {
            // Same four-frame hold as the single-pass and foveated release, but no plugin message
            // follows for the multi-pass ring.
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            // Walks all twelve old slots and skips any that are null, such as slots already
            // released.
            for (var i = 0; i < 2 * m_BufferSize; i++)
            {
                if (m_oldRendertexinfo[i].rendertex != null)
                {
                    //Release() can be called multi times without destroy, but access it leads to black screen
                    //Method Release() and Destroy() can work at any time even rendering thread is not run 
                    m_oldRendertexinfo[i].rendertex.Release();
                    m_oldRendertexinfo[i].rendertex = null;
                }
            }
        }
    }
}
