/*
 * Configures the eye cameras of a stereo rig and feeds per-frame stereo matrices to shaders. One
 * instance sits on each camera GameObject and picks its role by comparing gameObject.name with the
 * HVRDefCore names: plain left/right, left/right foveated, or a single camera for both eyes. Awake
 * stores each Camera and Skybox in static fields shared by all instances. Update pushes clip
 * planes, pending skybox changes, Android render targets and the projection to the
 * HVRMatrixCompute singleton. OnPreRender uploads stereo matrix arrays, and OnPostRender hands the
 * finished eye to HVRRenderMgrCore and clears the multiview keywords.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;

// Very Important Notice
// The App using script MUST attach to the same GameObjects(LeftCam and RightCam) of HVR plugin
// And Declare a static method PostRenderFunc to do post render 
namespace HVRCORE
{
    public class HVRCamCore : MonoBehaviour
    {
        static readonly string TAG = "Unity_HVRCamCore";

        /// <summary>
        /// Skybox state written by UseSkyBox and read in every camera's updateCamPara; being
        /// static, one call reaches all cameras at once.
        /// </summary>
        private static bool m_bUseSkybox = false;
        private static Material m_SkyBoxMat = null;
        /// <summary>
        /// Per-camera dirty flags: UseSkyBox raises all five, and each camera's branch in
        /// updateCamPara clears only its own, so every camera consumes a change once.
        /// </summary>
        private static bool m_LeftSkyBoxChanged = false;
        private static bool m_RightSkyBoxChanged = false;
        /// <summary>
        /// Returns false and turns the skybox off when asked to enable it without a material. In
        /// that case the change flags are not raised, so cameras keep their current clear flags
        /// until a later call raises them. Disabling keeps the stored material, yet a later
        /// UseSkyBox(true) with no material still fails rather than reusing it.
        /// </summary>
        public static bool UseSkyBox(bool bUse, Material mat = null)
        {
            if (bUse && mat != null)
            {
                m_SkyBoxMat = mat;
            }
            else if (bUse && mat == null)
            {
                m_bUseSkybox = false;
                return false;
            }

            // Reaching here means a new material was stored or the skybox is being turned off. All
            // five flags are raised, including those of cameras the current mode never updates;
            // those flags simply stay set.
            m_bUseSkybox = bUse;
            m_LeftSkyBoxChanged = true;
            m_RightSkyBoxChanged = true;
            m_SingleSkyBoxChanged = true;
            m_leftFoveatedSkyBoxChanged = true;
            m_rightFoveatedSkyBoxChanged = true;
            return true;
        }

        private Vector4[] unity_StereoScaleOffset = new Vector4[2];
        private Matrix4x4[] unity_StereoMatrixP = new Matrix4x4[2];
        /// <summary>
        /// Per-instance scratch arrays for the two entries (index 0 and 1) of the stereo shader
        /// globals, refilled and re-uploaded in OnPreRender every frame.
        /// </summary>
        private Matrix4x4[] unity_StereoWorldToCamera = new Matrix4x4[2];
        private Matrix4x4[] unity_StereoCameraToWorld = new Matrix4x4[2];

        private Matrix4x4[] unity_StereoMatrixV = new Matrix4x4[2];
        private Matrix4x4[] unity_StereoMatrixInvV = new Matrix4x4[2];
        private Matrix4x4[] unity_StereoMatrixVP = new Matrix4x4[2];

        /// <summary>
        /// Static handles filled in Awake by whichever instance owns the matching GameObject; each
        /// instance only touches the handle for its own role, chosen by name.
        /// </summary>
        private static Camera leftCamera = null;
        private static Camera rightCamera = null;
        private static Skybox leftSkyBoxComp = null;
        private static Skybox rightSkyBoxComp = null;

        private static bool m_SingleSkyBoxChanged = false;
        private static Camera singleCamera = null;
        private static Skybox singleSkyBoxComp = null;

        private static bool m_leftFoveatedSkyBoxChanged = false;
        private static bool m_rightFoveatedSkyBoxChanged = false;
        private static Camera leftFoveatedCamera = null;
        private static Camera rightFoveatedCamera = null;
        private static Skybox leftFoveatedSkyBoxComp = null;
        private static Skybox rightFoveatedSkyBoxComp = null;
        /// <summary>
        /// Vertical field of view of the inset view, in radians. Awake recomputes it from fov and
        /// mFoveatedAreaRatio in foveated mode, and OnPreRender converts it to degrees before
        /// assigning it.
        /// </summary>
        private static float m_InsetFov = 0.4f;

        // 设置相机参数值的变量
        internal static float m_nearClipPlane = 0.01f;
        internal static float m_farClipPlane = 1000.0f;
        /// <summary>
        /// Vertical field of view in degrees given to every camera; with aspect 1 the horizontal
        /// angle is the same.
        /// </summary>
        internal static float fov = 95;

        /// <summary>
        /// Ratio between the tangent of the inset's half-angle and the tangent of fov's half-angle.
        /// It is read only in Awake, so changing it later has no effect until another instance
        /// wakes.
        /// </summary>
        public static float mFoveatedAreaRatio = 0.4f;
        
        /// <summary>
        /// Runs just before this camera renders each frame. The foveated cameras build their
        /// projection twice, at the inset angle for index 0 and at the full fov for index 1, and
        /// upload both. The single camera uploads the left view in index 0 and the right in index 1
        /// with one shared projection. Plain left/right cameras do nothing here.
        /// </summary>
        private void OnPreRender()
        {
            if (gameObject.name == HVRDefCore.m_LeftFoveatedCamName && HVRRenderMgrCore.mIsFoveatedMode)
            {   
                // Enables multiview keywords globally so shaders read the unity_Stereo* arrays
                // uploaded below; OnPostRender turns them off again after this camera draws.
                Shader.EnableKeyword("STEREO_MULTIVIEW_ON");
                Shader.EnableKeyword("UNITY_STEREO_MULTIVIEW_ENABLED");
                // left eye low resolution VP
                leftFoveatedCamera.fieldOfView = m_InsetFov * 360f / (2 * Mathf.PI);
                // The inset angle is stored in radians and converted to degrees for fieldOfView:
                // about 0.824 rad becomes about 47.2°. The projection is pushed and read back at
                // once because fieldOfView is overwritten with fov a few lines below.
                HVRMatrixCompute.getMatrixInstance().setPorjectionMatrix(leftFoveatedCamera.projectionMatrix);
                Matrix4x4 vpLeftLow = HVRMatrixCompute.getMatrixInstance().getVPMatrix(true);
                Matrix4x4 vLeftLow = HVRMatrixCompute.getMatrixInstance().getVMatrix(true);
                Matrix4x4 pLeftLow = HVRMatrixCompute.getMatrixInstance().getProjectionMatrix();

                // left eye high resolution VP
                leftFoveatedCamera.fieldOfView = fov;
                // Restoring fov also leaves the camera at its full angle once OnPreRender ends,
                // and that is the projection updateCamPara pushes on the next frame.
                HVRMatrixCompute.getMatrixInstance().setPorjectionMatrix(leftFoveatedCamera.projectionMatrix);
                Matrix4x4 pLeftHigh = HVRMatrixCompute.getMatrixInstance().getProjectionMatrix();
                Matrix4x4 vpLeftHigh = HVRMatrixCompute.getMatrixInstance().getVPMatrix(true);
                Matrix4x4 vLeftHigh = HVRMatrixCompute.getMatrixInstance().getVMatrix(true);


                // Index 0 of every array is the inset pass and index 1 the full pass; keep this
                // pairing the same across all arrays uploaded here.
                Shader.SetGlobalMatrixArray("unity_StereoMatrixP", new Matrix4x4[] { pLeftLow, pLeftHigh });
                // shared world to camera
                unity_StereoWorldToCamera[0] = vLeftLow;
                unity_StereoWorldToCamera[1] = vLeftHigh;
                Shader.SetGlobalMatrixArray("unity_StereoWorldToCamera", unity_StereoWorldToCamera);

                // Each entry's inverse maps camera space back to world space, computed per entry
                // so both arrays stay paired by index.
                unity_StereoCameraToWorld[0] = vLeftLow.inverse;
                unity_StereoCameraToWorld[1] = vLeftHigh.inverse;
                Shader.SetGlobalMatrixArray("unity_StereoCameraToWorld", unity_StereoCameraToWorld);

                //left eye camera position
                Vector4[] leftCameraPos = new Vector4[2];
                // Both entries share one world position: the left camera object's position shifted
                // by half of fEyeDist along its own local x axis.
                leftCameraPos[0] = leftCameraPos[1] = (Vector4)(HVRLayoutCore.m_LeftCamObj.position + HVRLayoutCore.m_LeftCamObj.rotation * new Vector3(HVRLayoutCore.fEyeDist / 2, 0, 0));
                Shader.SetGlobalVectorArray("unity_StereoWorldSpaceCameraPos", leftCameraPos);

                // View and inverse view reuse the world-to-camera arrays, so the same matrices are
                // uploaded under both names.
                Shader.SetGlobalMatrixArray("unity_StereoMatrixV", unity_StereoWorldToCamera);
                Shader.SetGlobalMatrixArray("unity_StereoMatrixInvV", unity_StereoCameraToWorld);

                unity_StereoMatrixVP[0] = vpLeftLow;
                unity_StereoMatrixVP[1] = vpLeftHigh;
                Shader.SetGlobalMatrixArray("unity_StereoMatrixVP", unity_StereoMatrixVP);

                // The unmodified VP array is also recorded at AfterSkybox, restoring it once the
                // skybox has drawn with the variant set at BeforeSkybox below.
                // RemoveCommandBuffers comes first because this runs every frame; without it the
                // camera would collect one more buffer per frame. It also drops any other buffer
                // at that event on this camera.
                CommandBuffer cbVP = new CommandBuffer();
                leftFoveatedCamera.RemoveCommandBuffers(CameraEvent.AfterSkybox);
                cbVP.SetGlobalMatrixArray("unity_StereoMatrixVP", unity_StereoMatrixVP);
                leftFoveatedCamera.AddCommandBuffer(CameraEvent.AfterSkybox, cbVP);

                // Setting m22 to -1 changes only the z term of the depth row; the x, y and w rows
                // are unchanged, so vertices land on the same pixels and only their depth values
                // differ.
                Matrix4x4 pLeftLowR = pLeftLow;
                pLeftLowR.m22 = -1;
                Matrix4x4 pLeftHighR = pLeftHigh;
                pLeftHighR.m22 = -1;

                Matrix4x4[] reverseUnity_StereoMatrixVP = {
                    pLeftLowR * vLeftLow,
                    pLeftHighR * vLeftHigh,
                };
                // Executed at BeforeSkybox, so the skybox draws with the m22 variants, and the
                // AfterSkybox buffer above puts the normal VP back for everything drawn after it.
                CommandBuffer cbReverseVP = new CommandBuffer();
                leftFoveatedCamera.RemoveCommandBuffers(CameraEvent.BeforeSkybox);
                cbReverseVP.SetGlobalMatrixArray("unity_StereoMatrixVP", reverseUnity_StereoMatrixVP);
                leftFoveatedCamera.AddCommandBuffer(CameraEvent.BeforeSkybox, cbReverseVP);

            }
            else if (gameObject.name == HVRDefCore.m_RightFoveatedCamName && HVRRenderMgrCore.mIsFoveatedMode)
            {
                // Mirror of the left foveated branch using the right view (getVPMatrix and
                // getVMatrix called with false) and the right camera object; keep the two branches
                // in step when changing either.
                Shader.EnableKeyword("STEREO_MULTIVIEW_ON");
                Shader.EnableKeyword("UNITY_STEREO_MULTIVIEW_ENABLED");

                // right eye low resolution VP
                rightFoveatedCamera.fieldOfView = m_InsetFov * 360f / (2 * Mathf.PI);
                HVRMatrixCompute.getMatrixInstance().setPorjectionMatrix(rightFoveatedCamera.projectionMatrix);
                Matrix4x4 vpRightLow = HVRMatrixCompute.getMatrixInstance().getVPMatrix(false);
                Matrix4x4 vRightLow = HVRMatrixCompute.getMatrixInstance().getVMatrix(false);
                Matrix4x4 pRightLow = HVRMatrixCompute.getMatrixInstance().getProjectionMatrix();

                // right eye high resolution VP
                rightFoveatedCamera.fieldOfView = fov;
                HVRMatrixCompute.getMatrixInstance().setPorjectionMatrix(rightFoveatedCamera.projectionMatrix);
                Matrix4x4 pRightHigh = HVRMatrixCompute.getMatrixInstance().getProjectionMatrix();
                Matrix4x4 vpRightHigh = HVRMatrixCompute.getMatrixInstance().getVPMatrix(false);
                Matrix4x4 vRightHigh = HVRMatrixCompute.getMatrixInstance().getVMatrix(false);


                Shader.SetGlobalMatrixArray("unity_StereoMatrixP", new Matrix4x4[] { pRightLow, pRightHigh });
                // shared world to camera
                unity_StereoWorldToCamera[0] = vRightLow;
                unity_StereoWorldToCamera[1] = vRightHigh;
                Shader.SetGlobalMatrixArray("unity_StereoWorldToCamera", unity_StereoWorldToCamera);

                unity_StereoCameraToWorld[0] = vRightLow.inverse;
                unity_StereoCameraToWorld[1] = vRightHigh.inverse;
                Shader.SetGlobalMatrixArray("unity_StereoCameraToWorld", unity_StereoCameraToWorld);

                //right eye camera position
                Vector4[] rightCameraPos = new Vector4[2];
                // Here the offset is minus half of fEyeDist along the right camera object's local
                // x axis, again the same value in both entries.
                rightCameraPos[0] = rightCameraPos[1] = (Vector4)(HVRLayoutCore.m_RightCamObj.position + HVRLayoutCore.m_RightCamObj.rotation * new Vector3(-HVRLayoutCore.fEyeDist / 2, 0, 0));
                Shader.SetGlobalVectorArray("unity_StereoWorldSpaceCameraPos", rightCameraPos);

                Shader.SetGlobalMatrixArray("unity_StereoMatrixV", unity_StereoWorldToCamera);
                Shader.SetGlobalMatrixArray("unity_StereoMatrixInvV", unity_StereoCameraToWorld);

                unity_StereoMatrixVP[0] = vpRightLow;
                unity_StereoMatrixVP[1] = vpRightHigh;
                Shader.SetGlobalMatrixArray("unity_StereoMatrixVP", unity_StereoMatrixVP);

                CommandBuffer cbVP = new CommandBuffer();
                rightFoveatedCamera.RemoveCommandBuffers(CameraEvent.AfterSkybox);
                cbVP.SetGlobalMatrixArray("unity_StereoMatrixVP", unity_StereoMatrixVP);
                rightFoveatedCamera.AddCommandBuffer(CameraEvent.AfterSkybox, cbVP);

                Matrix4x4 pRightLowR = pRightLow;
                pRightLowR.m22 = -1;
                Matrix4x4 pRightHighR = pRightHigh;
                pRightHighR.m22 = -1;

                Matrix4x4[] reverseUnity_StereoMatrixVP = {
                    pRightLowR * vRightLow,
                    pRightHighR * vRightHigh,
                };
                CommandBuffer cbReverseVP = new CommandBuffer();
                rightFoveatedCamera.RemoveCommandBuffers(CameraEvent.BeforeSkybox);
                cbReverseVP.SetGlobalMatrixArray("unity_StereoMatrixVP", reverseUnity_StereoMatrixVP);
                rightFoveatedCamera.AddCommandBuffer(CameraEvent.BeforeSkybox, cbReverseVP);
            }
            else if (gameObject.name == HVRDefCore.m_SingleCamName)
            {
                // Draws both eyes in one pass. It reads the projection already held by
                // HVRMatrixCompute instead of setting one, relying on updateCamPara (or
                // InitCamComponent before the first frame) having pushed
                // singleCamera.projectionMatrix earlier.
                Shader.EnableKeyword("STEREO_MULTIVIEW_ON");
                Shader.EnableKeyword("UNITY_STEREO_MULTIVIEW_ENABLED");

                // both eyes VP
                Matrix4x4 vpLeft = HVRMatrixCompute.getMatrixInstance().getVPMatrix(true);
                // Index 0 of each array takes the left view (true) and index 1 the right view
                // (false).
                Matrix4x4 vpRight = HVRMatrixCompute.getMatrixInstance().getVPMatrix(false);
                Matrix4x4 vLeft = HVRMatrixCompute.getMatrixInstance().getVMatrix(true);
                Matrix4x4 vRight = HVRMatrixCompute.getMatrixInstance().getVMatrix(false);

                Matrix4x4 p = HVRMatrixCompute.getMatrixInstance().getProjectionMatrix();

                // One projection serves both eyes, so both entries hold the same matrix and the
                // eyes differ only in their view matrices.
                Shader.SetGlobalMatrixArray("unity_StereoMatrixP", new Matrix4x4[] { p, p });
                // shared world to camera
                unity_StereoWorldToCamera[0] = vLeft;
                unity_StereoWorldToCamera[1] = vRight;
                Shader.SetGlobalMatrixArray("unity_StereoWorldToCamera", unity_StereoWorldToCamera);

                unity_StereoCameraToWorld[0] = vLeft.inverse;
                unity_StereoCameraToWorld[1] = vRight.inverse;
                Shader.SetGlobalMatrixArray("unity_StereoCameraToWorld", unity_StereoCameraToWorld);

                //both eyes camera position
                Vector4[] cameraPos = new Vector4[2];
                // Eye positions sit half of fEyeDist either side of the centre object along its
                // local x axis, index 0 on the negative side and index 1 on the positive; with
                // fEyeDist 0.064 each is 0.032 from the centre.
                cameraPos[1] = (Vector4)(HVRLayoutCore.m_SingleCtrObj.position + HVRLayoutCore.m_SingleCtrObj.rotation * new Vector3(HVRLayoutCore.fEyeDist / 2, 0, 0));
                cameraPos[0] = (Vector4)(HVRLayoutCore.m_SingleCtrObj.position + HVRLayoutCore.m_SingleCtrObj.rotation * new Vector3(-HVRLayoutCore.fEyeDist / 2, 0, 0));
                Shader.SetGlobalVectorArray("unity_StereoWorldSpaceCameraPos", cameraPos);

                Shader.SetGlobalMatrixArray("unity_StereoMatrixV", unity_StereoWorldToCamera);
                Shader.SetGlobalMatrixArray("unity_StereoMatrixInvV", unity_StereoCameraToWorld);

                unity_StereoMatrixVP[0] = vpLeft;
                unity_StereoMatrixVP[1] = vpRight;
                Shader.SetGlobalMatrixArray("unity_StereoMatrixVP", unity_StereoMatrixVP);


                // Same AfterSkybox/BeforeSkybox pair as the foveated branches, with one m22
                // variant of p applied to both view matrices.
                CommandBuffer cbVP = new CommandBuffer();
                singleCamera.RemoveCommandBuffers(CameraEvent.AfterSkybox);
                cbVP.SetGlobalMatrixArray("unity_StereoMatrixVP", unity_StereoMatrixVP);
                singleCamera.AddCommandBuffer(CameraEvent.AfterSkybox, cbVP);

                Matrix4x4 pR = p;
                pR.m22 = -1;
                Matrix4x4[] reverseUnity_StereoMatrixVP = {
                    pR * vLeft,
                    pR * vRight,
                };
                CommandBuffer cbReverseVP = new CommandBuffer();
                singleCamera.RemoveCommandBuffers(CameraEvent.BeforeSkybox);
                cbReverseVP.SetGlobalMatrixArray("unity_StereoMatrixVP", reverseUnity_StereoMatrixVP);
                singleCamera.AddCommandBuffer(CameraEvent.BeforeSkybox, cbReverseVP);
            }
        }

        /// <summary>
        /// Order matters: InitCamComponent fills the static camera handles and seeds
        /// HVRMatrixCompute, InitSkyBoxComponent then attaches the Skybox, and the inset angle is
        /// computed last. Every instance recomputes the same static m_InsetFov from shared statics.
        /// </summary>
        private void Awake()
        {
            HVRLogCore.LOGI(TAG, "HVRCamCore Awake()");
            InitCamComponent();
            InitSkyBoxComponent();

            if (HVRRenderMgrCore.mIsFoveatedMode)
            {
                // Keeps the inset's half-angle tangent at mFoveatedAreaRatio times the full one:
                // fov 95° gives a half-angle of 0.829 rad, tan ≈ 1.091, times 0.4 ≈ 0.437, atan ≈
                // 0.412, doubled ≈ 0.824 rad.
                m_InsetFov = Mathf.Atan(Mathf.Tan(Mathf.PI * fov / 180 / 2) * mFoveatedAreaRatio) * 2;
                HVRLogCore.LOGD(TAG, "HighRate = " + mFoveatedAreaRatio + ",insetFOV = " + m_InsetFov);
            }
        }

        /// <summary>
        /// Plain left and right roles are skipped in foveated mode, while foveated roles are set up
        /// whatever the mode. Each branch fetches the Camera, logs and stops if there is none, then
        /// applies square aspect, fov, clip planes, HDR off, the role's depth and layer exclusions.
        /// An object matching no role name is left untouched.
        /// </summary>
        private void InitCamComponent()
        {
            if (gameObject.name == HVRDefCore.m_LeftCamName && !HVRRenderMgrCore.mIsFoveatedMode)
            {
                leftCamera = GetComponent<Camera>();
                if (leftCamera == null)
                {
                    HVRLogCore.LOGE(TAG, "HVR Error, Failed to Instantiate leftCamera");
                    return;
                }
                // Aspect 1 makes the frustum square; Unity's fieldOfView is vertical, so
                // horizontally it spans the same 95°.
                leftCamera.aspect = 1;
                leftCamera.fieldOfView = fov;
                leftCamera.nearClipPlane = m_nearClipPlane;
                leftCamera.farClipPlane = m_farClipPlane;
                leftCamera.allowHDR = false;

                // Depth orders the cameras within a frame: lower values render first.
                leftCamera.depth = HVRDefCore.m_LeftCamDepth;

                if (HVRRenderMgrCore.isHVRUILayerCreated)
                {
                    // Clears this layer's bit so the camera does not draw UI-layer objects. The
                    // guard matters: NameToLayer returns -1 for an unknown name, and C# masks a
                    // shift count to its low five bits, so 1 << -1 would clear bit 31 instead.
                    leftCamera.cullingMask &= ~(1 << LayerMask.NameToLayer(HVRDefCore.m_UILayerName));
                }

                if (HVRRenderMgrCore.isHVRVolumeUILayerCreated)
                {
                    leftCamera.cullingMask &= ~(1 << LayerMask.NameToLayer(HVRDefCore.m_VolumeUILayerName));
                }

                // On Android each eye fills its viewport and draws into its own texture, assigned
                // in updateCamPara; elsewhere the eyes share the screen side by side, this one on
                // the left half and moved 0.03 to the left of its parent.
                if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
                {
                    //mobile default Full Screen
                    leftCamera.rect = new Rect(0, 0, 1, 1);
                }
                else
                {
                    leftCamera.rect = new Rect(0, 0, 0.5f, 1);
                    leftCamera.transform.localPosition = new Vector3(-0.03f, 0, 0);
                }
            }
            else if (gameObject.name == HVRDefCore.m_RightCamName && !HVRRenderMgrCore.mIsFoveatedMode)
            {
                rightCamera = GetComponent<Camera>();
                if (rightCamera == null)
                {
                    HVRLogCore.LOGE(TAG, "HVR Error, Failed to Instantiate rightCamera");
                    return;
                }

                rightCamera.aspect = 1;
                rightCamera.fieldOfView = fov;
                rightCamera.nearClipPlane = m_nearClipPlane;
                rightCamera.farClipPlane = m_farClipPlane;
                rightCamera.allowHDR = false;

                rightCamera.depth = HVRDefCore.m_RightCamDepth;

                if (HVRRenderMgrCore.isHVRUILayerCreated)
                {
                    rightCamera.cullingMask &= ~(1 << LayerMask.NameToLayer(HVRDefCore.m_UILayerName));
                }

                if (HVRRenderMgrCore.isHVRVolumeUILayerCreated)
                {
                    rightCamera.cullingMask &= ~(1 << LayerMask.NameToLayer(HVRDefCore.m_VolumeUILayerName));
                }

                if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
                {
                    //mobile default Full Screen
                    rightCamera.rect = new Rect(0, 0, 1, 1);
                }
                else
                {
                    // Right half of the screen starting at x 0.5, moved 0.03 to the right; with
                    // the left camera that gives 0.06 between the eyes on non-Android platforms.
                    rightCamera.rect = new Rect(0.5f, 0, 0.5f, 1);
                    rightCamera.transform.localPosition = new Vector3(0.03f, 0, 0);
                }
            }
            else if (gameObject.name == HVRDefCore.m_LeftFoveatedCamName)
            {
                leftFoveatedCamera = GetComponent<Camera>();
                if (leftFoveatedCamera == null)
                {
                    HVRLogCore.LOGE(TAG, "HVR Error, Failed to Instantiate left Foveated Camera");
                    return;
                }

                leftFoveatedCamera.aspect = 1;
                leftFoveatedCamera.fieldOfView = fov;
                leftFoveatedCamera.nearClipPlane = m_nearClipPlane;
                leftFoveatedCamera.farClipPlane = m_farClipPlane;
                leftFoveatedCamera.allowHDR = false;

                leftFoveatedCamera.depth = HVRDefCore.m_LeftFoveatedCamDepth;

                if (HVRRenderMgrCore.isHVRUILayerCreated)
                {
                    leftFoveatedCamera.cullingMask &= ~(1 << LayerMask.NameToLayer(HVRDefCore.m_UILayerName));
                }

                if (HVRRenderMgrCore.isHVRVolumeUILayerCreated)
                {
                    leftFoveatedCamera.cullingMask &= ~(1 << LayerMask.NameToLayer(HVRDefCore.m_VolumeUILayerName));
                }

                if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
                {
                    //mobile default Full Screen
                    leftFoveatedCamera.rect = new Rect(0, 0, 1, 1);
                }
                else
                {
                    leftFoveatedCamera.rect = new Rect(0, 0, 0.5f, 1);
                    leftFoveatedCamera.transform.localPosition = new Vector3(-0.03f, 0, 0);
                }

                // Seeds the shared HVRMatrixCompute with this camera's initial projection;
                // updateCamPara pushes it again every frame.
                HVRMatrixCompute.getMatrixInstance().setPorjectionMatrix(leftFoveatedCamera.projectionMatrix);
            }
            else if (gameObject.name == HVRDefCore.m_RightFoveatedCamName)
            {
                rightFoveatedCamera = GetComponent<Camera>();
                if (rightFoveatedCamera == null)
                {
                    HVRLogCore.LOGE(TAG, "HVR Error, Failed to Instantiate left Foveated Camera");
                    return;
                }

                rightFoveatedCamera.aspect = 1;
                rightFoveatedCamera.fieldOfView = fov;
                rightFoveatedCamera.nearClipPlane = m_nearClipPlane;
                rightFoveatedCamera.farClipPlane = m_farClipPlane;
                rightFoveatedCamera.allowHDR = false;

                rightFoveatedCamera.depth = HVRDefCore.m_RightFoveatedCamDepth;
                if (HVRRenderMgrCore.isHVRUILayerCreated)
                {
                    rightFoveatedCamera.cullingMask &= ~(1 << LayerMask.NameToLayer(HVRDefCore.m_UILayerName));
                }

                if (HVRRenderMgrCore.isHVRVolumeUILayerCreated)
                {
                    rightFoveatedCamera.cullingMask &= ~(1 << LayerMask.NameToLayer(HVRDefCore.m_VolumeUILayerName));
                }

                if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
                {
                    //mobile default Full Screen
                    rightFoveatedCamera.rect = new Rect(0, 0, 1, 1);
                }
                else
                {
                    rightFoveatedCamera.rect = new Rect(0.5f, 0, 0.5f, 1);
                    rightFoveatedCamera.transform.localPosition = new Vector3(0.03f, 0, 0);
                }
                HVRMatrixCompute.getMatrixInstance().setPorjectionMatrix(rightFoveatedCamera.projectionMatrix);
            }
            else if (gameObject.name == HVRDefCore.m_SingleCamName)
            {
                singleCamera = GetComponent<Camera>();
                if (singleCamera == null)
                {
                    HVRLogCore.LOGE(TAG, "HVR Error, Failed to Instantiate rightCamera");
                    return;
                }

                singleCamera.aspect = 1;
                singleCamera.fieldOfView = fov;
                singleCamera.nearClipPlane = m_nearClipPlane;
                singleCamera.farClipPlane = m_farClipPlane;
                singleCamera.allowHDR = false;

                singleCamera.depth = HVRDefCore.m_SingleCamDepth;
                if (HVRRenderMgrCore.isHVRUILayerCreated)
                {
                    singleCamera.cullingMask &= ~(1 << LayerMask.NameToLayer(HVRDefCore.m_UILayerName));
                }

                if (HVRRenderMgrCore.isHVRVolumeUILayerCreated)
                {
                    singleCamera.cullingMask &= ~(1 << LayerMask.NameToLayer(HVRDefCore.m_VolumeUILayerName));
                }

                // The single camera covers the whole viewport on every platform, with no platform
                // branch or position offset.
                singleCamera.rect = new Rect(0, 0, 1, 1);
                HVRMatrixCompute.getMatrixInstance().setPorjectionMatrix(singleCamera.projectionMatrix);
            }
        }

        /// <summary>
        /// Reuses a Skybox already on the GameObject or adds one, and stores it in the role's
        /// static slot; updateCamPara later assigns the shared material to it. The null check after
        /// AddComponent only logs.
        /// </summary>
        private void InitSkyBoxComponent()
        {
            if (gameObject.name == HVRDefCore.m_LeftCamName && !HVRRenderMgrCore.mIsFoveatedMode)
            {
                leftSkyBoxComp = gameObject.GetComponent<Skybox>();
                if (leftSkyBoxComp == null)
                {
                    leftSkyBoxComp = gameObject.AddComponent<Skybox>();
                }

                if (leftSkyBoxComp == null)
                {
                    HVRLogCore.LOGE(TAG, "HVR Error, Failed to Instantiate leftSkyBox");
                    return;
                }
            }
            else if (gameObject.name == HVRDefCore.m_RightCamName && !HVRRenderMgrCore.mIsFoveatedMode)
            {
                rightSkyBoxComp = gameObject.GetComponent<Skybox>();
                if (rightSkyBoxComp == null)
                {
                    rightSkyBoxComp = gameObject.AddComponent<Skybox>();
                }

                if (rightSkyBoxComp == null)
                {
                    HVRLogCore.LOGE(TAG, "HVR Error, Failed to Instantiate rightSkyBox");
                    return;
                }
            }
            else if (gameObject.name == HVRDefCore.m_LeftFoveatedCamName)
            {
                leftFoveatedSkyBoxComp = gameObject.GetComponent<Skybox>();
                if (leftFoveatedSkyBoxComp == null)
                {
                    leftFoveatedSkyBoxComp = gameObject.AddComponent<Skybox>();
                }

                if (leftFoveatedSkyBoxComp == null)
                {
                    HVRLogCore.LOGE(TAG, "HVR Error, Failed to Instantiate leftFoveatedSkyBoxComp");
                    return;
                }
            }
            else if (gameObject.name == HVRDefCore.m_RightFoveatedCamName)
            {
                rightFoveatedSkyBoxComp = gameObject.GetComponent<Skybox>();
                if (rightFoveatedSkyBoxComp == null)
                {
                    rightFoveatedSkyBoxComp = gameObject.AddComponent<Skybox>();
                }

                if (rightFoveatedSkyBoxComp == null)
                {
                    HVRLogCore.LOGE(TAG, "HVR Error, Failed to Instantiate rightFoveatedSkyBoxComp");
                    return;
                }
            }
            else if (gameObject.name == HVRDefCore.m_SingleCamName)
            {
                singleSkyBoxComp = gameObject.GetComponent<Skybox>();
                if (singleSkyBoxComp == null)
                {
                    singleSkyBoxComp = gameObject.AddComponent<Skybox>();
                }

                if (singleSkyBoxComp == null)
                {
                    HVRLogCore.LOGE(TAG, "HVR Error, Failed to Instantiate singleSkyBox");
                    return;
                }
            }
        }

        /// <summary>
        /// Unity runs Update before rendering, so clip planes, targets and projection pushed here
        /// are in place when OnPreRender builds the stereo matrices.
        /// </summary>
        private void Update()
        {
            updateCamPara();
        }

        /// <summary>
        /// On Android, tells HVRRenderMgrCore which eye or mode just finished, after the camera has
        /// drawn into the texture set in updateCamPara; plain left/right again require foveated
        /// mode off. On all platforms the multiview keywords are disabled here when single-pass or
        /// foveated mode is on.
        /// </summary>
        void OnPostRender()
        {
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            {
                if (gameObject.name == HVRDefCore.m_LeftCamName && !HVRRenderMgrCore.mIsFoveatedMode)
                {
                    HVRRenderMgrCore.PostRenderFunc(true);
                }
                else if (gameObject.name == HVRDefCore.m_RightCamName && !HVRRenderMgrCore.mIsFoveatedMode)
                {
                    HVRRenderMgrCore.PostRenderFunc(false);
                }
                else if (gameObject.name == HVRDefCore.m_LeftFoveatedCamName)
                {
                    HVRRenderMgrCore.PostFoveatedRenderFunc(true);
                }
                else if (gameObject.name == HVRDefCore.m_RightFoveatedCamName)
                {
                    HVRRenderMgrCore.PostFoveatedRenderFunc(false);
                }
                else if (gameObject.name == HVRDefCore.m_SingleCamName)
                {
                    HVRRenderMgrCore.PostSingleRenderFunc();
                }
            }

            if (HVRRenderMgrCore.mIsSinglePass || HVRRenderMgrCore.mIsFoveatedMode)
            {
                Shader.DisableKeyword("STEREO_MULTIVIEW_ON");
                Shader.DisableKeyword("UNITY_STEREO_MULTIVIEW_ENABLED");
            }
        }

        /// <summary>
        /// Per-frame sync for this object's role: reapplies the shared clip planes, consumes this
        /// camera's skybox flag, and on Android re-targets the camera at the texture
        /// HVRRenderMgrCore hands out now. Foveated and single branches also push the camera's
        /// projection to HVRMatrixCompute, even while 2D visual mode is on.
        /// </summary>
        private void updateCamPara()
        {
            if (gameObject.name == HVRDefCore.m_LeftCamName && !HVRRenderMgrCore.mIsFoveatedMode)
            {
                if (leftCamera == null)
                    return;

                // 赋值给相机,这几个参数不支持多线程，需在主线程赋值
                leftCamera.nearClipPlane = m_nearClipPlane;
                leftCamera.farClipPlane = m_farClipPlane;

                if (m_LeftSkyBoxChanged)
                {
                    // With any external cameras counted by HVRExtCamContainer the clear flags are
                    // left alone, yet the flag is still cleared below, so that skybox change is
                    // dropped for this camera rather than retried.
                    if (HVRExtCamContainer.GetNums() <= 0)
                    {
                        if (m_bUseSkybox == false)
                        {
                            // Only the clear flags change; the Skybox component keeps whatever
                            // material it holds.
                            leftCamera.clearFlags = CameraClearFlags.SolidColor;
                        }
                        else
                        {
                            if (leftSkyBoxComp != null)
                            {
                                // A null component only skips the material; the clear flags still
                                // switch to Skybox, and Unity then draws the scene's
                                // RenderSettings skybox instead.
                                leftSkyBoxComp.material = m_SkyBoxMat;
                            }

                            leftCamera.clearFlags = CameraClearFlags.Skybox;
                        }
                    }
                    m_LeftSkyBoxChanged = false;
                }

                if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
                {
                    // render into the texture
                    leftCamera.depth = HVRDefCore.m_LeftCamDepth;
                    // Reassigned every frame so the camera draws into whatever texture
                    // GetCamTexture(true) returns now, with depth re-applied alongside it.
                    leftCamera.targetTexture = HVRRenderMgrCore.GetCamTexture(true);
                }
            }
            else if (gameObject.name == HVRDefCore.m_RightCamName && !HVRRenderMgrCore.mIsFoveatedMode)
            {
                // In 2D visual mode the right camera skips all of this, including its
                // render-target assignment, while the left camera carries on.
                if (HVRRenderMgrCore.is2DVisualEnabled)
                    return;

                if (rightCamera == null)
                    return;

                // 赋值给相机,这几个参数不支持多线程，需在主线程赋值
                rightCamera.nearClipPlane = m_nearClipPlane;
                rightCamera.farClipPlane = m_farClipPlane;

                if (m_RightSkyBoxChanged)
                {
                    if (HVRExtCamContainer.GetNums() <= 0)
                    {
                        if (m_bUseSkybox == false)
                        {
                            rightCamera.clearFlags = CameraClearFlags.SolidColor;
                        }
                        else
                        {
                            if (rightSkyBoxComp != null)
                            {
                                rightSkyBoxComp.material = m_SkyBoxMat;
                            }

                            rightCamera.clearFlags = CameraClearFlags.Skybox;
                        }
                    }
                    m_RightSkyBoxChanged = false;
                }

                if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
                {
                    // render into the texture
                    rightCamera.depth = HVRDefCore.m_RightCamDepth;
                    rightCamera.targetTexture = HVRRenderMgrCore.GetCamTexture(false);
                }
            }
            else if (gameObject.name == HVRDefCore.m_LeftFoveatedCamName)
            {
                // Unlike the plain right camera, 2D visual mode here skips only the camera
                // settings; the projection is still pushed below.
                if (!HVRRenderMgrCore.is2DVisualEnabled)
                {
                    if (leftFoveatedCamera == null)
                        return;

                    leftFoveatedCamera.nearClipPlane = m_nearClipPlane;
                    leftFoveatedCamera.farClipPlane = m_farClipPlane;

                    if (m_leftFoveatedSkyBoxChanged)
                    {
                        if (HVRExtCamContainer.GetNums() <= 0)
                        {
                            if (m_bUseSkybox == false)
                            {
                                leftFoveatedCamera.clearFlags = CameraClearFlags.SolidColor;
                            }
                            else
                            {
                                if (leftFoveatedSkyBoxComp != null)
                                {
                                    leftFoveatedSkyBoxComp.material = m_SkyBoxMat;
                                }
                                leftFoveatedCamera.clearFlags = CameraClearFlags.Skybox;
                            }
                        }
                        m_leftFoveatedSkyBoxChanged = false;
                    }

                    if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
                    {

                        leftFoveatedCamera.depth = HVRDefCore.m_LeftFoveatedCamDepth;
                        leftFoveatedCamera.targetTexture = HVRRenderMgrCore.GetFoveatedCamTexture(true);

                    }
                }
                // Pushes the full-fov projection, since OnPreRender leaves fieldOfView at fov;
                // this camera's OnPreRender then overwrites the singleton twice more during the
                // frame.
                HVRMatrixCompute.getMatrixInstance().setPorjectionMatrix(leftFoveatedCamera.projectionMatrix);
            }
            else if (gameObject.name == HVRDefCore.m_RightFoveatedCamName)
            {
                if (!HVRRenderMgrCore.is2DVisualEnabled)
                {
                    if (rightFoveatedCamera == null)
                        return;

                    rightFoveatedCamera.nearClipPlane = m_nearClipPlane;
                    rightFoveatedCamera.farClipPlane = m_farClipPlane;

                    if (m_rightFoveatedSkyBoxChanged)
                    {
                        if (HVRExtCamContainer.GetNums() <= 0)
                        {
                            if (m_bUseSkybox == false)
                            {
                                rightFoveatedCamera.clearFlags = CameraClearFlags.SolidColor;
                            }
                            else
                            {
                                if (rightFoveatedSkyBoxComp != null)
                                {
                                    rightFoveatedSkyBoxComp.material = m_SkyBoxMat;
                                }
                                rightFoveatedCamera.clearFlags = CameraClearFlags.Skybox;
                            }
                        }
                        m_rightFoveatedSkyBoxChanged = false;
                    }

                    if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
                    {
                        rightFoveatedCamera.depth = HVRDefCore.m_RightFoveatedCamDepth;
                        rightFoveatedCamera.targetTexture = HVRRenderMgrCore.GetFoveatedCamTexture(false);

                    }
                }
                // Same push as the left foveated camera; both write one shared singleton, so
                // whichever runs later leaves its projection there.
                HVRMatrixCompute.getMatrixInstance().setPorjectionMatrix(rightFoveatedCamera.projectionMatrix);
            }
            else if (gameObject.name == HVRDefCore.m_SingleCamName)
            {
                if (!HVRRenderMgrCore.is2DVisualEnabled)
                {
                    if (singleCamera == null)
                        return;

                    singleCamera.nearClipPlane = m_nearClipPlane;
                    singleCamera.farClipPlane = m_farClipPlane;

                    if (m_SingleSkyBoxChanged)
                    {
                        if (HVRExtCamContainer.GetNums() <= 0)
                        {
                            if (m_bUseSkybox == false)
                            {
                                singleCamera.clearFlags = CameraClearFlags.SolidColor;
                            }
                            else
                            {
                                if (singleSkyBoxComp != null)
                                {
                                    singleSkyBoxComp.material = m_SkyBoxMat;
                                }
                                singleCamera.clearFlags = CameraClearFlags.Skybox;
                            }
                        }
                        m_SingleSkyBoxChanged = false;
                    }

                    if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
                    {

                        singleCamera.depth = HVRDefCore.m_SingleCamDepth;
                        singleCamera.targetTexture = HVRRenderMgrCore.GetSingleCamTexture();
                    }
                }
                // This is the projection the single camera's OnPreRender reads back, since that
                // branch never sets one itself.
                HVRMatrixCompute.getMatrixInstance().setPorjectionMatrix(singleCamera.projectionMatrix);
            }
        }

    }
}
