/*
 * Builds in code the objects the game reads: the camera rig, two controllers with their sword
 * mounts and pointers, twelve lanes of start and end points, the miss wall, the note spawner with
 * its glow and graffiti points, the music-driven stage and water, and the game object wired to
 * them. Make creates and places each object, Lane gives the lane grid and Controller builds one
 * hand. Build fills every reference in one pass, since later objects take components made earlier.
 */
using System.Collections.Generic;
using HVRCORE;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

/// <summary>
/// The main scene, as the Unity scene would hold it: only the objects the game's code looks up or
/// that the scene hands it through the inspector. Call it inside Host.BuildScene; the roots wake in
/// the order they are made, so DynamicModule and StageMusic are awake before GameMusicWork.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Sets the length of PointCrontroller's two arrays and DynamicModule's two lists; Lane lays
    /// out indices 0 to 11 of it.
    /// </summary>
    public const int Lanes = 12;

    static GameObject Make(string name, Transform parent = null, Vector3 position = default(Vector3))
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // SetParent with false leaves local values alone, and position is set after, so it is
            // always local to the parent, or world when there is none.
            go.transform.SetParent(parent, false);
        }
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>A lane's x and y: four columns by three rows in front of the player.</summary>
    static Vector3 Lane(int i, float z)
    {
        // i % 4 gives the column and i / 4 the row: lane 5 is at x -0.75 + 0.5 = -0.25, y 0.6 +
        // 0.5 = 1.1, so the grid spans x -0.75 to 0.75 and y 0.6 to 1.6.
        return new Vector3(-0.75f + 0.5f * (i % 4), 0.6f + 0.5f * (i / 4), z);
    }

    /// <summary>
    /// A controller: its pose from the device, its pointer, and the animated model holding the
    /// sword's mount, so a sword's collider sits four levels below the controller.
    /// </summary>
    static GameObject Controller(string name, ControllerIndex index, string mount, out GameObject hand, out GameObject rayLine, out GameObject rayDot)
    {
        GameObject controller = Make(name);
        controller.AddComponent<HVRController>().controllerIndex = index;
        controller.AddComponent<HVRLinePointer>();
        GameObject model = Make("Model", controller.transform);
        model.AddComponent<Animator>();
        model.AddComponent<HVR6DOFControllerAnimator>().controllerIndex = index;
        hand = Make(mount, model.transform);
        // The sword models are scaled by 100 when mounted.
        hand.transform.localScale = Vector3.one * 0.01f;
        rayLine = Make("RayLine", controller.transform);
        rayLine.AddComponent<LineRenderer>();
        rayDot = Make("RayYuan", controller.transform, new Vector3(0, 0, 2));
        rayDot.AddComponent<MeshRenderer>();
        return controller;
    }

    public static void Build()
    {
        Make("ConsoleProRemoteServer").AddComponent<FlyingWormConsole3.ConsoleProRemoteServer>();

        // Helmet poses are set local to this rig, so a head at the origin sees from 1.2 up.
        GameObject rig = Make("HVRCamera", null, new Vector3(0, 1.2f, 0));
        rig.AddComponent<HVRRenderMgrCore>();
        rig.AddComponent<CopyPost>();

        GameObject leftHand, rightHand, leftRay, rightRay, leftDot, rightDot;
        GameObject left = Controller("HVRLeftController", ControllerIndex.LEFT_CONTROLLER, "LHandePos", out leftHand, out leftRay, out leftDot);
        GameObject right = Controller("HVRRightController", ControllerIndex.RIGHT_CONTROLLER, "RHandePos", out rightHand, out rightRay, out rightDot);

        PointCrontroller points = Make("PointCrontroller").AddComponent<PointCrontroller>();
        points.Points = new Transform[Lanes];
        points.PointTwo = new Transform[Lanes];
        for (int i = 0; i < Lanes; i++)
        {
            // Lane i starts at z 30 and PointTwo i sits at z -0.3, just in front of the miss wall
            // at z -0.5.
            points.Points[i] = Make("Point" + i, points.transform, Lane(i, 30)).transform;
            points.PointTwo[i] = Make("PointTwo" + i, points.transform, Lane(i, -0.3f)).transform;
        }

        // Where the lanes end, behind the swords: a note that reaches it is missed.
        GameObject miss = Make("MissWall", null, new Vector3(0, 1.1f, -0.5f));
        // The layer number comes from RealModueLayer, which tells this wall apart from the sword
        // blades on layer 9.
        miss.layer = (int)RealModueLayer.ModuleBomb;
        // Six wide and four high about y 1.1, it spans x -3 to 3 and y -0.9 to 3.1, so it covers
        // every lane's end point.
        miss.AddComponent<BoxCollider>().size = new Vector3(6, 4, 0.2f);

        DynamicModule dynamic = Make("DynamicModule", null, new Vector3(0, 1.1f, 12)).AddComponent<DynamicModule>();
        dynamic.ModulePosList = new List<Transform>();
        dynamic.ModuleGraffitiList = new List<Transform>();
        for (int i = 0; i < Lanes; i++)
        {
            // Scaling the lane grid by 4 and 6 spreads it wider: lane 0's glow is at (-3, 2.4, 0)
            // and its graffiti point at (-4.5, 3.6, 0), local to the spawner at z 12.
            dynamic.ModulePosList.Add(Make("Glow" + i, dynamic.transform, Lane(i, 0) * 4).transform);
            dynamic.ModuleGraffitiList.Add(Make("GraffitiPoint" + i, dynamic.transform, Lane(i, 0) * 6).transform);
        }
        dynamic.ModuleGraffitiPrefab = Resources.Load<GameObject>("Prefabs/Graffiti");
        dynamic.effectTime = 0.5f;
        GameObject plane = Make("PlaneAni", null, new Vector3(0, 3, 20));
        plane.AddComponent<PlayableDirector>();
        for (int i = 0; i < 4; i++)
        {
            GameObject part = Make("PlanePart" + i, plane.transform, new Vector3(i - 1.5f, 0, 0));
            PingPongMove bob = part.AddComponent<PingPongMove>();
            // pos runs 0, 1, 2, 0 over the four parts.
            bob.pos = i % 3;
            if (i == 3)
            {
                part.AddComponent<SkinnedMeshRenderer>();
            }
            else
            {
                part.AddComponent<MeshRenderer>();
            }
        }
        dynamic.PlaneAni = plane.transform;

        Make("StageMusic").AddComponent<StageMusic>();
        // The stage and the water share this visualizer; its band arrays are static, so every
        // reader sees the same levels.
        AudioVisualizer visualizer = Make("AudioVisualizer").AddComponent<AudioVisualizer>();
        GameObject stage = Make("Stage", null, new Vector3(0, -1, 8));
        stage.AddComponent<StageTest>().audioVisualizer = visualizer;
        for (int i = 0; i < 8; i++)
        {
            // Eight pillars, as many as AudioVisualizer has bands, one apart from x -3.5 to 3.5.
            Make("Pillar" + i, stage.transform, new Vector3(i - 3.5f, 0, 0)).AddComponent<MeshRenderer>();
        }
        GameObject water = Make("Water", null, new Vector3(0, -1.5f, 10));
        water.AddComponent<MeshRenderer>();
        WaterRippleTest ripple = water.AddComponent<WaterRippleTest>();
        ripple.audioVisualizer = visualizer;
        ripple.maxValue = 1;

        GameMusicWork game = Make("GameMusicWork").AddComponent<GameMusicWork>();
        game.m_pointCrontroller = points;
        game.LHandePos = leftHand;
        game.RHandePos = rightHand;
        game.L_VRLinePointer = left.GetComponent<HVRLinePointer>();
        game.R_VRLinePointer = right.GetComponent<HVRLinePointer>();

        HandClickPointerRay rays = Make("HandClickPointerRay").AddComponent<HandClickPointerRay>();
        rays.R_RayLine = rightRay;
        rays.L_RayLine = leftRay;
        rays.R_RayYuan = rightDot;
        rays.L_RayYuan = leftDot;

        GameObject pai = Make("SwordPaiControl");
        pai.AddComponent<SwordPaiControl>().gamePai = Make("PaiMark", pai.transform);

        GameObject fps = Make("FPSCounter");
        fps.AddComponent<FPSCounter>().text = Make("Text", fps.transform).AddComponent<Text>();

        GameObject photo = Make("PhotoCamera", null, new Vector3(0, 1.2f, 0));
        photo.AddComponent<BGCameraPhotos>().camera1 = photo.AddComponent<Camera>();

        Make("TEST").AddComponent<TEST>();
    }
}
