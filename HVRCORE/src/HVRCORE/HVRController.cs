using UnityEngine;

namespace HVRCORE
{
    /// <summary>
    /// On a controller object: keeps the two controllers at hand (index 1 the right hand, 2 the
    /// left) and puts this object's controller pose on it each frame.
    /// </summary>
    public class HVRController : MonoBehaviour
    {
        public static IController m_LeftController = null;
        public static IController m_RightController = null;

        public ControllerIndex controllerIndex = ControllerIndex.RIGHT_CONTROLLER;

        private void Awake()
        {
            IControllerHandle handle = HvrApi.GetControllerHandle();
            m_RightController = handle.GetControllerByIndex((int)ControllerIndex.RIGHT_CONTROLLER);
            m_LeftController = handle.GetControllerByIndex((int)ControllerIndex.LEFT_CONTROLLER);
        }

        private void Update()
        {
            IController controller = controllerIndex == ControllerIndex.LEFT_CONTROLLER ? m_LeftController : m_RightController;
            if (controller != null && controller.IsAvailable())
            {
                Posture posture = new Posture();
                controller.GetPosture(ref posture);
                transform.localPosition = posture.position;
                transform.localRotation = posture.rotation;
            }
        }
    }
}
