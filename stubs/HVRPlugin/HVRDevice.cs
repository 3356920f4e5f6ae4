// Stand-in for the headset: the simulated device behind HVRPluginCore. The host (the example or
// a test) sets its state: SDK version, sensor container, helmet and its pose, controllers; it
// records every plugin call in order and keeps the exit callback so the host can fire it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HVRCORE
{
    public static class HVRDevice
    {
        public sealed class Call
        {
            public string Name;
            public object[] Args;
            public float Time;

            public override string ToString()
            {
                return Name + "(" + string.Join(", ", Args) + ")";
            }
        }

        public static string SdkVersion;
        public static int SensorContainer;
        public static HelmetModel Helmet;
        public static Vector3 HelmetPosition;
        public static Quaternion HelmetRotation;
        /// <summary>Index 1 the right controller, 2 the left.</summary>
        public static readonly DeviceController[] Controllers = { null, new DeviceController(), new DeviceController() };
        public static readonly List<Call> Calls = new List<Call>();
        public static Action ExitCallback;
        public static int TimeWarpCount;

        internal static readonly IHelmetHandle s_Helmet = new HVRPluginCore.HelmetHandleImp();
        internal static readonly IControllerHandle s_ControllerHandle = new HVRPluginCore.ControllerHandleImp();
        internal static readonly IGazingHandle s_Gazing = new HVRPluginCore.GazingHandleImp();
        internal static readonly IRenderHandle s_Render = new HVRPluginCore.RenderHandleImp();

        static HVRDevice()
        {
            Reset();
        }

        public static DeviceController Right
        {
            get { return Controllers[1]; }
        }

        public static DeviceController Left
        {
            get { return Controllers[2]; }
        }

        /// <summary>A phone alone, a second generation helmet, both controllers on, nothing recorded.</summary>
        public static void Reset()
        {
            SdkVersion = "v3.0.0.30";
            SensorContainer = 1;
            Helmet = HelmetModel.HVR_HELMET_SECOND_GEN;
            HelmetPosition = Vector3.zero;
            HelmetRotation = Quaternion.identity;
            Controllers[1].Reset();
            Controllers[2].Reset();
            Calls.Clear();
            ExitCallback = null;
            TimeWarpCount = 0;
            HVRPluginCore.ControllerHandleImp.hasControllerUsed = false;
        }

        /// <summary>The glasses disconnect: the device calls the registered exit callback.</summary>
        public static void Disconnect()
        {
            if (ExitCallback != null)
            {
                ExitCallback();
            }
        }

        internal static void Record(string name, params object[] args)
        {
            Call call = new Call();
            call.Name = name;
            call.Args = args;
            call.Time = UnityEngine.Time.realtimeSinceStartup;
            Calls.Add(call);
            if (name == "SendMsg" && (HVRDefCore.PluginMsg)args[0] == HVRDefCore.PluginMsg.TimeWarp)
            {
                TimeWarpCount++;
            }
            if (Calls.Count > 20000)
            {
                Calls.RemoveRange(0, 10000);
            }
        }

        /// <summary>The plugin messages of those kinds sent in the last second.</summary>
        public static List<Call> Messages(params HVRDefCore.PluginMsg[] kinds)
        {
            List<Call> found = new List<Call>();
            foreach (Call c in Calls)
            {
                if (c.Name == "SendMsg" && Array.IndexOf(kinds, (HVRDefCore.PluginMsg)c.Args[0]) >= 0)
                {
                    found.Add(c);
                }
            }
            return found;
        }

        internal static int CountLastSecond(params HVRDefCore.PluginMsg[] kinds)
        {
            float now = UnityEngine.Time.realtimeSinceStartup;
            int n = 0;
            foreach (Call c in Messages(kinds))
            {
                if (c.Time > now - 1f)
                {
                    n++;
                }
            }
            return n;
        }
    }

    /// <summary>One simulated controller; a button's down and up edges show in the frame after the host changes it.</summary>
    public sealed class DeviceController : IController
    {
        public sealed class Vibration
        {
            public float Amplitude;
            public float Frequency;
            public float Duration;
            public HVRPluginCore.HVRControllerWaveformType Type;
        }

        public bool Available;
        public Vector3 Position;
        public Quaternion Rotation;
        public Vector2 Thumbstick;
        public float Trigger;
        public float Grip;
        public readonly List<Vibration> Vibrations = new List<Vibration>();
        readonly HashSet<ButtonType> m_Pressed = new HashSet<ButtonType>();
        readonly HashSet<ButtonType> m_Touching = new HashSet<ButtonType>();
        readonly Dictionary<ButtonType, int> m_ChangedFrame = new Dictionary<ButtonType, int>();

        internal void Reset()
        {
            Available = true;
            Position = Vector3.zero;
            Rotation = Quaternion.identity;
            Thumbstick = new Vector2(0.5f, 0.5f);
            Trigger = 0;
            Grip = 0;
            Vibrations.Clear();
            m_Pressed.Clear();
            m_Touching.Clear();
            m_ChangedFrame.Clear();
        }

        /// <summary>The host presses or releases a button; the edge is seen in the next frame.</summary>
        public void SetPressed(ButtonType button, bool pressed)
        {
            if (pressed ? m_Pressed.Add(button) : m_Pressed.Remove(button))
            {
                m_ChangedFrame[button] = UnityEngine.Time.frameCount + 1;
            }
        }

        public void SetTouching(ButtonType button, bool touching)
        {
            if (touching)
            {
                m_Touching.Add(button);
            }
            else
            {
                m_Touching.Remove(button);
            }
        }

        public bool IsAvailable()
        {
            return Available;
        }

        public int GetPosture(ref Posture posture)
        {
            posture.position = Position;
            posture.rotation = Rotation;
            return 0;
        }

        public bool IsButtonPressed(ButtonType button)
        {
            return m_Pressed.Contains(button);
        }

        bool ChangedThisFrame(ButtonType button)
        {
            int frame;
            return m_ChangedFrame.TryGetValue(button, out frame) && frame == UnityEngine.Time.frameCount;
        }

        public bool IsButtonDown(ButtonType button)
        {
            return m_Pressed.Contains(button) && ChangedThisFrame(button);
        }

        public bool IsButtonUp(ButtonType button)
        {
            return !m_Pressed.Contains(button) && ChangedThisFrame(button);
        }

        public bool IsButtonTouching(ButtonType button)
        {
            return m_Touching.Contains(button);
        }

        public int GetThumbstickPos(ref Vector2 pos)
        {
            pos = Thumbstick;
            return 0;
        }

        public int GetTriggerData(ref float data)
        {
            data = Trigger;
            return 0;
        }

        public int GetGripData(ref float data)
        {
            data = Grip;
            return 0;
        }

        public int StartVibration(float amplitude, float frequency, float duration, HVRPluginCore.HVRControllerWaveformType type)
        {
            Vibration v = new Vibration();
            v.Amplitude = amplitude;
            v.Frequency = frequency;
            v.Duration = duration;
            v.Type = type;
            Vibrations.Add(v);
            return 0;
        }
    }
}
