/*
 * Checks the SDK's remaining behaviours through the test host. These cover extra cameras tied to
 * an eye, on-screen frame-rate and performance text chosen by the hvr.unity.prop system property,
 * DFX queries that return the scene and controller hits as JSON, HvrApi handles forwarding to the
 * device, and quitting when the glasses are unusable. Ask runs a DFX query on a worker task while
 * this thread keeps stepping frames. Child walks the returned JSON tree by name.
 */
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using HVRCORE;
using UnityEngine;
using Xunit;

/// <summary>The SDK's other jobs on the headset stand-in.</summary>
public class SdkTests
{
    /// <summary>
    /// Each test starts from reset host and device state, including the extra-camera container that
    /// ExtraCameraTakesItsEyesView... inspects.
    /// </summary>
    public SdkTests()
    {
        TestHost.Reset();
    }

    [Fact]
    public void ExtraCameraTakesItsEyesViewSplitsTheLayersAndFollowsTheEye()
    {
        GameObject rig = null, ext = null;
        Camera cam = null;
        Host.BuildScene(() =>
        {
            // The rig is built by hand so the extra camera is already a child when
            // HVRRenderMgrCore starts. Layer 5 is the only layer in its culling mask.
            rig = new GameObject("HVRCamera");
            rig.AddComponent<HVRRenderMgrCore>();
            ext = new GameObject("UI Camera");
            ext.transform.SetParent(rig.transform);
            cam = ext.AddComponent<Camera>();
            cam.cullingMask = 1 << 5;
            TestHost.Set(ext.AddComponent<HVRExtCamCore>(), "eyeType", HVRExtCamCore.EyeType.rightEye);
        });
        // After two steps the extra camera has the eye's 95 degree field of view. The right eye
        // clears depth only and no longer draws layer 5, and the extra camera is registered at
        // index 0.
        Host.Step(2);
        Camera right = rig.transform.Find("Right Camera").GetComponent<Camera>();
        Assert.Equal(95f, cam.fieldOfView);
        Assert.Equal(CameraClearFlags.Depth, right.clearFlags);
        Assert.Equal(0, right.cullingMask & (1 << 5));
        Assert.Same(cam, HVRExtCamContainer.GetExtCamera(0).mCamera);

        // After the head moves, the extra camera copies the right eye's local position and renders
        // into the same texture.
        HVRDevice.HelmetPosition = new Vector3(0, 2, 0);
        Host.Step();
        Assert.Equal(right.transform.localPosition, ext.transform.localPosition);
        Assert.Same(right.targetTexture, cam.targetTexture);
        // Destroying the object unregisters it, leaving the container empty.
        Object.DestroyImmediate(ext);
        Assert.Equal(0, HVRExtCamContainer.GetNums());
    }

    [Fact]
    public void FpsPropertyShowsTheVersionAndFrameRates()
    {
        // Property 1 shows the SDK version followed by positive Submit and SecRender counts. Sixty
        // steps let both counters become non-zero.
        Host.SetSystemProperty("hvr.unity.prop", "1");
        TestHost.BuildRig();
        Host.Step(60);
        Assert.Contains(Host.ScreenText(), s => System.Text.RegularExpressions.Regex.IsMatch(s, @"^v3\.0\.0\.30\n Submit:[1-9]\d*\n SecRender:[1-9]\d*$"));
    }

    [Fact]
    public void PerformanceOverlayShowsTheDeviceAndTogglesWithBackPlusTrigger()
    {
        // Property 3 with thermal level 3 shows the version, the left controller's yaw, the
        // thermal level and the primary resolution, without the property-1 frame-rate block.
        Host.SetSystemProperty("hvr.unity.prop", "3");
        Host.SetSystemProperty("sys.thermal.vr_warning_level", "3");
        HVRDevice.Left.Rotation = Quaternion.Euler(0, 90, 0);
        TestHost.BuildRig();
        Host.Step(15);
        var shown = Host.ScreenText();
        Assert.Contains("Version: v3.0.0.30", shown);
        Assert.Contains("Controller: 90.0°", shown);
        Assert.Contains("ThermalLevel: 3", shown);
        Assert.Contains("PriRes: 1080×1080", shown);
        Assert.DoesNotContain(shown, s => s.Contains("Submit:") && s.StartsWith("v3"));

        // Holding back and trigger together in the same frame hides the overlay.
        HVRDevice.Left.SetPressed(ButtonType.ButtonBack, true);
        HVRDevice.Left.SetPressed(ButtonType.ButtonTrigger, true);
        Host.Step();
        Assert.DoesNotContain("Version: v3.0.0.30", Host.ScreenText());

        // Only the left controller connected: the overlay shows it.
        TestHost.Reset();
        Host.SetSystemProperty("hvr.unity.prop", "2");
        HVRDevice.Right.Available = false;
        HVRDevice.Left.Rotation = Quaternion.Euler(0, 45, 0);
        TestHost.BuildRig();
        Host.Step(15);
        Assert.Contains("Controller: 45.0°", Host.ScreenText());
    }

    /// <summary>
    /// The query runs on a worker task while this thread steps a frame each time a 1 ms wait times
    /// out, so a query answered during frame processing can finish. Result is read only after the
    /// task completes.
    /// </summary>
    static string Ask(string key)
    {
        Task<string> answer = Task.Run(() => Host.AskDfx(key));
        while (!answer.Wait(1))
        {
            Host.Step();
        }
        return answer.Result;
    }

    /// <summary>
    /// Returns the first child with that name. First throws when there is none, which fails the
    /// test.
    /// </summary>
    static JsonElement Child(JsonElement item, string name)
    {
        return item.GetProperty("child").EnumerateArray().First(e => e.GetProperty("name").GetString() == name);
    }

