/*
 * Loads the game's JSON tables from StreamingAssets into ParameterData and spawns board objects in
 * time with the music. Awake reads the module, music and color tables. GetRhythmData loads the
 * rhythm rows for the current song and difficulty. CreateModel starts a self-restarting coroutine
 * that handles one rhythm row per step. For each non-zero module slot in the row, CreatModelsPos
 * clones an orientation prefab held by BGOrientationManager at a spawn point, configures its
 * FoucesSpeed and records it in AllBoard. The wait between rows is corrected against the audio
 * clock. Reaching the last row sets ParameterData.Gameover.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LitJson;
using UnityEngine.Networking;

public class BGDataReadManager : Singleton<BGDataReadManager>
{
    public PointCrontroller pointCrontroller;
    public Transform[] Models;
    public int StartId = 0;
    public float Starttime = 0;

    string Rendbao = "/StreamingAssets";
    string RendbaoJson = "/StreamingAssets/";

    private Dictionary<ModelType, Transform> m_allModels = new Dictionary<ModelType, Transform>();
    public List<GameObject> AllBoard = new List<GameObject>();

    private string path;
    private string path1;

    public void Awake()
    {

        // The tables are loaded in Awake so ParameterData is filled before any Start method that
        // reads it.
        ReadJsonData();
    }

    private void ReadJsonData()
    {
        print("kaishi duquushuhuju");
        ParameterData.modules = JsonMapper.ToObject<List<Module>>(GetTextForStreamingAssets("Module.json"));
        ParameterData.musicDatas = JsonMapper.ToObject<List<MusicData>>(GetTextForStreamingAssets("main.json"));
        print("ParameterData.MusicData:" + ParameterData.musicDatas.Count);
        ParameterData.bgColors = JsonMapper.ToObject<List<BgColor>>(GetTextForStreamingAssets("Color.json"));
        print("ParameterData.bgcolors:" + ParameterData.bgColors.Count);
        // Runs after Color.json is parsed, since it applies the colors just stored in
        // ParameterData.bgColors.
        BgPainting_ColorControl.SetBgColorAll();
      


    }

    public  void GetRhythmData ()
    {
        path1 = Application.streamingAssetsPath + "/";
        // The file name is plain concatenation: filebao "A", songNameJson "B" and difficaut "C"
        // give "A/BC", relative to StreamingAssets.
        string RhythmFile = ParameterData.filebao + "/" + ParameterData.songNameJson + ParameterData.difficaut;
        ParameterData.rhythms = JsonMapper.ToObject<List<Rhythm>>(GetTextForStreamingAssets(RhythmFile));
        print(RhythmFile + "：+++++" + "ParameterData.rhythms:" + ParameterData.rhythms.Count);
    }

    /// <summary>
    /// Blocks until the request is done, failed or not; returns null if it failed.
    /// </summary>
    public static string GetTextForStreamingAssets(string path)
    {
        // Path.Combine joins the relative name to streamingAssetsPath, and the result is loaded
        // through UnityWebRequest.
        var uri = new Uri(System.IO.Path.Combine(Application.streamingAssetsPath, path));
        Debug.Log(uri);
        UnityWebRequest www = UnityWebRequest.Get(uri);
        www.SendWebRequest();
        Debug.Log("SendRequest");
        // This error check runs right after sending, before the request can finish. A failure that
        // shows up later is caught by the second check after the wait.
        if (www.error == null)
        {
            // Spins on the main thread with no yield until the request ends, failed or not.
            while (!www.isDone)
            {

            }
            Debug.Log(www.downloadHandler.text);
            return www.error == null ? www.downloadHandler.text : null;
        }
        else
        {
            Debug.Log("SendRequest  null");
            return null;
        }
    }
    void AddMedelsSources()
    {
        // Each ModelType value whose model loads is stored under that value. Values with no model
        // are logged and left out of m_allModels.
        foreach (ModelType md in Enum.GetValues(typeof(ModelType)))
        {
            Transform model = CommonMeth.LoadBGModelType(md);
            if (model != null)
            {
                m_allModels[md] = model;
            }
            else
            {
                Debug.LogError("mdType null," + model);
            }
        }
    }


    // Start_Cr_Creat_Module() Called by MusicTime,
    public void CreateModel()
    {
        // Restarts from the first rhythm row; a chain that is already running is stopped first.
        StopCoroutine("CraetModels");
        StartId = 0;
        // A coroutine started by its name string can only be stopped by that same string, which is
        // why CreateModel stops and starts it by name.
        StartCoroutine("CraetModels");
    }
    IEnumerator CraetModels()
    {
        // If the game is not in the Playing state, the coroutine ends without restarting, and the
        // chain stays stopped until CreateModel is called again.
        if (Singleton<GameMusicWork>.Instance.gState == GamePanState.Playing)
        {
            if (ParameterData.rhythms != null)
            {
                // Slots ModuleId1 to ModuleId12 map to spawn points 0 to 11. A value of 0 means
                // the slot is empty.
                if (ParameterData.rhythms[StartId].ModuleId1 != 0)
                {
                    CreatModelsPos(ParameterData.rhythms[StartId].ModuleId1, 0);
                }
                if (ParameterData.rhythms[StartId].ModuleId2 != 0)
                {
                    CreatModelsPos(ParameterData.rhythms[StartId].ModuleId2, 1);
                }
                if (ParameterData.rhythms[StartId].ModuleId3 != 0)
                {
                    CreatModelsPos(ParameterData.rhythms[StartId].ModuleId3, 2);
                }
                if (ParameterData.rhythms[StartId].ModuleId4 != 0)
                {
                    CreatModelsPos(ParameterData.rhythms[StartId].ModuleId4, 3);
                }
                if (ParameterData.rhythms[StartId].ModuleId5 != 0)
                {
                    CreatModelsPos(ParameterData.rhythms[StartId].ModuleId5, 4);
                }
                if (ParameterData.rhythms[StartId].ModuleId6 != 0)
                {
                    CreatModelsPos(ParameterData.rhythms[StartId].ModuleId6, 5);
                }
                if (ParameterData.rhythms[StartId].ModuleId7 != 0)
                {
                    CreatModelsPos(ParameterData.rhythms[StartId].ModuleId7, 6);
                }
                if (ParameterData.rhythms[StartId].ModuleId8 != 0)
                {
                    CreatModelsPos(ParameterData.rhythms[StartId].ModuleId8, 7);
                }
                if (ParameterData.rhythms[StartId].ModuleId9 != 0)
                {
                    CreatModelsPos(ParameterData.rhythms[StartId].ModuleId9, 8);
                }
                if (ParameterData.rhythms[StartId].ModuleId10 != 0)
                {
                    CreatModelsPos(ParameterData.rhythms[StartId].ModuleId10, 9);
                }
                if (ParameterData.rhythms[StartId].ModuleId11 != 0)
                {
                    CreatModelsPos(ParameterData.rhythms[StartId].ModuleId11, 10);
                }
                if (ParameterData.rhythms[StartId].ModuleId12 != 0)
                {
                    CreatModelsPos(ParameterData.rhythms[StartId].ModuleId12, 11);
                }



                //Get the start time int rhythm
                float RowStartTime = StartId * ParameterData.timeCreat;

                //Singleton<BGSoundManager>.Instance.audiotime():当前时间播放时间
                float LagTime;

                // LagTime is how far the audio has run past this row's scheduled time. Example:
                // timeCreat 0.5, StartId 4 gives RowStartTime 2.0. With audiotime 2.6 and
                // DelayTime 0.5, LagTime is 0.1.
                LagTime = Singleton<BGSoundManager>.Instance.audiotime() - ParameterData.DelayTime - RowStartTime;

                // Continuing the example, the wait is 0.5 - 0.1 = 0.4. The next row then starts at
                // audio time 3.0, which is its schedule of 2.5 plus the 0.5 delay, so drift does
                // not build up.
                Starttime = ParameterData.timeCreat - LagTime;
                yield return new WaitForSeconds(Starttime);  
                StartId++;
                if (StartId < ParameterData.rhythms.Count)
                {
                    // Each row runs in a fresh coroutine started by name, so CreateModel's
                    // StopCoroutine can reach it.
                    StartCoroutine("CraetModels");
                }
                else
                {
                    // HandClickPointerRay reads this flag to switch from swords to pointer rays.
                    ParameterData.Gameover = true;
                    print("jiesul llllll");
                }
            }
            else
            {
                // With no rhythm data this waits a frame, then tries again.
                yield return null;
                StartCoroutine("CraetModels");
            }
        }
    }

    public void CreatModelsPos(int ModuleId, int Posi)
    {
        int MdelType = 0;
        int MdelOritation = 0;
        int MdelRes = 0;
        int MdelShape = 0;
        int MdelColor = 0;
        // A linear scan where the last row with a matching ModuleId wins. With no match, every
        // field stays 0, so type 0 passes KnowModeltype and orientation 0 is looked up.
        for (int x = 0; x < ParameterData.modules.Count; x++)
        {
            if (ParameterData.modules[x].ModuleId == ModuleId)
            {
                MdelType = ParameterData.modules[x].ModuleType;
                MdelOritation = ParameterData.modules[x].Orientation;
                MdelRes = ParameterData.modules[x].ModelResource;
                MdelShape = ParameterData.modules[x].Shape;
                MdelColor = ParameterData.modules[x].Color;
            }
        }

        // Posi is the slot index 0–11, so Points, and PointTwo below, need an entry for each slot
        // a rhythm row uses.
        Vector3 position = pointCrontroller.Points[Posi].position;

        Transform mdTran = null;

        bool canSpawn = KnowModeltype(MdelType);
        if (canSpawn == true)
        {
            // The prefab is chosen by orientation alone. Nothing spawns unless
            // BGOrientationManager.InitOrientation has already filled m_orientationAll.
            if (Singleton<BGOrientationManager>.Instance.m_orientationAll.ContainsKey((OrientationType)MdelOritation))
            {
                mdTran = Singleton<BGOrientationManager>.Instance.m_orientationAll[(OrientationType)MdelOritation].transform;
            }
        }
        else
        {
            mdTran = null;
        }
        // A type 9 module, or an orientation with no prefab, spawns nothing.
        if (mdTran == null)
        {
            return;
        }
        // The clone is named after its module id.
        mdTran = CreatBuildModle(mdTran, position);
        mdTran.name = ModuleId.ToString();
        if (mdTran != null)
        {
            if (mdTran.gameObject.GetComponent<FoucesSpeed>() != null)
            {
                // The component's fields are filled from the module row. OritationSetColor is
                // called last, after Maincolor has been set.
                mdTran.gameObject.GetComponent<FoucesSpeed>().MIddlePos = pointCrontroller.PointTwo[Posi].position;
                mdTran.gameObject.GetComponent<FoucesSpeed>().StartMove();
                mdTran.gameObject.GetComponent<FoucesSpeed>().OrientationID = MdelOritation;
                mdTran.gameObject.GetComponent<FoucesSpeed>().colorId = MdelColor;
                mdTran.gameObject.GetComponent<FoucesSpeed>().Shape = MdelShape;
                mdTran.gameObject.GetComponent<FoucesSpeed>().PosNum = Posi;
                mdTran.gameObject.GetComponent<FoucesSpeed>().Maincolor = BgPainting_ColorControl.GetBGColor(MdelColor);
                mdTran.gameObject.GetComponent<FoucesSpeed>().OritationSetColor();
            }
        }

        // Every spawned board is recorded so DeleteBoard can destroy it later.
        AllBoard.Add(mdTran.gameObject);
    }




    //delete all  Board
    public void DeleteBoard()
    {
        // Entries already destroyed compare equal to null and are skipped. AllBoard itself is not
        // cleared, so its destroyed entries stay in the list.
        if (AllBoard.Count > 0)
        {
            for (int i = 0; i < AllBoard.Count; i++)
            {
                if (AllBoard[i] != null)
                {
                    GameObject.Destroy(AllBoard[i]);
                }
            }
        }

    }

    public bool KnowModeltype(int MdelType)
    {
        bool canSpawn = false;
        // Only type 9 returns false. Case 3 gives the same result as the default case.
        switch (MdelType)
        {
            case 3:
                canSpawn = true;
                break;

            case 9:
                canSpawn = false;
                break;
            default:
                canSpawn = true;
                break;
        }
        return canSpawn;
    }


    public ModelType KnowModelType(int MdelType, int MdelRes)
    {
        ModelType modelType = ModelType.Bomb;
        // Example: type 3 with resource 2 gives (ModelType)2, type 9 gives Bomb, and any other
        // type gives ResourceBox.
        switch (MdelType)
        {
            case 3:
                modelType = (ModelType)MdelRes;
                break;
            case 9:
                modelType = ModelType.Bomb;
                break;
            default:
                modelType = ModelType.ResourceBox;
                break;
        }
        return modelType;
    }

    public Transform CreatBuildModle(Transform trans, Vector3 pos)
    {
        Transform mdTran;
        mdTran = GameObject.Instantiate(trans.gameObject, trans.position, Quaternion.identity).transform;
        mdTran.position = pos;
        // The copy is activated even when the source prefab object is inactive.
        mdTran.gameObject.SetActive(true);
        return mdTran;
    }

}
