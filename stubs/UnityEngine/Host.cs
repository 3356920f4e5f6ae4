// Stand-in for the Unity engine: the host's side. The example and the tests play the engine's
// player, the Android system and the user with it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        const int FramesPerSecond = 30;

        /// <summary>Drops the scene and every engine state: time, input, platform, caches, log.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            GUI.Reset();
            Shader.Reset();
            Physics.Reset();
            Debug.Reset();
            AndroidSystem.Reset();
            EventSystem.s_PendingClick = null;
            Application.s_Platform = RuntimePlatform.Android;
            Application.s_Language = SystemLanguage.English;
            Screen.s_Width = 2560;
            Screen.s_Height = 1440;
        }

        /// <summary>
        /// Builds a scene as Unity loads one: what build creates stays inactive while it is wired,
        /// then each root wakes in the order it was made; then the [RuntimeInitializeOnLoadMethod]
        /// methods run.
        /// </summary>
        public static void BuildScene(Action build)
        {
            Engine.s_Loading = true;
            try
            {
                build();
            }
            finally
            {
                Engine.FinishLoading();
            }
            foreach (Type t in PrefabLoader.LoadedTypes())
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null)
                    {
                        try
                        {
                            m.Invoke(null, null);
                        }
                        catch (TargetInvocationException e)
                        {
                            Debug.LogException(e.InnerException ?? e);
                        }
                    }
                }
            }
        }

        /// <summary>Runs frames of 1/30 s each.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                if (Engine.s_QuitRequested)
                {
                    Engine.SendQuit();
                    return;
                }
                Engine.Frame(1f / FramesPerSecond);
            }
        }

        /// <summary>Runs the loop for that much simulated time.</summary>
        public static void Run(float seconds)
        {
            Step((int)Math.Round(seconds * FramesPerSecond));
        }

        /// <summary>Presses a key (or a mouse button, KeyCode.Mouse0 ...) for one frame.</summary>
        public static void Press(KeyCode key)
        {
            Input.s_PressNext.Add(key);
            Step();
        }

        /// <summary>Holds a key or mouse button down across frames, or lets it go.</summary>
        public static void Hold(KeyCode key, bool held)
        {
            if (held)
            {
                Input.s_Holds.Add(key);
            }
            else
            {
                Input.s_Holds.Remove(key);
            }
        }

        /// <summary>
        /// Clicks the active UI Button on the object of that name (the n-th such button, when
        /// several objects share it): the scene's EventSystem takes the click in the next frame.
        /// Gives whether a button was clicked.
        /// </summary>
        public static bool Click(string objectName, int n = 1)
        {
            EventSystem.s_PendingClick = objectName;
            EventSystem.s_PendingIndex = n;
            EventSystem.s_ClickHandled = false;
            Step();
            EventSystem.s_PendingClick = null;
            return EventSystem.s_ClickHandled;
        }

        public static RuntimePlatform Platform
        {
            get { return Application.s_Platform; }
            set { Application.s_Platform = value; }
        }

        public static SystemLanguage Language
        {
            get { return Application.s_Language; }
            set { Application.s_Language = value; }
        }

        /// <summary>An Android system property, as android.os.SystemProperties.get reads it.</summary>
        public static void SetSystemProperty(string key, string value)
        {
            AndroidSystem.s_Properties[key] = value;
        }

        /// <summary>What com.huawei.vrframework.VrFramework.isVRMode answers.</summary>
        public static bool VRMode
        {
            get { return AndroidSystem.s_VRMode; }
            set { AndroidSystem.s_VRMode = value; }
        }

        /// <summary>The Android app is sent to the background (true) or back (false).</summary>
        public static void Pause(bool paused)
        {
            Engine.BroadcastApplication("OnApplicationPause", paused);
        }

        /// <summary>Whether the game asked to quit (Application.Quit).</summary>
        public static bool QuitRequested
        {
            get { return Engine.s_QuitRequested; }
        }

        /// <summary>Asks the registered DFX callback getJson(key) from another thread, as the DFX tool does.</summary>
        public static string AskDfx(string key)
        {
            return AndroidSystem.AskDfx(key);
        }

        /// <summary>The latest log lines.</summary>
        public static IList<string> Log
        {
            get { return Debug.s_Lines.AsReadOnly(); }
        }

        /// <summary>
        /// What the screen shows: active UI texts and TextMeshes in hierarchy order, then last
        /// frame's GUI labels, then the alert boxes.
        /// </summary>
        public static List<string> ScreenText()
        {
            List<string> shown = new List<string>();
            foreach (GameObject go in Engine.AllSceneObjects())
            {
                if (!go.IsLive)
                {
                    continue;
                }
                foreach (Component c in go.m_Components)
                {
                    UI.Text text = c as UI.Text;
                    if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                    {
                        shown.Add(text.text);
                    }
                    TextMesh mesh = c as TextMesh;
                    if (mesh != null && !string.IsNullOrEmpty(mesh.text))
                    {
                        shown.Add(mesh.text);
                    }
                }
            }
            shown.AddRange(GUI.s_Labels);
            shown.AddRange(AndroidSystem.s_Alerts);
            return shown;
        }
    }
}
