/*
 * Checks the rule code in isolation. It covers hit sectors on a note sphere in both
 * Cl_FindSphereHitSection and Cl_FindSphereHitSectionold, the score per ScoreType and the combo
 * multiplier levels. It also covers the penalty when a blade hits a note wrongly or a note is
 * missed, spawning from a module's orientation, result stars and JsonUtil round trips. The
 * constructor puts the score and combo statics of ParameterData back to a score of zero and a
 * multiplier of one, because these tests read and write them directly. NoteAndBlade builds a note
 * with a disabled blade, so a test can set combo state first and then switch the blade on for one
 * colliding frame.
 */
using System;
using System.Collections.Generic;
using HVRCORE;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the game's jobs rest on: hit geometry, scores, combos, penalties, stars, JsonUtil.</summary>
public class GameRulesTests
{
    public GameRulesTests()
    {
        TestHost.Reset();
        ParameterData.curScore = 0;
        ParameterData.combo = 0;
        ParameterData.combofied = 1;
        ParameterData.comboParamater = 1;
    }

    static Transform Sphere()
    {
        // A bare transform at the origin with no rotation is all the sector functions need from
        // the sphere.
        return new GameObject("Note").transform;
    }

    [Fact]
    public void HitSectorIsZeroNearTheCentreElseOneOfEight()
    {
        Transform sphere = Sphere();
        // A point only 0.01 off the axis in the xy-plane, with z 0.3, counts as the centre and
        // gives 0.
        Assert.Equal(0, Cl_FindSphereHitSection.FindSphereHitSection(sphere, new Vector3(0.01f, 0, 0.3f)));
        // Up, up-left, left, down-left, down, down-right, right, up-right, each 10 degrees on.
        int[] sectors = new int[8];
        for (int i = 0; i < 8; i++)
        {
            // For example, i = 2 rotates (0, 0.5, 0) by 100 degrees to about (-0.49, -0.09, 0),
            // just below left, which gives sector 2.
            sectors[i] = Cl_FindSphereHitSection.FindSphereHitSection(sphere, Quaternion.AngleAxis(i * 45 + 10, Vector3.forward) * Vector3.up * 0.5f);
        }
        // Each 45-degree turn in the rotation's direction lowers the sector by one, wrapping from
        // 1 to 8 between down-left and down.
        Assert.Equal(new[] { 4, 3, 2, 1, 8, 7, 6, 5 }, sectors);
        // The old version takes the GameObject and a sector count. A point straight along z gives
        // 0, and forward turned 100 degrees about y gives 2 of 8.
        Assert.Equal(0, Cl_FindSphereHitSectionold.FindSphereHitSection(sphere.gameObject, new Vector3(0, 0, 0.5f), 8));
        Assert.Equal(2, Cl_FindSphereHitSectionold.FindSphereHitSection(sphere.gameObject, Quaternion.AngleAxis(100, Vector3.up) * Vector3.forward, 8));
    }

    [Fact]
    public void DirectionalHitCountsOnlyWithinHalfASectorOfItsSide()
    {
        Transform sphere = Sphere();
        // The sphere is moved off the origin, so hits are placed relative to it and the check must
        // subtract its position.
        sphere.position = new Vector3(2, 1, 5);
        Vector3 below = sphere.position + Vector3.down * 0.5f;
        Assert.True(Cl_FindSphereHitSection.FindSphereHitSectionAllowableAngle(sphere, below, 1, SectionType.SectionOne, AllowableAngleType.Angle_45));
        // The calls that rely on default arguments accept a hit 20 degrees off straight down but
        // reject one 30 degrees off. This fits half of a 45-degree sector, 22.5.
        Assert.True(Cl_FindSphereHitSection.FindSphereHitSectionAllowableAngle(sphere, sphere.position + Quaternion.AngleAxis(20, Vector3.forward) * Vector3.down, 1));
        Assert.False(Cl_FindSphereHitSection.FindSphereHitSectionAllowableAngle(sphere, sphere.position + Quaternion.AngleAxis(30, Vector3.forward) * Vector3.down, 1));
        // A hit from above fails for direction 1 but passes for direction 5.
        Assert.False(Cl_FindSphereHitSection.FindSphereHitSectionAllowableAngle(sphere, sphere.position + Vector3.up * 0.5f, 1, SectionType.SectionOne, AllowableAngleType.Angle_45));
        Assert.True(Cl_FindSphereHitSection.FindSphereHitSectionAllowableAngle(sphere, sphere.position + Vector3.up * 0.5f, 5, SectionType.SectionOne, AllowableAngleType.Angle_45));
    }

