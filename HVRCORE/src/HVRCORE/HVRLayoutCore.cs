using UnityEngine;

namespace HVRCORE
{
    /// <summary>
    /// Lays out the camera rig under HVRRenderMgrCore's object for the mode in force: the head
    /// centre first, then the left and right eye cameras (or the single-pass camera). Each frame it
    /// puts the helmet's pose on the centre and the eyes half the eye distance either side of it,
    /// hands HVRMatrixCompute the eyes' view matrices and updates the extra cameras.
    /// </summary>
    public class HVRLayoutCore : MonoBehaviour
    {
        private static readonly string TAG = "Unity_HVRLayoutCore";

        internal static Transform m_CamCtrObj = null;
        internal static Transform m_LeftCamObj = null;
        internal static Transform m_RightCamObj = null;
        internal static Transform m_SingleCtrObj = null;
        internal static float fEyeDist = 0.06f;
        internal static HVRDefCore.Language currentLanguage = HVRDefCore.Language.EN_US;

        private IHelmetHandle mHelmet;

        private void Awake()
        {
            m_CamCtrObj = CreateChild(HVRDefCore.m_CamCtrName, false);
            m_LeftCamObj = null;
            m_RightCamObj = null;
            m_SingleCtrObj = null;
            if (HVRRenderMgrCore.mIsFoveatedMode)
            {
                m_LeftCamObj = CreateChild(HVRDefCore.m_LeftFoveatedCamName, true);
                m_RightCamObj = CreateChild(HVRDefCore.m_RightFoveatedCamName, true);
            }
            else if (HVRRenderMgrCore.mIsSinglePass)
            {
                m_SingleCtrObj = CreateChild(HVRDefCore.m_SingleCamName, true);
            }
            else
            {
                m_LeftCamObj = CreateChild(HVRDefCore.m_LeftCamName, true);
                m_RightCamObj = CreateChild(HVRDefCore.m_RightCamName, true);
            }
            GetLanguage();
            mHelmet = HvrApi.GetHelmetHandle();
            HVRLogCore.LOGI(TAG, "HVRLayoutCore Awake(), language = " + currentLanguage);
        }

        /// <summary>
        /// A child of the rig; a camera gets its Camera before HVRCamCore, which reads it in Awake.
        /// </summary>
        private Transform CreateChild(string name, bool isCamera)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(transform, false);
            if (isCamera)
            {
                go.AddComponent<Camera>();
                go.AddComponent<HVRCamCore>();
            }
            return go.transform;
        }

        private void Update()
        {
            Posture head = new Posture();
            head.rotation = Quaternion.identity;
            if (mHelmet != null)
            {
                mHelmet.GetPosture(ref head);
            }
            m_CamCtrObj.localPosition = head.position;
            m_CamCtrObj.localRotation = head.rotation;

            Vector3 half = head.rotation * new Vector3(fEyeDist / 2, 0, 0);
            if (m_SingleCtrObj != null)
            {
                m_SingleCtrObj.localPosition = head.position;
                m_SingleCtrObj.localRotation = head.rotation;
                // The single camera draws both eyes: each eye's view sits half the eye distance
                // either side of it.
                Matrix4x4 parent = transform.localToWorldMatrix;
                HVRMatrixCompute.getMatrixInstance().setViewMatrix(true, (parent * Matrix4x4.TRS(head.position - half, head.rotation, Vector3.one)).inverse);
                HVRMatrixCompute.getMatrixInstance().setViewMatrix(false, (parent * Matrix4x4.TRS(head.position + half, head.rotation, Vector3.one)).inverse);
            }
            else
            {
                m_LeftCamObj.localPosition = head.position - half;
                m_LeftCamObj.localRotation = head.rotation;
                m_RightCamObj.localPosition = head.position + half;
                m_RightCamObj.localRotation = head.rotation;
                HVRMatrixCompute.getMatrixInstance().setViewMatrix(true, m_LeftCamObj.worldToLocalMatrix);
                HVRMatrixCompute.getMatrixInstance().setViewMatrix(false, m_RightCamObj.worldToLocalMatrix);
            }

            for (int i = 0; i < HVRExtCamContainer.GetNums(); i++)
            {
                HVRExtCamContainer.GetExtCamera(i).HVRExtCameraUpdate();
            }
        }

        /// <summary>
        /// Reads the system language into currentLanguage and gives it as a number.
        /// </summary>
        internal static int GetLanguage()
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                    currentLanguage = HVRDefCore.Language.ZH_CN;
                    break;
                case SystemLanguage.ChineseTraditional:
                    currentLanguage = HVRDefCore.Language.ZH_HK;
                    break;
                default:
                    currentLanguage = HVRDefCore.Language.EN_US;
                    break;
            }
            return (int)currentLanguage;
        }
    }
}
