/*
 * Declares the interfaces handed out for the helmet, controllers, gazing and rendering, and the
 * plain data they fill: poses, render statistics and the enums for helmet model, gaze events,
 * buttons, controller indices and thumb status. Methods with a ref argument write their answer
 * into a value the caller has already made; HVRController and HVRLayoutCore ignore the int they
 * return.
 */
using UnityEngine;

namespace HVRCORE
{
    public interface IHelmetHandle
    {
        int GetHelmetInfo(ref HelmetModel helmetModel);
        int GetPosture(ref Posture posture);
    }

    public interface IControllerHandle
    {
        int[] GetValidIndices();
        IController GetControllerByIndex(int index);
    }

    /// <summary>
    /// One controller: availability, pose, buttons, stick, trigger and grip, vibration.
    /// </summary>
    public interface IController
    {
        bool IsAvailable();
        int GetPosture(ref Posture posture);
        bool IsButtonPressed(ButtonType button);
        bool IsButtonDown(ButtonType button);
        bool IsButtonUp(ButtonType button);
        bool IsButtonTouching(ButtonType button);
        int GetThumbstickPos(ref Vector2 pos);
        int GetTriggerData(ref float data);
        int GetGripData(ref float data);
        int StartVibration(float amplitude, float frequency, float duration, HVRPluginCore.HVRControllerWaveformType type);
    }

    public interface IGazingHandle
    {
    }

    public interface IRenderHandle
    {
        int GetRenderStatics(ref RenderStatistics renderStatistics);
    }

    public struct RenderStatistics
    {
        public float SubmitFrameRate;
        public float RenderFrameRate;
        public float ATWFrameCnt;
    }

    /// <summary>
    /// HVRLayoutCore sets rotation to identity before asking for a pose, so with no helmet the head
    /// stays at the origin and unrotated rather than holding an all-zero quaternion.
    /// </summary>
    public struct Posture
    {
        public Quaternion rotation;
        public Vector3 position;
    }

    public enum HelmetModel
    {
        HVR_HELMET_UNKNOWN = 0,
        HVR_HELMET_NOT_FOUND,
        HVR_HELMET_FIRST_GEN,
        HVR_HELMET_SECOND_GEN
    }

    public enum GazeEvent
    {
        /// <summary>
        /// GazeEnter is one above HvrApi.GazeEventBase, and GazeStay and GazeExit follow at two and
        /// three above it.
        /// </summary>
        GazeEnter = HvrApi.GazeEventBase + 1,
        GazeStay,
        GazeExit
    }

    public enum ButtonType
    {
        ButtonHome = 0,
        ButtonBack,
        ButtonTrigger,
        ButtonGrip,
        ButtonStick,
        ButtonAX,
        ButtonBY,
        BOTTOMBTN
    }

    /// <summary>
    /// Values are the device's controller indices: 1 the right hand, 2 the left.
    /// </summary>
    public enum ControllerIndex
    {
        RIGHT_CONTROLLER = 1,
        LEFT_CONTROLLER = 2
    }

    public enum ThumbStatus
    {
        NONE = 0,
        STICK,
        BY,
        AX,
        HOME
    }
}