    [Fact]
    public void HemisphereTestIsTheSideOfTheChosenAxis()
    {
        Transform sphere = Sphere();
        // With the sphere turned 90 degrees about y, the result depends on the axis index passed
        // as the third argument.
        sphere.rotation = Quaternion.Euler(0, 90, 0);
        Assert.True(Cl_FindSphereHitSection.IsHitNorthernHemisphere(sphere, new Vector3(1, 0, 0), 0));
        Assert.False(Cl_FindSphereHitSection.IsHitNorthernHemisphere(sphere, new Vector3(0, -1, 0), 2));
        // The sphere's own centre counts as not northern.
        Assert.False(Cl_FindSphereHitSection.IsHitNorthernHemisphere(sphere, Vector3.zero, 2));
        Assert.True(Cl_FindSphereHitSectionold.IsHitNorthernHemisphere(sphere, new Vector3(0, 1, 0)));
    }

    [Fact]
    public void AngleTestRunsTheCheckWhenSomethingHitsIt()
    {
        Host.BuildScene(() =>
        {
            GameObject target = new GameObject("Target");
            target.AddComponent<SphereCollider>();
            AngleTest test = target.AddComponent<AngleTest>();
            test.dir = 1;
            // A unit box centred 0.6 below reaches up to -0.1 and overlaps the default sphere of
            // radius 0.5, so the first physics step reports contact.
            new GameObject("Blade").AddComponent<BoxCollider>().transform.position = new Vector3(0, -0.6f, 0);
        });
        Host.Step();
        // The check's verdict is not kept; with no sphere to check against (tra unset), the hit's
        // check throws, and the engine logs it.
        Assert.Equal(2, new List<string>(Host.Log).FindAll(l => l == "碰撞").Count);
        Assert.Contains(Host.Log, l => l.Contains("NullReferenceException"));
    }

    [Fact]
    public void ScoreDependsOnTheNotesScoreType()
    {
        FoucesSpeed note = new GameObject("Note").AddComponent<FoucesSpeed>();
        ParameterData.comboParamater = 4;
        // With multiplier 4, Average gives 4 and Double gives 8, that is one and two times the
        // multiplier. Deduction and MeetBomb give -1 and -2.
        Assert.Equal(new[] { 4, 8, -1, -2 }, Array.ConvertAll(new[] { ScoreType.Average, ScoreType.Double, ScoreType.Deduction, ScoreType.MeetBomb }, t => note.ScoreT(t)));
    }

    [Fact]
    public void ComboLevelsRaiseTheMultiplierOneTwoFourEightAndNeverLowerIt()
    {
        BGDataManager data = new GameObject("Data").AddComponent<BGDataManager>();
        int[] multipliers = new int[12];
        // Combo counts 0 to 11 are fed in turn. The multiplier is 1 for 0–2, 2 for 3–4, 4 for 5–9
        // and 8 from 10.
        for (int combo = 0; combo < 12; combo++)
        {
            data.ChangeComboPara(combo);
            multipliers[combo] = ParameterData.comboParamater;
        }
        Assert.Equal(new[] { 1, 1, 1, 2, 2, 4, 4, 4, 4, 4, 8, 8 }, multipliers);
        // Dropping back to 1 keeps the multiplier at 8, and 200 does not raise it past 8;
        // combofied ends at 4.
        data.ChangeComboPara(1);
        data.ChangeComboPara(200);
        Assert.Equal(new[] { 4, 8 }, new[] { ParameterData.combofied, ParameterData.comboParamater });
        // Only this call brings the multiplier down, to 2 here.
        data.GetComboParameterGui(2);
        Assert.Equal(2, ParameterData.comboParamater);
    }

