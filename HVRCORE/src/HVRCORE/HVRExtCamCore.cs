/*
 * Sets up an extra per-eye camera and keeps it aligned with the layout's eye camera. On Start it
 * configures the attached Camera: field of view from HVRCamCore, no HDR, and, off Android, a
 * half-screen viewport and eye offset. It then makes the parent eye camera clear only depth and
 * skip this camera's layers, and registers itself in HVRExtCamContainer. HVRExtCameraUpdate copies
 * the eye pose each time it is called, and on Android it also sets the render texture. On Android,
 * OnPostRender passes control to the render manager for this eye.
 */
using UnityEngine;

namespace HVRCORE
{
    [DisallowMultipleComponent]
    public class HVRExtCamCore : MonoBehaviour
    {
        private static readonly string TAG = "Unity_HVRExtCamCore";
        internal Camera mCamera = null;
        private Transform mCameraTransform = null;

        [SerializeField]
        private EyeType eyeType = EyeType.leftEye;
        public enum EyeType
        {
            leftEye = 0,
            rightEye = 1,
        };

        private bool isLeftEye = false;

        private void Start()
        {
            HVRLogCore.LOGI(TAG, "HVRExtCamera Start(), gameObject.name = " + gameObject.transform.name + ", gameObject.parent.name = " + gameObject.transform.parent.name);
            // Set before InitCamera, which uses it to pick the viewport, offset and parent camera.
            isLeftEye = (eyeType == EyeType.leftEye);
            InitCamera();
            // Registering after InitCamera means every camera in the container already has mCamera
            // set.
            HVRExtCamContainer.AddExtCamera(this);
        }

        private void InitCamera()
        {
            mCameraTransform = gameObject.transform;
            mCamera = gameObject.GetComponent<Camera>();
            if (mCamera == null)
            {
                HVRLogCore.LOGE(TAG, "HVR Error, HVRExtCamera, Failed to Instantiate mCamera");
                Application.Quit();
            }
            mCamera.fieldOfView = HVRCamCore.fov;
            mCamera.allowHDR = false;
            if (Application.platform != RuntimePlatform.Android)
            {
                // The left eye draws into the left half of the screen (x from 0 to 0.5) and sits
                // 0.03 units left of its parent; the right eye mirrors this on the right.
                if (isLeftEye)
                {
                    mCamera.rect = new Rect(0.0f, 0.0f, 0.5f, 1.0f);
                    transform.localPosition = new Vector3(-0.03f, 0.0f, 0.0f);
                }
                else
                {
                    mCamera.rect = new Rect(0.5f, 0.0f, 0.5f, 1.0f);
                    transform.localPosition = new Vector3(0.03f, 0.0f, 0.0f);
                }
            }
            Camera parentCam = isLeftEye ? HVRLayoutCore.m_LeftCamObj.GetComponentInParent<Camera>() : HVRLayoutCore.m_RightCamObj.GetComponentInParent<Camera>();
            parentCam.clearFlags = CameraClearFlags.Depth;
            // Removes this camera's layers from the parent's mask; for example, if this camera
            // renders layer 8, bit 8 is cleared from the parent's mask.
            parentCam.cullingMask &= ~mCamera.cullingMask;
            HVRLogCore.LOGI(TAG, "cullingMask = " + mCamera.cullingMask);
        }

        void OnPostRender()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                HVRRenderMgrCore.PostRenderFunc(isLeftEye);
            }
        }

        private void OnDestroy()
        {
            HVRExtCamContainer.RemoveExtCamera(this);
        }

        internal void HVRExtCameraUpdate()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // The texture is fetched again on every update call rather than cached.
                mCamera.targetTexture = HVRRenderMgrCore.GetCamTexture(isLeftEye);
            }
            // Copies the layout eye object's local pose, which replaces the position offset set in
            // InitCamera.
            mCameraTransform.localPosition = isLeftEye ? HVRLayoutCore.m_LeftCamObj.localPosition : HVRLayoutCore.m_RightCamObj.localPosition;
            mCameraTransform.localRotation = isLeftEye ? HVRLayoutCore.m_LeftCamObj.localRotation : HVRLayoutCore.m_RightCamObj.localRotation;
        }
    }
}
