/*
 * Drives single game components outside the full game flow. Each test either builds a small scene
 * through Host.BuildScene or takes a singleton, then advances host frames with Step, Run, Press or
 * Hold. It then reads component state, Host.Log or the screen text. The constructor resets the
 * host before every test, so singletons, the log and ParameterData statics do not carry from one
 * test to the next unless a test sets them itself. Playing counts the sound manager's child
 * AudioSources that are playing a clip named after a SoundType, and the sound tests use it to see
 * what PlaySound did.
 */
using System;
using System.IO;
using System.Linq;
using HVRCORE;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;

/// <summary>The game's other jobs, each on scene objects stepped by the host.</summary>
public class GamePartsTests
{
    public GamePartsTests()
    {
        // xUnit creates a new instance for each test method, so this reset runs once before every
        // test.
        TestHost.Reset();
    }

    static int Playing(BGSoundManager sound, SoundType type)
    {
        // A clip counts only if its name spells the SoundType member exactly, because the match is
        // against the enum's ToString.
        return Enumerable.Range(0, sound.transform.childCount).Select(i => sound.transform.GetChild(i).GetComponent<AudioSource>()).Count(s => s.isPlaying && s.clip.name == type.ToString());
    }

    [Fact]
    public void SoundManagerPlaysPausesAndStopsTheMusicMutesOnlyItAndKeeps25EffectSources()
    {
        // This name is the clip name PlayBGM is expected to load, as the first assertion checks.
        ParameterData.songName = "DIP";
        BGSoundManager sound = Singleton<BGSoundManager>.Instance;
        AudioSource music = sound.GetComponent<AudioSource>();
        sound.PlayBGM(BGMType.BGMSound);
        // One second of host time with the music playing moves the clip position to 1.0, within
        // two decimal places.
        Host.Run(1f);
        Assert.Equal("DIP", music.clip.name);
        Assert.Equal(1f, music.time, 2);
        sound.PauseBg();
        // While paused, a further second of host time leaves the position at 1.0.
        Host.Run(1f);
        Assert.Equal(1f, music.time, 2);
        sound.ContiueBg();
        Host.Run(0.5f);
        // After resuming, 0.5 s more gives 1.0 + 0.5 = 1.5, read through audiotime rather than the
        // source's time.
        Assert.Equal(1.5f, sound.audiotime(), 2);
        sound.Mute = true;
        sound.BgVolume = 0.3f;
        // Mute and BgVolume reach the music source only; the first pooled effect source, child 0,
        // stays unmuted.
        Assert.Equal(new object[] { true, 0.3f, false }, new object[] { music.mute, music.volume, sound.transform.GetChild(0).GetComponent<AudioSource>().mute });
        sound.StopBGM();
        // Stopping clears the clip rather than only halting playback.
        Assert.Null(music.clip);
        // Twenty-six requests go to a pool of 25 effect sources. The first 25 start, and the 26th
        // finds no free source, so it logs the error while the 25 keep playing.
        for (int i = 0; i < 26; i++)
        {
            sound.PlaySound(SoundType.AudioHit);
        }
        Assert.Equal(25, Playing(sound, SoundType.AudioHit));
        Assert.Contains("Error: No audiosource available.", Host.Log);
    }

    [Fact]
    public void TTTTesrStepsToTheNextSoundOnFAndPlaysTheMissSoundOnG()
    {
        MeshRenderer plane = null;
        Host.BuildScene(() =>
        {
            plane = new GameObject("Plane").AddComponent<MeshRenderer>();
            // The plane is handed to TTTTesr inside the scene build, before its first frame, so
            // its start-up can colour it.
            new GameObject("TTTTesr").AddComponent<TTTTesr>().planeQuie = plane.gameObject;
        });
        Host.Step();
        BGSoundManager sound = Singleton<BGSoundManager>.Instance;
        // One frame is enough for the plane to turn red and for one AudioHit to be playing, with
        // no key pressed yet.
        Assert.Equal(Color.red, plane.material.color);
        Assert.Equal(1, Playing(sound, SoundType.AudioHit));
        // F starts one AudioHitMiss and G a second one, each on its own pooled source, so the
        // count goes from 1 to 2.
        Host.Press(KeyCode.F);
        Assert.Equal(1, Playing(sound, SoundType.AudioHitMiss));
        Host.Press(KeyCode.G);
        Assert.Equal(2, Playing(sound, SoundType.AudioHitMiss));
    }