    /// <summary>A note on a path, and a blade collider four levels below a controller, as the scene holds them.</summary>
    static FoucesSpeed NoteAndBlade(Vector3 bladePosition, int layer, out GameObject blade)
    {
        FoucesSpeed note = null;
        GameObject sword = null;
        Host.BuildScene(() =>
        {
            GameObject go = new GameObject("Note");
            go.AddComponent<SphereCollider>();
            go.AddComponent<SkinnedMeshRenderer>();
            note = go.AddComponent<FoucesSpeed>();
            note.OrientationID = 1;
            Transform parent = new GameObject("HVRRightController").transform;
            // Each new transform becomes the parent of the next, building the chain
            // HVRRightController/Model/RHandePos/SwordPai(Clone) one level at a time.
            foreach (string name in new[] { "Model", "RHandePos", "SwordPai(Clone)" })
            {
                Transform child = new GameObject(name).transform;
                child.SetParent(parent);
                parent = child;
            }
            sword = new GameObject("Blade");
            // The blade starts inactive, so the Step below runs the note's first frame with no
            // collision; tests activate it once their combo state is set.
            sword.SetActive(false);
            sword.layer = layer;
            sword.transform.SetParent(parent);
            sword.transform.position = bladePosition;
            sword.AddComponent<BoxCollider>().size = new Vector3(1, 0.4f, 1);
        });
        Host.Step();
        blade = sword;
        return note;
    }

    [Fact]
    public void WrongDirectionHitZeroesTheComboLowersTheMultiplierAndRemovesTheNote()
    {
        // The blade sits 0.6 above the note on the sphere layer, a side that OrientationID 1
        // treats as wrong.
        FoucesSpeed note = NoteAndBlade(new Vector3(0, 0.6f, 0), (int)RealModueLayer.Shpere, out GameObject blade);
        ParameterData.combo = 7;
        ParameterData.combofied = 3;
        ParameterData.comboParamater = 4;
        blade.SetActive(true);
        Host.Step();
        // In the same frame the note is destroyed and the score stays 0. Combo goes to 0,
        // combofied 3 and multiplier 4 both fall to 2, and the right controller gets no vibration.
        Assert.True(note == null);
        Assert.Equal(new[] { 0, 0, 2, 2 }, new[] { ParameterData.curScore, ParameterData.combo, ParameterData.combofied, ParameterData.comboParamater });
        Assert.Empty(HVRDevice.Right.Vibrations);
    }

    [Fact]
    public void MissStopsTheNoteThenRemovesItWithTheSamePenalty()
    {
        FoucesSpeed note = NoteAndBlade(new Vector3(0, 0, -0.6f), (int)RealModueLayer.ModuleBomb, out GameObject blade);
        // Setting a distant MIddlePos and calling StartMove means the note is moving when the
        // blade meets it from behind, on the bomb layer.
        note.MIddlePos = new Vector3(0, 0, -20);
        note.StartMove();
        Host.Step();
        ParameterData.combo = 4;
        ParameterData.combofied = 2;
        ParameterData.comboParamater = 2;
        blade.SetActive(true);
        Host.Step();
        // After the hit the note holds still for 0.1 s and is gone by 0.2 s.
        Vector3 stopped = note.transform.position;
        Host.Run(0.1f);
        Assert.Equal(stopped, note.transform.position);
        Host.Run(0.1f);
        Assert.True(note == null);
        // The penalty takes combo 4 to 0, combofied 2 to 1 and the multiplier 2 to 1.
        Assert.Equal(new[] { 0, 1, 1 }, new[] { ParameterData.combo, ParameterData.combofied, ParameterData.comboParamater });
    }

