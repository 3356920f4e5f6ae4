/*
 * Builds the headset rig with TestHost.BuildRig, steps frames, and checks what HVRRenderMgrCore
 * does. The checks cover the cameras it creates, their poses and viewports, the plugin calls and
 * messages it sends, texture sizes and rotation, single-pass and foveated mode selection, and
 * pause, resume and quit. HVRDevice.Calls and HVRDevice.Messages, filtered by kind, are how the
 * tests observe the plugin side. Several tests read or write HVRRenderMgrCore's static fields
 * directly; those persist across instances, so the constructor and Modes reset the host before
 * each build.
 */
using System.Collections.Generic;
using System.Linq;
using HVRCORE;
using UnityEngine;
using Xunit;
using Msg = HVRCORE.HVRDefCore.PluginMsg;

/// <summary>The headset rig: HVRRenderMgrCore on a rig object, on the headset stand-in.</summary>
public class RigTests
{
    /// <summary>
    /// Resetting clears static renderer flags and texture sizes left by a previous test, as well as
    /// recorded calls and system properties.
    /// </summary>
    public RigTests()
    {
        TestHost.Reset();
    }

    /// <summary>
    /// Looks up a direct child camera by name. A missing child makes GetComponent run on null and
    /// throw, which fails the test.
    /// </summary>
    static Camera Eye(GameObject rig, string name)
    {
        return rig.transform.Find(name).GetComponent<Camera>();
    }

    /// <summary>
    /// Args[1] of the latest message of that kind carries the texture id, the same value compared
    /// against GetNativeTexturePtr further down.
    /// </summary>
    static int LastId(Msg kind)
    {
        return (int)HVRDevice.Messages(kind).Last().Args[1];
    }

    [Fact]
    public void AndroidRigRendersEachEyeIntoItsTextureAndSubmitsIt()
    {
        // The head pose is set before the build so the eye cameras start from it.
        HVRDevice.HelmetRotation = Quaternion.Euler(0, 30, 0);
        HVRDevice.HelmetPosition = new Vector3(0.1f, 1.5f, -0.2f);
        GameObject rig = TestHost.BuildRig();
        // Twelve steps get past the render-thread start, which happens on the eleventh frame
        // according to RenderThreadStartsAfterTheDelayFrames.
        Host.Step(12);

        Assert.Equal(new[] { "Center Camera", "Left Camera", "Right Camera" }, Enumerable.Range(0, 3).Select(i => rig.transform.GetChild(i).name));
        Camera left = Eye(rig, "Left Camera");
        // On Android each eye camera has a 95 degree field of view, square aspect, a 0.01 near
        // plane and a full viewport, matching the 1080 by 1080 eye parameters sent to the plugin.
        Assert.Equal(new object[] { 95f, 1f, 0.01f, new Rect(0, 0, 1, 1) }, new object[] { left.fieldOfView, left.aspect, left.nearClipPlane, left.rect });
        // Child 0 is the center camera, and it follows the helmet's 30 degree yaw.
        Assert.Equal(30f, rig.transform.GetChild(0).eulerAngles.y, 3);
        Assert.Contains(HVRDevice.Calls, c => c.Name == "HVR_SetEyeParms" && (int)c.Args[0] == 1080 && (int)c.Args[1] == 1080);
        Assert.Single(HVRDevice.Messages(Msg.InitRenderThread));

        // The eyes sit half the eye distance either side of the head and look where it looks.
        Camera right = Eye(rig, "Right Camera");
        // Each eye is offset 0.03 along the head's rotated x axis, so the eyes are 0.06 apart.
        Vector3 head = HVRDevice.HelmetPosition, half = HVRDevice.HelmetRotation * new Vector3(0.03f, 0, 0);
        Assert.True(Vector3.Distance(head - half, left.transform.position) < 1e-4f);
        Assert.True(Vector3.Distance(head + half, right.transform.position) < 1e-4f);
        Vector3 ahead = head + HVRDevice.HelmetRotation * new Vector3(0, 0, 2);
        // A point 2 m straight ahead lands at the vertical centre, 540 of 1080, in both eyes.
        // Horizontally it is right of centre in the left eye and left of centre in the right eye,
        // as parallel eyes offset sideways would see it.
        Vector3 seenLeft = left.WorldToScreenPoint(ahead), seenRight = right.WorldToScreenPoint(ahead);
        Assert.Equal(540f, seenLeft.y, 2);
        Assert.Equal(540f, seenRight.y, 2);
        Assert.True(seenLeft.x > 540 && seenRight.x < 540);

        // Clearing the log leaves only this one frame's messages, which must come in the order
        // left end-frame, right end-frame, time warp.
        HVRDevice.Calls.Clear();
        Host.Step();
        var sent = HVRDevice.Messages(Msg.LeftEyeEndFrame, Msg.RightEyeEndFrame, Msg.TimeWarp);
        Assert.Equal(new[] { Msg.LeftEyeEndFrame, Msg.RightEyeEndFrame, Msg.TimeWarp }, sent.Select(c => (Msg)c.Args[0]));
        Assert.Equal((int)left.targetTexture.GetNativeTexturePtr(), (int)sent[0].Args[1]);
        Assert.Equal((int)right.targetTexture.GetNativeTexturePtr(), (int)sent[1].Args[1]);
        // A non-zero m_RenderCount shows the left camera actually rendered into the texture that
        // was submitted.
        Assert.True(left.targetTexture.m_RenderCount > 0);
    }

