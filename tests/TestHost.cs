using System;
using System.Reflection;
using HVRCORE;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts here: the engine, the headset and the SDK's statics as a fresh process has them.
/// </summary>
static class TestHost
{
    /// <summary>ParameterData as the process starts, taken before any test changes it.</summary>
    static readonly FieldInfo[] s_ParameterFields = typeof(ParameterData).GetFields(BindingFlags.Static | BindingFlags.Public);
    static readonly object[] s_ParameterValues = Array.ConvertAll(s_ParameterFields, f => f.GetValue(null));

    public static void Reset()
    {
        Host.Reset();
        HVRDevice.Reset();
        HVRRenderMgrCore.mIsSinglePass = false;
        HVRRenderMgrCore.mIsFoveatedMode = false;
        HVRRenderMgrCore.mFoveatedTextureW = 0;
        HVRRenderMgrCore.mFoveatedTextureH = 0;
        HVRRenderMgrCore.mFoveatedAreaRatio = 0.4f;
        HVRRenderMgrCore.m_UpdateWidth = 1080;
        HVRRenderMgrCore.m_UpdateHeight = 1080;
        HVRRenderMgrCore.is2DVisualEnabled = false;
        SetStatic(typeof(HVRRenderMgrCore), "m_bNativeInit", false);
        SetStatic(typeof(HVRRenderMgrCore), "m_bStarted", false);
        SetStatic(typeof(HVRRenderMgrCore), "m_CurrentRTIndex", 0);
        SetStatic(typeof(HVRRenderMgrCore), "m_NextRTIndex", 0);
        SetStatic(typeof(HVRRenderMgrCore), "mIsTipShow", false);
        SetStatic(typeof(HVRRenderMgrCore), "mIsShowPerformance", true);
        HVRCamCore.UseSkyBox(false);
    }

    /// <summary>
    /// A fresh start of the game: the main scene built by the example's own scene code; before,
    /// if given, sets the host (system properties ...) once the reset is done.
    /// </summary>
    public static void StartGame(Action before = null)
    {
        Reset();
        PlayerPrefs.DeleteAll();
        for (int i = 0; i < s_ParameterFields.Length; i++)
        {
            s_ParameterFields[i].SetValue(null, s_ParameterValues[i]);
        }
        if (before != null)
        {
            before();
        }
        Host.BuildScene(MainScene.Build);
        Host.Step();
    }

    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    public static object Get(object target, string field)
    {
        return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }

    public static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
    }

    public static object GetStatic(Type type, string field)
    {
        return type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);
    }

    /// <summary>The headset rig as a scene holds it: one object with HVRRenderMgrCore, its inspector fields set.</summary>
    public static GameObject BuildRig(Action<HVRRenderMgrCore> inspector = null)
    {
        GameObject rig = null;
        Host.BuildScene(() =>
        {
            rig = new GameObject("HVRCamera");
            HVRRenderMgrCore mgr = rig.AddComponent<HVRRenderMgrCore>();
            if (inspector != null)
            {
                inspector(mgr);
            }
        });
        return rig;
    }
}
