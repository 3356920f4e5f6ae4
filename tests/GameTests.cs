/*
 * Plays the whole game as a user would. The constructor starts the main scene through
 * TestHost.StartGame, and each test presses keys, clicks named buttons, moves the fake HVR
 * controllers and steps frames. It then checks ParameterData statics, the music source, spawned
 * notes and the screen text. StartRound walks the menus into a round. Spawned records each note as
 * it joins BGDataReadManager.AllBoard, finds its lane from the spawn point it stands at, and
 * stamps the music time. Beatmap parses the same StreamingAssets JSON, so spawned notes can be
 * compared with the file row by row. Shown drops the fps readout so text comparisons do not depend
 * on it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HVRCORE;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Xunit;

/// <summary>The game's jobs in the main scene, built by the example's scene code and driven as a user would.</summary>
public class GameTests
{
    public GameTests()
    {
        TestHost.StartGame();
    }

    static string[] Shown()
    {
        return Host.ScreenText().Where(s => !s.EndsWith(" fps")).ToArray();
    }

    static AudioSource Music()
    {
        // The music plays on the sound manager's own AudioSource; the pooled effect sources are
        // its children.
        return Singleton<BGSoundManager>.Instance.GetComponent<AudioSource>();
    }

    /// <summary>Whether one of the 25 effect sources is playing that sound.</summary>
    static bool Playing(SoundType sound)
    {
        Transform pool = Singleton<BGSoundManager>.Instance.transform;
        return Enumerable.Range(0, pool.childCount).Select(i => pool.GetChild(i).GetComponent<AudioSource>()).Any(s => s.isPlaying && s.clip.name == sound.ToString());
    }

    /// <summary>Song list, the n-th song and a difficulty, the sword panel, then J: a round.</summary>
    static void StartRound(int song = 1, string difficulty = "NORMAL")
    {
        Host.Press(KeyCode.C);
        Host.Press(KeyCode.N);
        // The Step lets the song list build its items before one is clicked.
        Host.Step();
        Host.Click("Item(Clone)", song);
        Host.Click(difficulty);
        Host.Press(KeyCode.M);
        Host.Press(KeyCode.J);
    }

    /// <summary>A beatmap file's notes: row, lane (slot - 1) and module id, in the order of rows and lanes.</summary>
    static List<(int row, int lane, int module)> Beatmap(string file)
    {
        List<(int row, int lane, int module)> notes = new List<(int row, int lane, int module)>();
        // The file is an array of row objects, and each property whose name starts with ModuleId
        // is one slot.
        System.Text.Json.JsonElement rows = System.Text.Json.JsonDocument.Parse(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, file))).RootElement;
        for (int row = 0; row < rows.GetArrayLength(); row++)
        {
            foreach (System.Text.Json.JsonProperty slot in rows[row].EnumerateObject().Where(p => p.Name.StartsWith("ModuleId")))
            {
                // Substring(8) removes the eight letters of ModuleId, leaving the slot number, so
                // ModuleId3 becomes lane 2.
                notes.Add((row, int.Parse(slot.Name.Substring(8)) - 1, slot.Value.GetInt32()));
            }
        }
        // Spawn order is expected to follow this order, row first and then lane.
        return notes.OrderBy(n => n.row).ThenBy(n => n.lane).ToList();
    }

    /// <summary>
    /// Steps that long, or until Gameover, adding each note of the board (from index board on) as
    /// it spawns: the row being read, the lane whose spawn point it stands at, its module id and
    /// the song's time.
    /// </summary>
    static void Spawned(List<(int row, int lane, int module, float at)> notes, float seconds, int board = 0)
    {
        BGDataReadManager reader = Singleton<BGDataReadManager>.Instance;
        // The loop runs seconds × 30 frames, the host's step rate, and stops early once Gameover
        // is set, so a long budget ends with the round.
        for (int f = 0; f < seconds * 30 && !ParameterData.Gameover; f++)
        {
            Host.Step();
            // Skips the entries already recorded after index board. With board 10 and 3 recorded,
            // it starts at index 13.
            for (int i = board + notes.Count; i < reader.AllBoard.Count; i++)
            {
                Vector3 at = reader.AllBoard[i].transform.position;
                // StartId is taken as the note's row when the note appears. FindIndex gives -1 if
                // no spawn point matches exactly, and the name parses as the module id.
                notes.Add((reader.StartId, System.Array.FindIndex(reader.pointCrontroller.Points, p => p.position == at), int.Parse(reader.AllBoard[i].name), Music().time));
            }
        }
    }

    [Fact]
    public void StartLoadsTheDataAndOpensTheHomePanel()
    {
        Assert.Equal(new[] { "Notice 1/3: play standing in a clear space.", "Previous", "Next", "I know" }, Shown());
        // Start-up loads 9 modules, 2 music entries and 3 score entries, and registers 9
        // orientation templates.
        Assert.Equal(new[] { 9, 2, 3 }, new[] { ParameterData.modules.Count, ParameterData.musicDatas.Count, ParameterData.gamescores.Count });
        Assert.Equal(new Color(1, 64 / 255f, 64 / 255f), BgPainting_ColorControl.GetBGColor(0));
        Assert.Equal(9, Singleton<BGOrientationManager>.Instance.m_orientationAll.Count);
        Assert.NotNull(GameObject.Find("Scene001(Clone)"));
        Assert.NotNull(UnityEngine.EventSystems.EventSystem.current);
    }

    [Fact]
    public void HomeMenuShowsTheNoticeUntilIKnowThenTheWarning()
    {
        // O moves to the next notice and Previous goes back.
        Host.Press(KeyCode.O);
        Assert.Equal("Notice 2/3: keep the controller straps on.", Shown()[0]);
        Host.Click("Previous");
        Assert.Equal("Notice 1/3: play standing in a clear space.", Shown()[0]);
        // IKnow stores IsFirst = 1 in PlayerPrefs and moves on to the warning; B opens the how-to
        // text and V returns.
        Host.Click("IKnow");
        Assert.Equal(1, PlayerPrefs.GetInt("IsFirst"));
        Assert.Equal("Warning: mind the space around you.", Shown()[0]);
        Host.Press(KeyCode.B);
        Assert.Equal("How to play: cut each note from the side its arrow shows.", Shown()[0]);
        Host.Press(KeyCode.V);
        Assert.Equal("Warning: mind the space around you.", Shown()[0]);

        // PlayerPrefs survive the reset, so a rebuilt scene skips the notice and opens on the
        // warning.
        TestHost.Reset();
        Host.BuildScene(MainScene.Build);
        Host.Step();
        Assert.Equal("Warning: mind the space around you.", Shown()[0]);
    }

    [Fact]
    public void SongListShowsEverySongAndChoosingOneSetsItsParameters()
    {
        Host.Press(KeyCode.C);
        Host.Press(KeyCode.N);
        Host.Step();
        Assert.Equal(new[] { "Dip", "Dip", "Flying Worm", "Spark", "Paper Moth" }, Shown().Take(5));
        Host.Click("Item(Clone)", 2);
        Assert.Equal("Spark", Shown()[0]);
        // Spark sets a 0.375 s row interval, a 20 s length, a 0.5 s delay, a 2 s move time and the
        // folder 100101_Spark.
        Assert.Equal(new object[] { 0.375f, 20f, 0.5f, 2f, "Spark", "100101_Spark", "Spark", 1 },
            new object[] { ParameterData.timeCreat, ParameterData.BgMlongTime, ParameterData.DelayTime, ParameterData.MoveTime, ParameterData.songName, ParameterData.filebao, ParameterData.songNameJson, ParameterData.chooseID });
    }

    [Fact]
    public void DifficultyPicksTheBeatmapAndMovesTheHighlight()
    {
        Host.Press(KeyCode.N);
        RectTransform highlight = (RectTransform)GameObject.Find("Highlight").transform;
        // HERD picks 2.json with the highlight at x 150, EASY picks 1.json at -150, and NORMAL
        // leaves only the .json suffix.
        Host.Click("HERD");
        Assert.Equal("2.json", ParameterData.difficaut);
        Assert.Equal(150f, highlight.anchoredPosition3D.x);
        Host.Click("EASY");
        Assert.Equal("1.json", ParameterData.difficaut);
        Assert.Equal(-150f, highlight.anchoredPosition3D.x);
        Host.Click("NORMAL");
        Assert.Equal(".json", ParameterData.difficaut);
        // M loads the default song's beatmap with the chosen suffix, 954 rows.
        Host.Press(KeyCode.M);
        Assert.Equal(954, ParameterData.rhythms.Count);
    }

    [Fact]
    public void TheChosenSwordIsOnEachHandTheLeftOneTurned()
    {
        GameObject paiMark = Object.FindObjectOfType<SwordPaiControl>().gamePai;
        Host.Press(KeyCode.M);
        Assert.Equal(954, ParameterData.rhythms.Count);
        Assert.Equal("DIP", Music().GetComponent<BGSoundManager>() != null ? ParameterData.songName : null);
        // Choosing Bang sets the sword type and hides both PaiT and the pai mark.
        Host.Click("Bang");
        Assert.Equal(SwordType.SwordBang, ParameterData.swordType);
        Assert.False(GameObject.Find("Panel_GameHome(Clone)").transform.Find("ChooseSword/PaiT").gameObject.activeSelf);
        Assert.False(paiMark.activeSelf);
        // J puts one copy on each hand, under LHandePos and RHandePos, turned 180 degrees from
        // each other and at world scale 1.
        Host.Press(KeyCode.J);
        GameObject left = BGSwordManager.Instance.LNowHandesword, right = BGSwordManager.Instance.RNowHandesword;
        Assert.Equal(new[] { "SwordBang(Clone)", "SwordBang(Clone)" }, new[] { left.name, right.name });
        Assert.Equal("LHandePos", left.transform.parent.name);
        Assert.Equal("RHandePos", right.transform.parent.name);
        Assert.Equal(180f, Quaternion.Angle(left.transform.rotation, right.transform.rotation), 2);
        Assert.Equal(1f, left.transform.lossyScale.x, 3);

        Host.Press(KeyCode.T);
        Host.Click("Home");
        Host.Press(KeyCode.M);
        Host.Click("Pai");
        Assert.True(paiMark.activeSelf);
        // Starting again after choosing Pai destroys the previous pair, which Unity's == operator
        // reports as null.
        Host.Press(KeyCode.J);
        Assert.True(left == null && right == null);
        left = BGSwordManager.Instance.LNowHandesword;
        right = BGSwordManager.Instance.RNowHandesword;
        Assert.Equal(new[] { "SwordPai(Clone)", "SwordPai(Clone)" }, new[] { left.name, right.name });
        Assert.Equal("LHandePos", left.transform.parent.name);
        Assert.Equal(180f, Quaternion.Angle(left.transform.rotation, right.transform.rotation), 2);
        Assert.Equal(1f, right.transform.lossyScale.x, 3);
    }

    [Fact]
    public void ARoundPlaysTheSongAndSpawnsEachRowOnItsBeat()
    {
        StartRound(2);
        Assert.True(Music().isPlaying);
        Assert.Equal("Spark", Music().clip.name);
        Assert.Empty(Object.FindObjectsOfType<FoucesSpeed>());
        List<(int row, int lane, int module, float at)> notes = new List<(int row, int lane, int module, float at)>();
        Spawned(notes, 0.5f);
        FoucesSpeed first = Assert.Single(Object.FindObjectsOfType<FoucesSpeed>());
        // Half a second in, the first Spark note stands at its spawn point (0.75, 0.6, 30) with
        // orientation 3.
        Assert.Equal(new Vector3(0.75f, 0.6f, 30), first.transform.position);
        Assert.Equal(3, first.OrientationID);
        Spawned(notes, 2f);
        // Two more seconds bring it to z -0.3.
        Assert.True(Vector3.Distance(new Vector3(0.75f, 0.6f, -0.3f), first.transform.position) < 1e-3f);
        Spawned(notes, 30f);
        Assert.True(ParameterData.Gameover);
        Assert.Equal(Beatmap("100101_Spark/Spark.json"), notes.Select(n => (n.row, n.lane, n.module)));
        // Row r must appear at music time DelayTime + r × timeCreat, within 40 ms, just over one
        // 30 fps frame. Row 4 is due at 0.5 + 4 × 0.375 = 2.0 s.
        Assert.All(notes, n => Assert.InRange(n.at - ParameterData.DelayTime - n.row * ParameterData.timeCreat, -0.04f, 0.04f));
        // The last row ends the game with no note left flying: each one could be hit.
        Assert.Empty(Object.FindObjectsOfType<FoucesSpeed>());
    }

    [Fact]
    public void ARoundStartedWithNoSongClickedLastsTheFirstSongAndEveryNoteCanBeHit()
    {
        Host.Press(KeyCode.C);
        Host.Press(KeyCode.N);
        Host.Click("HERD");
        Host.Press(KeyCode.M);
        Host.Press(KeyCode.J);
        // With no song clicked, the first song's clip is loaded, and its length matches
        // BgMlongTime to 0.1 s.
        Assert.Equal(ParameterData.BgMlongTime, Music().clip.length, 1);
        int start = Time.frameCount;
        List<(int row, int lane, int module, float at)> notes = new List<(int row, int lane, int module, float at)>();
        Spawned(notes, 180f);
        // Frames divided by 30 give the round's length, which must fall from 0.1 s early to 0.2 s
        // late of BgMlongTime.
        Assert.InRange((Time.frameCount - start) / 30f, ParameterData.BgMlongTime - 0.1f, ParameterData.BgMlongTime + 0.2f);
        // The HERD choice made above means DIP2.json is the beatmap compared.
        Assert.Equal(Beatmap("100100_DIP/DIP2.json").Count, notes.Count);
        Assert.Empty(Object.FindObjectsOfType<FoucesSpeed>());
    }

    [Fact]
    public void ASwordHitScoresFliesTheNoteToItsLaneAndLeavesGraffiti()
    {
        StartRound(2);
        // The right controller is placed in the first note's path, so by 2.5 s it has been cut
        // once: score, hits and combo each read 1.
        HVRDevice.Right.Position = new Vector3(0.75f, 0.2f, 0.5f);
        Host.Run(2.5f);
        Assert.Equal(new[] { 1, 1, 1 }, new[] { ParameterData.curScore, ParameterData.curBeilv, ParameterData.combo });
        // The cut note carries a TrailItem, and its FoucesSpeed is disabled while it flies.
        FoucesSpeed note = Object.FindObjectsOfType<TrailItem>().Single().GetComponent<FoucesSpeed>();
        Assert.False(note.enabled);
        Assert.NotNull(GameObject.Find("EffectLibrary1(Clone)") ?? GameObject.Find("EffectLibrary2(Clone)"));
        Assert.Equal(0.5f, HVRDevice.Right.Vibrations.Single().Amplitude);
        Assert.True(Playing(SoundType.AudioAddScore));
        Host.Run(0.6f);
        Assert.True(note == null);
        GameObject graffiti = GameObject.Find("0");
        // 0.6 s later the note is gone. Graffiti named 0 sits 0.64 left of GraffitiPoint3 at z
        // 1000, in background colour 0.
        Assert.Equal(GameObject.Find("GraffitiPoint3").transform.position.x - 0.64f, graffiti.transform.position.x, 3);
        Assert.Equal(1000f, graffiti.transform.position.z);
        Assert.Equal(BgPainting_ColorControl.GetBGColor(0), graffiti.GetComponent<Renderer>().material.GetColor("_Color"));
        Assert.NotNull(GameObject.Find("ARMsputter(Clone)"));
    }

    [Fact]
    public void BeyondAHundredGraffitiTheOldestGoes()
    {
        // HandleModuleGraffiti is private and called by reflection 102 times, with arguments
        // cycling by i.
        System.Reflection.MethodInfo paint = typeof(DynamicModule).GetMethod("HandleModuleGraffiti", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        for (int i = 0; i < 102; i++)
        {
            paint.Invoke(Singleton<DynamicModule>.Instance, new object[] { i % 12, i % 9, Color.white, i % 3 });
        }
        Host.Step();
        // Wall stays null unless pieces 0 and 1, the two oldest, are both gone, so the count check
        // then fails.
        Transform wall = GameObject.Find("0") == null && GameObject.Find("1") == null ? GameObject.Find("2").transform.parent : null;
        Assert.Equal(100, wall.childCount);
        Assert.Equal(1000.02f, wall.GetChild(0).position.z, 3);
    }

    [Fact]
    public void EscapeQuits()
    {
        Host.Press(KeyCode.Escape);
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void AMissedNoteStopsThenGoesWithTheMissSoundAndThePenalty()
    {
        StartRound(2);
        // At 2.45 s the first note is near the end of its path; the combo values are set just
        // before it is missed.
        Host.Run(2.45f);
        ParameterData.combo = 6;
        ParameterData.combofied = 3;
        FoucesSpeed first = Object.FindObjectsOfType<FoucesSpeed>().First();
        Host.Run(0.2f);
        Assert.True(first == null);
        // The miss takes combo 6 to 0 and combofied 3 to 2, and the multiplier follows to 2.
        Assert.Equal(new[] { 0, 2, 2 }, new[] { ParameterData.combo, ParameterData.combofied, ParameterData.comboParamater });
        Assert.True(Playing(SoundType.AudioHitMiss));
    }

    [Fact]
    public void HudShowsScoreComboMultiplierAndProgress()
    {
        StartRound(2);
        ParameterData.curScore = 12;
        ParameterData.comboParamater = 2;
        // Four seconds of play, the pause and 1 s more make 5 s of the 20 s round, so the slider
        // and fill read 5 / 20 = 0.25.
        Host.Run(4f);
        Host.Press(KeyCode.T);
        Host.Click("Continue");
        Host.Run(1f);
        Assert.Equal(new[] { "12 PTS", "0", "2" }, Shown());
        GameMainControl hud = Object.FindObjectOfType<GameMainControl>();
        Assert.Equal(0.25f, hud.slider.value, 2);
        Assert.Equal(0.25f, hud.m_progree.material.GetFloat("_Fill"), 2);
    }

    [Fact]
    public void PauseFreezesTheRoundContinueResumesHomeEndsIt()
    {
        StartRound(1);
        Host.Run(3f);
        Host.Press(KeyCode.T);
        Host.Step();
        // Pausing shows the song with its progress and the pause buttons, sets the time scale to 0
        // and stops the music.
        Assert.Equal(new[] { "Dip -50% COMPLETE", "0FTS", "Continue", "Home", "Quit" }, Shown());
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Music().isPlaying);
        float at = Music().time;
        // moveSpeed is set before Continue, and Continue applies it as the new time scale, 1.5.
        ParameterData.moveSpeed = 1.5f;
        Host.Click("Continue");
        Assert.Equal(1.5f, Time.timeScale);
        Host.Run(1f);
        Assert.True(Music().time > at + 0.9f);
        Host.Press(KeyCode.T);
        // Y while paused resumes without ending the round: the time scale stays 1.5 and the sword
        // stays active.
        Host.Press(KeyCode.Y);
        Host.Step();
        Assert.Equal(1.5f, Time.timeScale);
        ParameterData.moveSpeed = 1;
        Assert.False(ParameterData.Gameover);
        Assert.True(BGSwordManager.Instance.RNowHandesword.activeSelf);
        // A scene with no stage: Home still stops the music and ends the round.
        StageMusic.Instance = null;
        Host.Press(KeyCode.T);
        Host.Click("Home");
        Host.Step(2);
        // Home clears the music clip, removes every note and returns to the warning.
        Assert.Null(Music().clip);
        Assert.Empty(Object.FindObjectsOfType<FoucesSpeed>());
        Assert.Equal("Warning: mind the space around you.", Shown()[0]);
        Host.Press(KeyCode.Y);
        Host.Step();
        // Y afterwards shows a reset HUD: 0 points, combo 0 and multiplier 1.
        Assert.Equal(new[] { "0 PTS", "0", "1" }, Shown());
    }

    [Fact]
    public void ControllerBottomButtonPausesUStartsAnewAndTheTriggerQuits()
    {
        StartRound(1, "HERD");
        Host.Run(3f);
        // The bottom button is held for two frames and then released before its pause shows.
        HVRDevice.Right.SetPressed(ButtonType.BOTTOMBTN, true);
        Host.Step(2);
        HVRDevice.Right.SetPressed(ButtonType.BOTTOMBTN, false);
        Host.Step();
        Assert.Contains(" -50% COMPLETE", string.Join("|", Shown()));
        // The board count is taken before the restart, so Spawned compares only the new round's
        // notes with the start of DIP2.json.
        int board = Singleton<BGDataReadManager>.Instance.AllBoard.Count;
        Host.Press(KeyCode.U);
        Host.Press(KeyCode.U);
        Assert.Empty(Object.FindObjectsOfType<FoucesSpeed>());
        Assert.Equal(GamePanState.Playing, GameMusicWork.Instance.gState);
        Assert.NotNull(Object.FindObjectOfType<GameMainControl>());
        List<(int row, int lane, int module, float at)> notes = new List<(int row, int lane, int module, float at)>();
        Spawned(notes, 2f, board);
        // The second U drops the first one's wait: one chain reads the rows once, in order.
        Assert.Equal(Beatmap("100100_DIP/DIP2.json").Take(notes.Count), notes.Select(n => (n.row, n.lane, n.module)));
        Assert.True(notes.Count > 10);
        // The trigger requests quit on the next frame.
        HVRDevice.Right.SetPressed(ButtonType.ButtonTrigger, true);
        Host.Step();
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void UBeforeAnyBeatmapIsLoadedWaitsForOne()
    {
        Host.Press(KeyCode.C);
        // U with no beatmap loaded switches to Playing, yet no note spawns in the next second.
        Host.Press(KeyCode.U);
        Host.Run(1f);
        Assert.Equal(GamePanState.Playing, GameMusicWork.Instance.gState);
        Assert.Empty(Object.FindObjectsOfType<FoucesSpeed>());
    }

    [Fact]
    public void RoundEndsWithResultMusicTheFlyOutAndTheResultPanel()
    {
        StartRound(2);
        // At 20.05 s of the 20 s Spark round, the result music is playing, PlaneAni's director is
        // on and PlanePart0 has stopped moving, but there is no result panel yet.
        Host.Run(20.05f);
        Assert.Equal("BGMResult", Music().clip.name);
        Assert.True(GameObject.Find("PlaneAni").GetComponent<PlayableDirector>().enabled);
        Assert.False(GameObject.Find("PlanePart0").GetComponent<PingPongMove>().enabled);
        Assert.Null(Object.FindObjectOfType<ScroeRaningControl>());
        // The result panel appears 0.25 s later; with no hits it lights one star.
        Host.Run(0.25f);
        Assert.Equal(new[] { "Spark -100% COMPLETE", "0", "Again", "Home", "Quit" }, Shown());
        Assert.Equal(1, Object.FindObjectOfType<ScroeRaningControl>().listxing.Count(s => s.activeSelf));
        // The result music is still playing past its own length plus 0.5 s.
        Host.Run(Music().clip.length + 0.5f);
        Assert.True(Music().isPlaying);
        // K starts Spark again, and L after that round returns to the warning.
        Host.Press(KeyCode.K);
        Assert.Equal(GamePanState.Playing, GameMusicWork.Instance.gState);
        Assert.Equal("Spark", Music().clip.name);
        Host.Run(20.3f);
        Host.Press(KeyCode.L);
        Host.Step();
        Assert.Equal("Warning: mind the space around you.", Shown()[0]);
    }

    [Fact]
    public void RaysShowAndSwordsHideOutsidePlayAndPanelsClearThePointerFlags()
    {
        GameObject rightRay = GameObject.Find("HVRRightController").transform.Find("RayLine").gameObject;
        Assert.True(rightRay.activeSelf);
        // Turning the right controller round makes its ray meet the home panel within two frames.
        HVRDevice.Right.Rotation = Quaternion.Euler(0, 180, 0);
        Host.Step(2);
        HVRLinePointer pointer = GameMusicWork.Instance.R_VRLinePointer;
        Assert.True(pointer.m_IsPointerIntersecting);
        // During play the ray hides and the sword shows.
        StartRound(1);
        Assert.False(rightRay.activeSelf);
        Assert.True(BGSwordManager.Instance.RNowHandesword.activeSelf);
        // Pausing clears the pointer's intersecting flag at once. One frame later the ray is back
        // and the swords are hidden.
        Host.Press(KeyCode.T);
        Assert.False(pointer.m_IsPointerIntersecting);
        Host.Step();
        Assert.True(rightRay.activeSelf);
        Assert.False(BGSwordManager.Instance.LNowHandesword.activeSelf);
    }
}