    [Fact]
    public void EyeTexturesRotateThroughSixPairs()
    {
        // Across seven frames the first six left-eye ids are all distinct and the seventh repeats
        // the first, so six textures cycle. The right eye's latest id is never one of the left's.
        TestHost.BuildRig();
        Host.Step(2);
        List<int> left = new List<int>();
        for (int i = 0; i < 7; i++)
        {
            Host.Step();
            left.Add(LastId(Msg.LeftEyeEndFrame));
        }
        Assert.Equal(6, left.Take(6).Distinct().Count());
        Assert.Equal(left[0], left[6]);
        Assert.DoesNotContain(LastId(Msg.RightEyeEndFrame), left);
    }

    [Fact]
    public void RenderThreadStartsAfterTheDelayFrames()
    {
        // There is no init message after ten steps and exactly one after the eleventh.
        TestHost.BuildRig();
        Host.Step(10);
        Assert.Empty(HVRDevice.Messages(Msg.InitRenderThread));
        Host.Step();
        Assert.Single(HVRDevice.Messages(Msg.InitRenderThread));
    }

    [Fact]
    public void PauseResumeAndQuitReachThePlugin()
    {
        // Pause is sent at once. After unpausing, Resume is missing for four steps and appears on
        // the fifth. Quitting sends the render-thread shutdown on the next step.
        TestHost.BuildRig();
        Host.Step(2);
        Host.Pause(true);
        Assert.Single(HVRDevice.Messages(Msg.Pause));
        Host.Pause(false);
        Host.Step(4);
        Assert.Empty(HVRDevice.Messages(Msg.Resume));
        Host.Step();
        Assert.Single(HVRDevice.Messages(Msg.Resume));
        Application.Quit();
        Host.Step();
        Assert.Single(HVRDevice.Messages(Msg.ShutdownRenderThread));
    }

    [Fact]
    public void EditorPutsTheEyesSideBySideAndF8TogglesTheHelp()
    {
        // In the editor the eyes split the screen into halves and sit at ±0.03 local x, matching
        // the half-distance used on Android.
        Host.Platform = RuntimePlatform.WindowsEditor;
        GameObject rig = TestHost.BuildRig();
        Host.Step();
        Camera left = Eye(rig, "Left Camera"), right = Eye(rig, "Right Camera");
        Assert.Equal(new Rect(0, 0, 0.5f, 1), left.rect);
        Assert.Equal(new Rect(0.5f, 0, 0.5f, 1), right.rect);
        Assert.Equal(-0.03f, left.transform.localPosition.x, 4);
        Assert.Equal(0.03f, right.transform.localPosition.x, 4);
        // Only the F8 hint is shown at first. F8 toggles the help text on and off, and nothing in
        // the editor goes through SendMsg.
        Assert.Equal(new[] { "Press 'F8' to show help text !" }, Host.ScreenText());
        Host.Press(KeyCode.F8);
        Assert.Contains("Head Movement:", Host.ScreenText());
        Host.Press(KeyCode.F8);
        Assert.DoesNotContain("Head Movement:", Host.ScreenText());
        Assert.DoesNotContain(HVRDevice.Calls, c => c.Name == "SendMsg");
    }