    [Fact]
    public void DfxGivesTheSceneTreeAndWhatAControllerPointsAt()
    {
        // The property is set inside the StartGame callback so it is in place before the game
        // starts.
        TestHost.StartGame(() => Host.SetSystemProperty("hvr.unity.prop", "4"));
        Host.Press(KeyCode.C);
        Host.Press(KeyCode.N);
        Host.Step();

        // Quotes and brackets in the name exercise escaping in the JSON output. The German
        // culture, which uses decimal commas, checks that positions are written with decimal
        // points.
        GameObject sign = new GameObject("Sign \"A\" [1]");
        sign.transform.SetParent(GameObject.Find("HVRCamera").transform, false);
        sign.transform.localPosition = new Vector3(1500, 0, 0);
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        string json;
        // The culture is restored in finally, so a failed query cannot leave later tests running
        // in de-DE.
        try { json = Ask("getAllGameObjects"); } finally { CultureInfo.CurrentCulture = culture; }
        JsonElement all = JsonDocument.Parse(json).RootElement.GetProperty("GameObjects");
        JsonElement rig = all.EnumerateArray().Single(e => e.GetProperty("name").GetString() == "HVRCamera");
        Assert.Equal("(1500.000,1.200,0.000)", Child(rig, "Sign \"A\" [1]").GetProperty("position").GetString());
        Assert.Equal(new[] { "Center Camera", "Left Camera", "Right Camera" }, rig.GetProperty("child").EnumerateArray().Select(e => e.GetProperty("name").GetString()).Take(3));
        // Eye cameras have no children, and their entries omit the child array entirely.
        Assert.False(rig.GetProperty("child")[1].TryGetProperty("child", out _));
        Assert.Contains(all.EnumerateArray(), e => e.GetProperty("name").GetString() == "MissWall" && e.GetProperty("collider").GetString() == "True");
        JsonElement home = all.EnumerateArray().Single(e => e.GetProperty("name").GetString() == "Panel_GameHome(Clone)");
        // The song list items are checked by the text of their Name child and the image of their
        // BG child.
        JsonElement[] songs = Child(Child(home, "ChooseMusic"), "Content").GetProperty("child").EnumerateArray().ToArray();
        Assert.Equal(new[] { "Dip", "Spark" }, songs.Select(i => Child(i, "Name").GetProperty("text").GetString()));
        Assert.All(songs, i => Assert.Equal("UnityWhite", Child(i, "BG").GetProperty("image").GetString()));

        // Turning the left controller to 180 degrees yaw points it at MissWall. An unknown handler
        // name and a controller that hits nothing return the two error objects.
        HVRDevice.Left.Rotation = Quaternion.Euler(0, 180, 0);
        Host.Step();
        Assert.Equal("MissWall", JsonDocument.Parse(Ask("getHandlerHit HVRLeftController")).RootElement.GetProperty("name").GetString());
        Assert.Equal("{\"error\":\"handler not found\"}", Ask("getHandlerHit Nobody"));
        Assert.Equal("{\"error\":\"object not hit\"}", Ask("getHandlerHit HVRRightController"));
    }

    [Fact]
    public void HvrApiPassesEachCallToTheDevice()
    {
        // Each HvrApi handle forwards to the device. Controller index 2 returns the left
        // controller, and the three calls are recorded in order with their arguments.
        HelmetModel helmet = HelmetModel.HVR_HELMET_UNKNOWN;
        HvrApi.GetHelmetHandle().GetHelmetInfo(ref helmet);
        Assert.Equal(HelmetModel.HVR_HELMET_SECOND_GEN, helmet);
        Assert.Equal("v3.0.0.30", HvrApi.GetHvrSdkVersion());
        Assert.Same(HVRDevice.Left, HvrApi.GetControllerHandle().GetControllerByIndex(2));
        Assert.NotNull(HvrApi.GetGazingHandle());
        Assert.NotNull(HvrApi.GetRenderHandle());
        HvrApi.JumpToAppMarketDetail("com.example", true);
        HvrApi.EnableSvsEffect(true);
        HvrApi.EnableHiAnalytics(false);
        Assert.Equal(new[] { "JumpToAppMarketDetail(com.example, True)", "EnableSvsEffect(True)", "HVR_Android_EnableHiAnalytics(False)" }, HVRDevice.Calls.Select(c => c.ToString()));
    }

    /// <summary>
    /// Each language case expects the matching connect-glasses text from HVRDefCore.
    /// </summary>
    [Theory]
    [InlineData(SystemLanguage.ChineseSimplified, HVRDefCore.m_text_connectVRGlass_zh)]
    [InlineData(SystemLanguage.ChineseTraditional, HVRDefCore.m_text_connectVRGlass_tc)]
    [InlineData(SystemLanguage.English, HVRDefCore.m_text_connectVRGlass_en)]
    public void GlassesOutsideVRModeAlertInTheSystemLanguageAndQuit(SystemLanguage language, string alert)
    {
        // With sensor container 0 and VR mode off, the only screen text after one step is the
        // alert, and a quit is requested.
        HVRDevice.SensorContainer = 0;
        Host.VRMode = false;
        Host.Language = language;
        TestHost.BuildRig();
        Host.Step();
        Assert.Equal(new[] { alert }, Host.ScreenText());
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void GlassesDisconnectQuits()
    {
        // In VR mode there is no quit at start. A disconnect then requests a quit at once, without
        // a further step.
        HVRDevice.SensorContainer = 0;
        TestHost.BuildRig();
        Host.Step();
        Assert.False(Host.QuitRequested);
        HVRDevice.Disconnect();
        Assert.True(Host.QuitRequested);
    }
}