    [Fact]
    public void EffectAppearsAtThePivotPlusOffsetOnItOrBesideIt()
    {
        BGEffectManager effects = Singleton<BGEffectManager>.Instance;
        // The manager is initialised explicitly before any effect is requested.
        effects.InitSingleton();
        Transform holder = new GameObject("Holder").transform;
        // Doubling the holder's scale makes the parent and scale checks below sensitive to which
        // transform the effect hangs under.
        holder.localScale = Vector3.one * 2;
        Transform pivot = new GameObject("Pivot").transform;
        pivot.SetParent(holder);
        pivot.position = new Vector3(1, 2, 3);
        GameObject on = effects.PlayEffect("EffectLibrary1", pivot, Vector3.up, 1, true);
        Assert.Same(pivot, on.transform.parent);
        // With the last argument true, the effect goes under the pivot at pivot plus offset:
        // (1,2,3) + (0,1,0) = (1,3,3). Its local scale stays at one.
        Assert.Equal(new Vector3(1, 3, 3), on.transform.position);
        Assert.Equal(Vector3.one, on.transform.localScale);
        // Without that flag the effect is parented to the pivot's own parent, the holder.
        Assert.Same(holder, effects.PlayEffect("ARMsputter", pivot, Vector3.zero, 1).transform.parent);
        // An unknown name returns null and logs an error that names it, so callers must check the
        // result.
        Assert.Null(effects.PlayEffect("Nothing", Vector3.zero, Vector3.zero, 1));
        Assert.Contains("Error: No this effect,Nothing", Host.Log);
    }

    [Fact]
    public void PSavesA1920By1080PngFromCamera1()
    {
        TestHost.StartGame();
        // The test creates the output folder itself before pressing P.
        Directory.CreateDirectory("D:/PHOTO");
        try
        {
            Host.Press(KeyCode.P);
            string file = Directory.GetFiles("D:/PHOTO").Single();
            // The name carries an eight-digit group and a six-digit group and ends in .jpg.png;
            // the bytes below show the content is PNG.
            Assert.Matches(@"IMG_\d{8}_\d{6}\.jpg\.png$", file);
            byte[] png = File.ReadAllBytes(file);
            // These are the first four bytes of the PNG signature.
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
            // PNG stores width and height as big-endian four-byte fields at offsets 16 and 20.
            // Reading only their low two bytes is enough here, because 1920 and 1080 are both
            // below 65536.
            Assert.Equal(new[] { 1920, 1080 }, new[] { (png[18] << 8) | png[19], (png[22] << 8) | png[23] });
        }
        finally
        {
            Directory.Delete("D:", true);
        }
    }

    [Fact]
    public void TheSongsBandsRaiseTheStageAndTheWaterAndSilenceLetsThemSink()
    {
        // Reaches a round through C, N, a frame for the list to build, the second song item, M and
        // J.
        TestHost.StartGame();
        Host.Press(KeyCode.C);
        Host.Press(KeyCode.N);
        Host.Step();
        Host.Click("Item(Clone)", 2);
        Host.Press(KeyCode.M);
        Host.Press(KeyCode.J);
        // The round's song, silent as shipped, gets two tones: in spectrum bins 1 and 10.
        AudioClip song = Singleton<BGSoundManager>.Instance.GetComponent<AudioSource>().clip;
        // Each tone has amplitude 0.4, so the sum never exceeds 0.8 in magnitude and stays inside
        // the [-1, 1] sample range.
        song.SetData(Enumerable.Range(0, song.samples).Select(i => 0.4f * Mathf.Sin(2 * Mathf.PI * i / 1024f) + 0.4f * Mathf.Sin(2 * Mathf.PI * 10 * i / 1024f)).ToArray(), 0);
        Host.Run(1f);
        Transform stage = GameObject.Find("Stage").transform;
        Material water = GameObject.Find("Water").GetComponent<Renderer>().material;
        // The highest local y among the eight stage children stands for how far the bands have
        // lifted the stage.
        float top = Enumerable.Range(0, 8).Max(i => stage.GetChild(i).localPosition.y);
        float wave = water.GetFloat("_wave_power");
        // Both values must pass 0.5 after one second of the tones; they go into the failure
        // message.
        Assert.True(top > 0.5f && wave > 0.5f, top + " " + wave);
        // T pauses and Home leaves the round. After two seconds of silence, both values must fall
        // below a quarter of their peaks.
        Host.Press(KeyCode.T);
        Host.Click("Home");
        Host.Run(2f);
        Assert.True(Enumerable.Range(0, 8).Max(i => stage.GetChild(i).localPosition.y) < top / 4);
        Assert.True(water.GetFloat("_wave_power") < wave / 4);
    }