    [Fact]
    public void SinglePassDrawsBothEyesWithOneCameraAndStereoViews()
    {
        HVRDevice.HelmetPosition = new Vector3(0, 1.5f, 0);
        // The callback sets singlePass on the manager during the build, before its first frame.
        GameObject rig = TestHost.BuildRig(m => TestHost.Set(m, "singlePass", true));
        Host.Step(12);

        // A single camera replaces the left and right cameras, and the single-pass messages carry
        // the 1080 size and that camera's texture id.
        Assert.Equal(new[] { "Center Camera", "Single Camera" }, Enumerable.Range(0, 2).Select(i => rig.transform.GetChild(i).name));
        Assert.Null(rig.transform.Find("Left Camera"));
        Assert.Single(HVRDevice.Messages(Msg.InitRenderThreadSinglePass));
        Assert.Contains(HVRDevice.Messages(Msg.UpdateTextureSinglePass), c => (int)c.Args[1] == 1080);
        Camera single = Eye(rig, "Single Camera");
        Assert.Equal((int)single.targetTexture.GetNativeTexturePtr(), LastId(Msg.EndFrameSinglePass));
        // With the head at (0, 1.5, 0) and no rotation, the left-eye point maps to the origin in
        // view 0 and to (-0.06, 0, 0) in view 1. The array therefore holds the left view first and
        // the right view 0.06 to the side.
        Matrix4x4[] views = Shader.GetGlobalMatrixArray("unity_StereoMatrixV");
        Vector3 leftEye = new Vector3(-0.03f, 1.5f, 0);
        Assert.True(Vector3.Distance(Vector3.zero, views[0].MultiplyPoint(leftEye)) < 1e-4f);
        Assert.True(Vector3.Distance(new Vector3(-0.06f, 0, 0), views[1].MultiplyPoint(leftEye)) < 1e-4f);
        Assert.False(Shader.IsKeywordEnabled("STEREO_MULTIVIEW_ON"));
    }

    [Fact]
    public void FoveatedModeGivesEachEyeItsOwnTexture()
    {
        // Foveated mode needs this mobile property as well as a quality other than off; Modes
        // below shows the same rule.
        Host.SetSystemProperty("hvr.imm.mobile", "enable");
        GameObject rig = TestHost.BuildRig(m => TestHost.Set(m, "PartitionedRenderingStatus", HVRRenderMgrCore.foveatedAreaStatus._middleQuality));
        Host.Step(12);

        Camera left = Eye(rig, "Left Foveated Camera"), right = Eye(rig, "Right Foveated Camera");
        // For middle quality the test expects 40 as the second argument of the foveated init
        // message.
        Assert.Contains(HVRDevice.Messages(Msg.InitRenderThreadFoveated), c => (int)c.Args[1] == 40);
        Assert.Equal(1080, left.targetTexture.width);
        // Each eye gets its own 1080-wide texture, and the right one is rendered and submitted
        // with its own end-frame message.
        Assert.NotSame(left.targetTexture, right.targetTexture);
        Assert.True(right.targetTexture.m_RenderCount > 0);
        Assert.NotEmpty(HVRDevice.Messages(Msg.RightEyeFoveatedEndFrame));
        Matrix4x4[] p = Shader.GetGlobalMatrixArray("unity_StereoMatrixP");
        // The left projection's m00 is larger than the right's, so the two eyes get different
        // projection matrices.
        Assert.True(p[0].m00 > p[1].m00);
    }

