/*
 * Reads module definitions and a rhythm timeline from two JSON files at Awake into ParameterData.
 * A self-restarting coroutine then walks the timeline one row per Starttime seconds. Each row has
 * twelve slots; a nonzero slot names a module whose ModuleType picks a prefab from Models, while
 * the slot index picks a spawn point in pointCrontroller.Points. After the last row,
 * ParameterData.Gameover is set. Shuju collects a text trace, and OnGUI draws the loaded ids each
 * frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using System.IO;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
/// <summary>
/// 模块数据
/// </summary>
public class GameController : MonoBehaviour
{
    public PointCrontroller pointCrontroller;

    public Transform[] Models;//预设体

    /// <summary>
    /// Index of the next rhythm row to spawn; StartAgain sets it back to 0.
    /// </summary>
    public int StartId;//读取数据创建物体索引

    /// <summary>
    /// Set to 1 at the start of every row, so any inspector value is replaced before the first
    /// wait.
    /// </summary>
    public int Starttime; //每个物体间隔时间

    private float timer;

    private float litetime;
    public Text Shuju;
    public void Awake()
    {
        ReadData();
    }
    private void ReadData()
    {
        Shuju.text += "数据+Awake读取";
        // Reads from the StreamingAssets folder under dataPath.
        JsonReader reader = new JsonReader(File.ReadAllText(Application.dataPath+ "/StreamingAssets/Module.json"));
        print(reader.ToString());

        // LitJson maps the JSON array onto List<Module> by member name, so field names in the file
        // must match the Module members.
        ParameterData.modules = JsonMapper.ToObject<List<Module>>(reader);

        JsonReader rhythmReader = new JsonReader(File.ReadAllText(Application.dataPath + "/StreamingAssets/Rhythm.json"));
        print(rhythmReader.ToString());

        ParameterData.rhythms = JsonMapper.ToObject<List<Rhythm>>(rhythmReader);
    }

    private void OnGUI()
    {
        // The labels stack downward 20 pixels apart, starting at y = 120; modules are drawn at x =
        // 200 and rhythms at x = 100.
        for (int i = 0; i < ParameterData.modules.Count; i++)
        {
            GUI.Label(new Rect(200, 100+ 20 * (i+1), 400, 40), ParameterData.modules[i].ModuleId.ToString());
        }
        for (int i = 0; i < ParameterData.rhythms.Count; i++)
        {
            GUI.Label(new Rect(100, 100 + 20 * (i+1), 400, 40), ParameterData.rhythms[i].TimeId.ToString());
        }
    }
    // Use this for initialization
    void Start()
    {

        // StartCoroutine runs the first row synchronously up to its first yield, so row 0 is
        // spawned before the text below is appended.
        StartCoroutine("CraetModels");
        Shuju.text += "：+Start读取kaishilaaaaa "; 

        if (ParameterData.modules.Count < 0)
        {
            ReadData();
            Shuju.text += "：+Start读取";

        }
        else
        {
            Shuju.text += "：+Start读取modules";
            for (int id = 0; id < ParameterData.modules.Count; id++)
            {
                Shuju.text += ParameterData.modules[id].ModuleId;

            }
        }
        if (ParameterData.rhythms.Count < 0)
        {
            ReadData();
            Shuju.text += "：+Start读取";

        }
        else
        {
            Shuju.text += "：+Start读取rhythms";
            for (int id = 0; id < ParameterData.rhythms.Count; id++)
            {             
                Shuju.text += ParameterData.rhythms[id].ModuleId1;

            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// 重开
    /// </summary>
    public void StartAgain()
    {
        // Rewinds the timeline to row 0 and starts a new spawning chain.
        StartId = 0;
        Starttime = 1;
        StartCoroutine("CraetModels");
    }
    IEnumerator CraetModels()
    {
        // If rhythms are not loaded yet, a fresh coroutine retries on the next frame.
        if (ParameterData.rhythms!=null)
        {
            Starttime = 1;
            Shuju.text += "：+" + StartId;

            // Slots ModuleId1..ModuleId12 map to spawn points 0..11; a zero slot means nothing
            // spawns there.
            if (ParameterData.rhythms[StartId].ModuleId1 != 0)
                CreatModelsPos(ParameterData.rhythms[StartId].ModuleId1, 0);
            if (ParameterData.rhythms[StartId].ModuleId2 != 0)
                CreatModelsPos(ParameterData.rhythms[StartId].ModuleId2, 1);
            if (ParameterData.rhythms[StartId].ModuleId3 != 0)
                CreatModelsPos(ParameterData.rhythms[StartId].ModuleId3, 2);
            if (ParameterData.rhythms[StartId].ModuleId4 != 0)
                CreatModelsPos(ParameterData.rhythms[StartId].ModuleId4, 3);
            if (ParameterData.rhythms[StartId].ModuleId5 != 0)
                CreatModelsPos(ParameterData.rhythms[StartId].ModuleId5, 4);
            if (ParameterData.rhythms[StartId].ModuleId6 != 0)
                CreatModelsPos(ParameterData.rhythms[StartId].ModuleId6, 5);
            if (ParameterData.rhythms[StartId].ModuleId7 != 0)
                CreatModelsPos(ParameterData.rhythms[StartId].ModuleId7, 6);
            if (ParameterData.rhythms[StartId].ModuleId8 != 0)
                CreatModelsPos(ParameterData.rhythms[StartId].ModuleId8, 7);
            if (ParameterData.rhythms[StartId].ModuleId9 != 0)
                CreatModelsPos(ParameterData.rhythms[StartId].ModuleId9, 8);
            if (ParameterData.rhythms[StartId].ModuleId10 != 0)
                CreatModelsPos(ParameterData.rhythms[StartId].ModuleId10, 9);
            if (ParameterData.rhythms[StartId].ModuleId11 != 0)
                CreatModelsPos(ParameterData.rhythms[StartId].ModuleId11, 10);
            if (ParameterData.rhythms[StartId].ModuleId12 != 0)
                CreatModelsPos(ParameterData.rhythms[StartId].ModuleId12, 11);

            // Waits in scaled time, and each row starts a new coroutine instead of looping. With 3
            // rows, rows 0, 1 and 2 spawn at t = 0, 1 and 2, and Gameover is set at t = 3.
            yield return new WaitForSeconds(Starttime);
            StartId++;
            if (StartId < ParameterData.rhythms.Count)
            {
                StartCoroutine("CraetModels");
            }
            else
            {

                ParameterData.Gameover=true;
            }

        }
        else
        {
            yield return null;
            StartCoroutine("CraetModels");
        }
    }
    /// <summary>
    /// 生成模型节点
    /// </summary>
    /// <param name="ModuleId"></param>
    /// <param name="Posi"></param>
    private void CreatModelsPos(int ModuleId, int Posi)//创建模型节点
    {
        int type = 0;
        int orientation = 0;

        // Scans every module without breaking, so with duplicate ids the last match wins. An
        // unmatched id leaves type 0 and spawns Models[0]. For example, ModuleType 3 gives
        // Models[2].
        for (int i = 0; i < ParameterData.modules.Count; i++)
        {
            if(ParameterData.modules[i].ModuleId== ModuleId)
            {
                type =ParameterData.modules[i].ModuleType - 1;
                orientation =ParameterData.modules[i].Orientation;
            }

        }
        //获取位置
        Vector3 Pos = pointCrontroller.Points[Posi].position;
        Transform trans = Models[type];

        CreatBuildModle(trans, Pos);

    }

    public int FindModleType(int Moduletype)
    {
        return Moduletype;
    }
    /// <summary>
    /// 找到对应的Models
    /// </summary>
    /// <param name="Moduletype"></param>
    /// <returns></returns>
    public Transform ChooseModel(int Moduletype)//选择预制体
    {
        Transform trans;
        switch (Moduletype)
        {
            case 1:
                trans = Models[0];
                break;
            case 2:
                trans = Models[1];
                break;
            case 3:
                trans = Models[2];
                break;
            case 4:
                trans = Models[3];
                break;
            case 5:
                trans = Models[4];
                break;
            case 6:
                trans = Models[5];
                break;
            case 9:
                trans = Models[6];
                break;
            default:
                trans = Models[0];
                break;
        }
        return trans;
    }

    /// <summary>
    ///生成模型
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="pos"></param>
    private void CreatBuildModle(Transform trans, Vector3 pos)
    {
        // The clone keeps identity rotation and is moved to the spawn point. SetActive makes it
        // appear even when the prefab is stored inactive.
        GameObject CraetModel = GameObject.Instantiate(trans.gameObject, trans.position, Quaternion.identity);
        CraetModel.transform.position = pos;
        CraetModel.SetActive(true);
    }



}