    [Fact]
    public void ReadLitJsonShowsTheModulesAndRhythmRows()
    {
        Host.BuildScene(() => new GameObject("Reader").AddComponent<ReadLitJson>());
        // The reader loads during its first frame: 9 modules and 8 rhythm rows, one of which
        // appears on screen.
        Host.Step();
        Assert.Equal(new[] { 9, 8 }, new[] { ParameterData.modules.Count, ParameterData.rhythms.Count });
        Assert.Contains("1    1    0", Host.ScreenText());
    }

    [Fact]
    public void ReadDataParamReadsTheSongsFolder()
    {
        ParameterData.filebao = "100101_Spark";
        // Modules is cleared first, so the counts below can only come from this reader reading the
        // 100101_Spark folder.
        ParameterData.modules = null;
        Host.BuildScene(() => new GameObject("Reader").AddComponent<ReadDataParam>());
        Host.Step();
        Assert.Equal(new[] { 9, 8 }, new[] { ParameterData.modules.Count, ParameterData.rhythms.Count });
        Assert.Contains("9  1   1", Host.ScreenText());
        Assert.Contains("8", Host.ScreenText());
    }

    [Fact]
    public void GameControllerSpawnsEachRowsModelsOneSecondApart()
    {
        GameController controller = null;
        Host.BuildScene(() =>
        {
            PointCrontroller points = new GameObject("Points").AddComponent<PointCrontroller>();
            // Twelve spawn points start at the origin; P1 is moved to (1,0,9) so a spawn there can
            // be told apart from the rest.
            points.Points = Enumerable.Range(0, 12).Select(i => new GameObject("P" + i).transform).ToArray();
            points.Points[1].position = new Vector3(1, 0, 9);
            GameObject model = new GameObject("Model");
            model.SetActive(false);
            controller = new GameObject("GameController").AddComponent<GameController>();
            controller.pointCrontroller = points;
            controller.Models = new[] { model.transform };
            controller.Shuju = new GameObject("Shuju").AddComponent<Text>();
        });
        Host.Step();
        // On its first frame the controller writes a status line that starts with this prefix into
        // Shuju.
        Assert.StartsWith("数据+Awake读取", controller.Shuju.text);
        // 1.05 s covers two spawns one second apart, at 0 s and at 1 s. So two clones exist, and
        // one of them stands at P1.
        Host.Run(1.05f);
        Transform[] spawned = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == "Model(Clone)").ToArray();
        Assert.Equal(2, spawned.Length);
        Assert.Contains(spawned, t => t.position == new Vector3(1, 0, 9));
    }

    [Fact]
    public void FpsCounterAndBugTestShowTheirCounts()
    {
        Text fps = null, bugs = null;
        Host.BuildScene(() =>
        {
            fps = new GameObject("FPS").AddComponent<Text>();
            fps.gameObject.AddComponent<FPSCounter>().text = fps;
            bugs = new GameObject("Bugs").AddComponent<Text>();
            bugs.gameObject.AddComponent<BugTest>();
        });
        Host.Run(1.2f);
        // The host steps at 30 frames per second, so after 1.2 s the counter reads 30 fps to
        // within one; the text is parsed with the invariant culture.
        Assert.Equal(30f, float.Parse(fps.text.Replace(" fps", ""), System.Globalization.CultureInfo.InvariantCulture), 1);
        // BugTest.Instance is the component built above; two AddTimes calls make it show "2".
        BugTest.Instance.AddTimes();
        BugTest.Instance.AddTimes();
        Assert.Equal("2", bugs.text);
    }

    [Fact]
    public void EvePointDrawsTheBoundsOnTheMouseButtonsAndPlacesMarkersOnA()
    {
        LineRenderer line = null;
        Transform target = null;
        EvePoint eve = null;
        Host.BuildScene(() =>
        {
            GameObject box = new GameObject("Box");
            box.AddComponent<MeshRenderer>();
            // The 2×1×1 box around the origin has bounds from (-1,-0.5,-0.5) to (1,0.5,0.5).
            box.transform.localScale = new Vector3(2, 1, 1);
            eve = box.AddComponent<EvePoint>();
            line = eve.line = new GameObject("Line").AddComponent<LineRenderer>();
            target = eve.tra = new GameObject("Cup").transform;
            target.localScale = new Vector3(2, 2, 2);
            target.gameObject.AddComponent<MeshRenderer>();
            new GameObject("Base").transform.SetParent(target, false);
            eve.prefab = new GameObject("Marker");
        });
        // Holding the left button turns the line on and draws the bounds as 16 points, starting at
        // corner (-1,-0.5,0.5).
        Host.Hold(KeyCode.Mouse0, true);
        Host.Step();
        Assert.True(line.enabled);
        Assert.Equal(16, line.positionCount);
        Assert.Equal(new Vector3(-1, -0.5f, 0.5f), line.GetPosition(0));
        Host.Hold(KeyCode.Mouse0, false);
        // Holding the right button instead hides the line again.
        Host.Hold(KeyCode.Mouse1, true);
        Host.Step();
        Assert.False(line.enabled);
        // A fills the Cup with six children, and the first of them holds nine markers of its own.
        Host.Press(KeyCode.A);
        Assert.Equal(6, target.childCount);
        Assert.Equal(9, target.GetChild(0).childCount);
        // The markers stand on the grid across the scaled bounds, not scaled again.
        Assert.Equal(0.8f, target.GetChild(1).position.y, 3);
        Assert.Equal(2 / 3f, target.GetChild(0).GetChild(0).position.x, 3);
        eve.parhorizontal = 1;
        eve.parVerticalNum = 2;
        // creatChild is private and reached by reflection. With parhorizontal 1 and parVerticalNum
        // 2, it puts two children on the box itself at x 0.5 and -0.5, inside its half-width of 1.
        typeof(EvePoint).GetMethod("creatChild", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(eve, null);
        Assert.Equal(new[] { 0.5f, -0.5f }, new[] { eve.transform.GetChild(0).position.x, eve.transform.GetChild(1).position.x });
    }

    [Fact]
    public void StartUpExtrasRunAsTheSceneLoads()
    {
        GameObject rig = null;
        Host.BuildScene(() =>
        {
            new GameObject("ConsolePro").AddComponent<FlyingWormConsole3.ConsoleProRemoteServer>();
            rig = new GameObject("HVRCamera");
            rig.AddComponent<HVRRenderMgrCore>();
            rig.AddComponent<CopyPost>();
        });
        // These components log during BuildScene itself, before any Step. The console server
        // reports that it is disabled in this build.
        Assert.Contains("Console Pro Remote Server is disabled in release mode, please use a Development build or define DEBUG to use it", Host.Log);
        // The last two log lines must be these two messages, in this order.
        Assert.Equal(new[] { "into Test", "no use VRDeviceUseOwnSurface" }, Host.Log.Skip(Host.Log.Count - 2));
        // After 0.2 s, each eye camera found under the rig by name carries a PostProcessLayer. Its
        // volume mask holds layer 10 alone, it is its own trigger, and it is initialised.
        Host.Run(0.2f);
        foreach (string eye in new[] { "Left Camera", "Right Camera" })
        {
            PostProcessLayer layer = rig.transform.Find(eye).GetComponent<PostProcessLayer>();
            Assert.Equal(1 << 10, layer.volumeLayer.value);
            Assert.Same(layer.transform, layer.volumeTrigger);
            Assert.True(layer.isInitialized);
        }
    }
}