    /// <summary>
    /// Resets, sets the helmet, SDK version and optional mobile property, then builds without
    /// stepping. It reports the modes the manager chose from its static flags: "single",
    /// "foveated", "singlefoveated" or "" for neither.
    /// </summary>
    static string Modes(HelmetModel helmet, bool singlePass, HVRRenderMgrCore.foveatedAreaStatus foveated, bool mobile, string sdk = "v3.0.0.30")
    {
        TestHost.Reset();
        HVRDevice.Helmet = helmet;
        HVRDevice.SdkVersion = sdk;
        if (mobile)
        {
            Host.SetSystemProperty("hvr.imm.mobile", "enable");
        }
        TestHost.BuildRig(m =>
        {
            TestHost.Set(m, "singlePass", singlePass);
            TestHost.Set(m, "PartitionedRenderingStatus", foveated);
        });
        return (HVRRenderMgrCore.mIsSinglePass ? "single" : "") + (HVRRenderMgrCore.mIsFoveatedMode ? "foveated" : "");
    }

    [Fact]
    public void HelmetGenerationDecidesSinglePassAndFoveatedModes()
    {
        var off = HVRRenderMgrCore.foveatedAreaStatus._off;
        var low = HVRRenderMgrCore.foveatedAreaStatus._lowQuality;
        // Single pass is granted only on the second-generation helmet and is dropped once a
        // foveated quality is set. Foveated mode then turns on only when the mobile property is
        // set.
        Assert.Equal("single", Modes(HelmetModel.HVR_HELMET_SECOND_GEN, true, off, false));
        Assert.Equal("", Modes(HelmetModel.HVR_HELMET_FIRST_GEN, true, off, false));
        Assert.Equal("", Modes(HelmetModel.HVR_HELMET_SECOND_GEN, true, low, false));
        Assert.Equal("foveated", Modes(HelmetModel.HVR_HELMET_SECOND_GEN, true, low, true));
    }

    [Fact]
    public void FoveatedTextureSizeComesFromTheQualityOrTheDebugProperties()
    {
        // Low quality gives a foveated width of 720, and high quality gives a height of 1280.
        Modes(HelmetModel.HVR_HELMET_UNKNOWN, false, HVRRenderMgrCore.foveatedAreaStatus._lowQuality, false);
        Assert.Equal(720, HVRRenderMgrCore.mFoveatedTextureW);
        Modes(HelmetModel.HVR_HELMET_UNKNOWN, false, HVRRenderMgrCore.foveatedAreaStatus._highQuality, false);
        Assert.Equal(1280, HVRRenderMgrCore.mFoveatedTextureH);

        TestHost.Reset();
        // With the debug property set, the width, height and rate properties replace the quality's
        // sizes. Rate 0.5 appears as 50 in the init message, the rate times 100.
        Host.SetSystemProperty("hvr.foveated.debug", "true");
        Host.SetSystemProperty("hvr.foveated.width", "1500");
        Host.SetSystemProperty("hvr.foveated.hight", "1400");
        Host.SetSystemProperty("hvr.foveated.rate", "0.5");
        HVRDevice.Helmet = HelmetModel.HVR_HELMET_UNKNOWN;
        TestHost.BuildRig(m => TestHost.Set(m, "PartitionedRenderingStatus", HVRRenderMgrCore.foveatedAreaStatus._lowQuality));
        Host.Step(12);
        Assert.Equal(new[] { 1500, 1400 }, new[] { HVRRenderMgrCore.mFoveatedTextureW, HVRRenderMgrCore.mFoveatedTextureH });
        Assert.Contains(HVRDevice.Messages(Msg.InitRenderThreadFoveated), c => (int)c.Args[1] == 50);

        Assert.Equal("", Modes(HelmetModel.HVR_HELMET_UNKNOWN, false, HVRRenderMgrCore.foveatedAreaStatus._lowQuality, false, "v3.0.0.26"));
    }