    [Fact]
    public void NoteSpawnsFromItsOrientationWhateverItsModelResource()
    {
        PointCrontroller points = null;
        GameObject template = null;
        Host.BuildScene(() =>
        {
            points = new GameObject("Points").AddComponent<PointCrontroller>();
            points.Points = new[] { new GameObject("P0").transform };
            points.PointTwo = new[] { new GameObject("T0").transform };
            points.Points[0].position = new Vector3(1, 2, 30);
            template = new GameObject("1");
            template.SetActive(false);
            template.AddComponent<FoucesSpeed>();
        });
        BGDataReadManager reader = Singleton<BGDataReadManager>.Instance;
        // The template is registered under OrientationType.Up, matching the module's Orientation
        // 1; ModelResource 42 has no template at all.
        Singleton<BGOrientationManager>.Instance.m_orientationAll[OrientationType.Up] = template;
        ParameterData.modules = new List<Module> { new Module { ModuleId = 5, ModuleType = 1, Orientation = 1, ModelResource = 42 } };
        reader.pointCrontroller = points;
        // AllBoard is cleared first, so Assert.Single sees only this spawn.
        reader.AllBoard.Clear();
        reader.CreatModelsPos(5, 0);
        GameObject spawned = Assert.Single(reader.AllBoard);
        // The copy is named by the module id and placed at Points[0].
        Assert.Equal("5", spawned.name);
        Assert.Equal(new Vector3(1, 2, 30), spawned.transform.position);
        Assert.Equal(1, spawned.GetComponent<FoucesSpeed>().OrientationID);
        // A type 9 module spawns nothing.
        ParameterData.modules.Add(new Module { ModuleId = 6, ModuleType = 9, Orientation = 1 });
        reader.CreatModelsPos(6, 0);
        Assert.Single(reader.AllBoard);
    }

    [Theory]
    [InlineData(120, 1)]
    [InlineData(121, 2)]
    [InlineData(150, 3)]
    [InlineData(161, 4)]
    [InlineData(182, 5)]
    public void ResultStarsComeFromTheHits(int hits, int stars)
    {
        // curBeilv is set before the result panel's first frame. 121 already earns two stars, so
        // 120 is the most that earns one.
        ParameterData.curBeilv = hits;
        GameObject[] shown = new GameObject[5];
        Host.BuildScene(() =>
        {
            GameObject panel = new GameObject("Panel_ScroeRaning");
            ScroeRaningControl result = panel.AddComponent<ScroeRaningControl>();
            result.text = new GameObject("Score").AddComponent<Text>();
            result.titles = new GameObject("Title").AddComponent<Text>();
            for (int i = 0; i < 5; i++)
            {
                shown[i] = new GameObject("Star" + i);
            }
            result.listxing = shown;
        });
        Host.Step();
        Assert.Equal(stars, Array.FindAll(shown, s => s.activeSelf).Length);
    }

    [Serializable]
    public class Song
    {
        /// <summary>
        /// Field order here fixes the key order the expected JSON is written with.
        /// </summary>
        public string title;
        public int bpm;
    }

    [Fact]
    public void JsonUtilWritesAndReadsAnObjectAndAList()
    {
        Song song = new Song { title = "DIP", bpm = 164 };
        Assert.Equal("{\"title\":\"DIP\",\"bpm\":164}", JsonUtil.ToJson(song));
        Assert.Equal(164, JsonUtil.FromJson<Song>(JsonUtil.ToJson(song)).bpm);
        List<Song> songs = new List<Song> { song, new Song { title = "B" } };
        string json = JsonUtil.ToJson(songs);
        // A list is written as a bare JSON array, and the unset bpm appears as 0.
        Assert.Equal("[{\"title\":\"DIP\",\"bpm\":164},{\"title\":\"B\",\"bpm\":0}]", json);
        Assert.Equal("B", JsonUtil.FromJson<List<Song>>(json)[1].title);
        // Null is written as the literal null and parses back to null.
        Assert.Equal("null", JsonUtil.ToJson<Song>(null));
        Assert.Null(JsonUtil.FromJson<Song>("null"));
    }

    [Fact]
    public void CommonMethLogsItsMessages()
    {
        // A failed load returns null and logs the PrefabType and name joined by an underscore.
        Assert.Null(CommonMeth.LoadPrefab(PrefabType.Models, "Nothing"));
        Assert.Contains("Error: No this gameobject.Models_Nothing", Host.Log);
    }
}