    [Fact]
    public void NewSizeReallocatesTheEyeTexturesAndReleasesTheOldOnesFourFramesLater()
    {
        GameObject rig = TestHost.BuildRig();
        Host.Step(2);
        RenderTexture old = Eye(rig, "Left Camera").targetTexture;
        // A 1501 by 1601 request is sent to the plugin as (1600, 1500) two steps later, each value
        // rounded down and in the reverse order of the call.
        HVRRenderMgrCore.SetUpdateTextureSize(1501, 1601);
        Host.Step(2);
        Assert.Contains(HVRDevice.Calls, c => c.Name == "HVR_SetEyeParms" && (int)c.Args[0] == 1600 && (int)c.Args[1] == 1500);
        // Five steps after the request the camera already uses the new 1600-wide texture while the
        // old one still exists. It is released on the next step, so the old texture outlives the
        // swap.
        Host.Step(3);
        Assert.True(old.IsCreated());
        Assert.Equal(1600, Eye(rig, "Left Camera").targetTexture.width);
        Host.Step();
        Assert.False(old.IsCreated());
    }

    [Fact]
    public void SizesAreClampedAndSmallRequestsIgnored()
    {
        // A resolution scale of 2 already produces 2048 during the build, before any step.
        TestHost.BuildRig(m => TestHost.Set(m, "renderResolutionScale", 2f));
        Assert.Contains(HVRDevice.Calls, c => c.Name == "HVR_SetEyeParms" && (int)c.Args[0] == 2048);
        Host.Step(2);
        // A request above the limit is clamped to 4096 by 4096.
        HVRRenderMgrCore.SetUpdateTextureSize(5000, 5001);
        Host.Step(2);
        Assert.Equal("HVR_SetEyeParms(4096, 4096)", HVRDevice.Calls.Last(c => c.Name == "HVR_SetEyeParms").ToString());
        HVRDevice.Calls.Clear();
        // A 100 by 3000 request sends no eye parameters within three steps, so requests with a
        // side that small are dropped.
        HVRRenderMgrCore.SetUpdateTextureSize(100, 3000);
        Host.Step(3);
        Assert.DoesNotContain(HVRDevice.Calls, c => c.Name == "HVR_SetEyeParms");
    }

    [Fact]
    public void FoveatedRequestsAreCappedAndShrunkUnderAThermalWarning()
    {
        // No rig is built; the static fields are set directly. In foveated mode a 1280 request is
        // capped to the 1080 foveated size and a 720 request passes unchanged. Thermal warning
        // level 2 turns a 1000 request into 710.
        HVRRenderMgrCore.mIsFoveatedMode = true;
        HVRRenderMgrCore.mFoveatedTextureW = 1080;
        HVRRenderMgrCore.mFoveatedTextureH = 1080;
        HVRRenderMgrCore.SetUpdateTextureSize(1280, 1280);
        Assert.Equal(1080, HVRRenderMgrCore.m_UpdateWidth);
        HVRRenderMgrCore.SetUpdateTextureSize(720, 720);
        Assert.Equal(720, HVRRenderMgrCore.m_UpdateHeight);
        Host.SetSystemProperty("sys.thermal.vr_warning_level", "2");
        HVRRenderMgrCore.SetUpdateTextureSize(1000, 1000);
        Assert.Equal(710, HVRRenderMgrCore.m_UpdateWidth);
    }

    [Fact]
    public void SkyboxTurnsOnWithAMaterialOffToSolidColourAndIsRefusedWithout()
    {
        GameObject rig = TestHost.BuildRig();
        Host.Step();
        Camera left = Eye(rig, "Left Camera");
        Material sky = new Material((Shader)null);
        // With a material, UseSkyBox returns true, and on the next step the eye uses Skybox clear
        // with that material on its Skybox component.
        Assert.True(HVRCamCore.UseSkyBox(true, sky));
        Host.Step();
        Assert.Equal(CameraClearFlags.Skybox, left.clearFlags);
        Assert.Same(sky, left.GetComponent<Skybox>().material);
        // Turning the skybox off switches the eyes to solid colour. Asking for it without a
        // material returns false and leaves solid colour in place.
        Assert.True(HVRCamCore.UseSkyBox(false));
        Host.Step();
        Assert.Equal(CameraClearFlags.SolidColor, Eye(rig, "Right Camera").clearFlags);
        Assert.False(HVRCamCore.UseSkyBox(true));
        Host.Step();
        Assert.Equal(CameraClearFlags.SolidColor, left.clearFlags);
    }
}
