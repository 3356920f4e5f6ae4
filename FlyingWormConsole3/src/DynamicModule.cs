/*
 * Plays a hit effect and then leaves a painted decal. HandleModule starts a coroutine that first
 * sends the clicked ball off with a trail toward an offset point near one of ModulePosList's
 * anchors, waits effectTime, then spawns a coloured splash and a textured, tinted decal at the
 * matching ModuleGraffitiList anchor. GetPointPos turns an anchor, a direction code and x/y
 * offsets into a world point for both steps. Decals are parented under a root made in Init, and
 * the oldest is trimmed once more than 100 exist. Init also restarts the PlaneAni timeline and
 * re-enables its children's motion; GameOver freezes that motion and re-enables the timeline, and
 * Reset destroys both roots and runs Init again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

public class DynamicModule : Singleton<DynamicModule>
{

    /// <summary>
    /// 动效X偏移
    /// </summary>
    public float modulePosXOffset=0.695f;

    /// <summary>
    /// 动效Y偏移/
    /// </summary>
    public float modulePosYOffset=0.262f;

    /// <summary>
    /// 涂鸦X偏移
    /// </summary>
    public float moduleGraffitiXOffset=0.64f;

    /// <summary>
    /// 涂鸦Y偏移
    /// </summary>
    public float moduleGraffitiYOffset=0.26f;

    /// <summary>
    /// 动效点位列表
    /// </summary>
    public List<Transform> ModulePosList;

    /// <summary>
    /// 涂鸦点位列表
    /// </summary>
    public List<Transform> ModuleGraffitiList;

    /// <summary>
    /// 涂鸦预设体
    /// </summary>
    public GameObject ModuleGraffitiPrefab;

    /// <summary>
    /// 涂鸦父物体
    /// </summary>
    GameObject TotalGraffitiPlane;

    /// <summary>
    /// 动效持续时间
    /// </summary>
    public float effectTime;

    /// <summary>
    /// 尾迹管理父物体
    /// </summary>
    GameObject trailManager;

    /// <summary>
    /// 尾迹预设体
    /// </summary>
    public GameObject trailPrefab;

    /// <summary>
    /// 贴图数组
    /// </summary>
    public Texture[] tex_graffitiList;

    /// <summary>
    /// 被隐藏的物体
    /// </summary>
    public Transform PlaneAni;

    /// <summary>
    /// Count of decals made since this component was created; it names each decal and sets its
    /// depth. Reset does not zero it, so names and depths keep rising across resets.
    /// </summary>
    int GraffitiNum = 0;

    public void Awake()
    {
        // Turns off output from the default Debug logger for the whole app from this point on, so
        // Debug.Log calls in other scripts print nothing unless logging is switched back on.
        Debug.unityLogger.logEnabled=false;
        // Loads every Texture under a Resources folder named GraffitiItems; GraffitiType is an
        // index into this array in the order returned.
        tex_graffitiList = Resources.LoadAll<Texture>("GraffitiItems");
        Init();

    }

    /// <summary>
    /// Run by Invoke from Init about 0.02 s after the timeline is restarted, so the director runs
    /// only that long before being switched off; GameOver switches it back on.
    /// </summary>
    public void ResetPlane()
    {
        PlaneAni.GetComponent<PlayableDirector>().enabled=false;
    }

    /// <summary>
    /// Called from Awake and from Reset; Reset destroys the previous roots first, so each call
    /// leaves exactly one trail root and one decal root.
    /// </summary>
    void Init()
    {
        //初始化尾迹父物体
        trailManager = new GameObject();

        //初始化kv父物体
        TotalGraffitiPlane = new GameObject();
        // Decals later receive absolute world positions, so this offset does not move them.
        TotalGraffitiPlane.transform.position = new Vector3(0, -0.5f, 0);

        // Turning the director off and on, then Stop and Play, restarts the timeline from its
        // beginning whether it was playing or disabled before.
        PlaneAni.GetComponent<PlayableDirector>().enabled=false;
        PlaneAni.GetComponent<PlayableDirector>().enabled=true;
        PlaneAni.GetComponent<PlayableDirector>().Stop();
        PlaneAni.GetComponent<PlayableDirector>().Play();

        Invoke("ResetPlane",0.02f);

        // Undoes GameOver by re-enabling each child's PingPongMove and, where present, iTween, and
        // resets its material's _add to 12.4 and _Opacity to 1. Every child must have a
        // PingPongMove.
        for (int i = 0; i < PlaneAni.childCount; i++)
        {
            PlaneAni.GetChild(i).GetComponent<PingPongMove>().enabled=true;
            if (PlaneAni.GetChild(i).GetComponent<iTween>()!=null)
            {
                PlaneAni.GetChild(i).GetComponent<iTween>().enabled=true;
            }

            // Child index 3 is read through a SkinnedMeshRenderer and also has blend shape 0 reset
            // to 0; every other child must carry a MeshRenderer.
            if (i==3)
            {
                PlaneAni.GetChild(i).GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight (0,0);
                PlaneAni.GetChild(i).GetComponent<SkinnedMeshRenderer>().materials[0].SetFloat("_add", 12.4f);
                PlaneAni.GetChild(i).GetComponent<SkinnedMeshRenderer>().materials[0].SetFloat("_Opacity", 1);
            }
            else
            {
            PlaneAni.GetChild(i).GetComponent<MeshRenderer>().materials[0].SetFloat("_add", 12.4f);
            PlaneAni.GetChild(i).GetComponent<MeshRenderer>().materials[0].SetFloat("_Opacity", 1);

            }
        }




    }

    /// <summary>
    /// 获取动效轨道点位
    /// </summary>
    /// <param name="tra"></param>
    /// <param name="directionType"></param>
    /// <param name="xOffset"></param>
    /// <param name="yOffset"></param>
    /// <returns></returns>
    Vector3 GetPointPos(Transform tra, int directionType, float xOffset, float yOffset)
    {
        // A direction code that matches no case falls through the switch and returns Vector3.zero,
        // not the anchor position.
        Vector3 PointPos =  Vector3.zero;
        // Offsets follow the anchor's own up and right axes, so a rotated anchor rotates the
        // pattern. Example: UpLeft with yOffset 0.262 and xOffset 0.695 gives position + up*0.262
        // - right*0.695; diagonals combine both offsets, so they land farther from the anchor than
        // straight directions.
        switch (directionType)
        {
            case (int)OrientationType.None:
                {
                    PointPos = tra.position;
                    break;
                }
            case (int)OrientationType.Up:
                {
                    PointPos = tra.position + tra.up * yOffset;
                    break;
                }

            case (int)OrientationType.UpLeft:
                {
                    PointPos = tra.position + tra.up * yOffset - tra.right * xOffset;
                    break;
                }
            case (int)OrientationType.Left:
                {
                    PointPos = tra.position - tra.right * xOffset;
                    break;
                }
            case (int)OrientationType.DownLeft:
                {
                    PointPos = tra.position - tra.up * yOffset - tra.right * xOffset;
                    break;
                }
            case (int)OrientationType.Down:
                {
                    PointPos = tra.position - tra.up * yOffset;
                    break;
                }
            case (int)OrientationType.DownRight:
                {
                    PointPos = tra.position - tra.up * yOffset + tra.right * xOffset;
                    break;
                }
            case (int)OrientationType.Right:
                {
                    PointPos = tra.position + tra.right * xOffset;
                    break;
                }
            case (int)OrientationType.UpRight:
                {
                    PointPos = tra.position + tra.up * yOffset + tra.right * xOffset;
                    break;
                }
        }
        return PointPos;
    }

    /// <summary>
    /// 处理逻辑
    /// </summary>
    /// <param name="currentBall">点击的物体</param>
    /// <param name="PosNum">动效发光点编号</param>
    /// <param name="dirNum">朝向编号</param>
    /// <param name="col">颜色</param>
    /// <param name="originalPos">原始点</param>
    /// <param name="GraffitiType">涂鸦编号</param>
    public void HandleModule(GameObject currentBall, int PosNum, int dirNum, Color col, Vector3 originalPos, int GraffitiType)
    {
        // Returns at once: the trail starts now and the decal follows effectTime seconds later.
        // Reset's StopAllCoroutines cancels any decal still waiting.
        StartCoroutine(HandleModuleIEnu(currentBall, PosNum, dirNum, col, originalPos, GraffitiType));
    }

    /// <summary>
    /// 处理逻辑协程
    /// </summary>
    IEnumerator HandleModuleIEnu(GameObject currentBall, int PosNum, int dirNum, Color col, Vector3 originalPos, int GraffitiType)
    {
        HandleModulePos(currentBall, PosNum, dirNum, col, originalPos);
        yield return new WaitForSeconds(effectTime);
        // PosNum indexes both ModulePosList and ModuleGraffitiList, so the two lists must pair up
        // by index and both be long enough.
        HandleModuleGraffiti(PosNum, dirNum, col, GraffitiType);
    }


    /// <summary>
    /// 处理动效逻辑
    /// </summary>
    void HandleModulePos(GameObject currentBall, int PosNum, int dirNum, Color col, Vector3 originalPos)
    {
        Vector3 PointPos = GetPointPos(ModulePosList[PosNum], dirNum, modulePosXOffset, modulePosYOffset);
        // Stops tweens already running on the ball and disables its FoucesSpeed before the effect
        // starts; the ball must have FoucesSpeed and SkinnedMeshRenderer components.
        iTween.Stop(currentBall);
        currentBall.GetComponent<FoucesSpeed>().enabled=false;

        if (currentBall.GetComponent<Animator>() !=null)
        {
            currentBall.GetComponent<Animator>().enabled=true;

        }

        // Drives blend shape 0 to its full weight of 100.
        currentBall.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(0,100);

        // TrailItem receives the effect duration, colour and target point computed above.
        currentBall.AddComponent<TrailItem>();
        currentBall.GetComponent<TrailItem>().Init(effectTime, col, PointPos);
    }

    /// <summary>
    /// 处理涂鸦逻辑
    /// </summary>
    void HandleModuleGraffiti(int PosNum, int dirNum, Color col, int GraffitiType)
    {
        //发光点位
        Vector3 PointPos = GetPointPos(ModuleGraffitiList[PosNum], dirNum, moduleGraffitiXOffset, moduleGraffitiYOffset);
        //底盘生成的kv
        Transform kv = Instantiate(ModuleGraffitiPrefab, TotalGraffitiPlane.transform).transform;



        // The new decal has already been added, so 101 children means the oldest is removed.
        // Destroy is deferred to the end of the frame, so the oldest still standing is the one
        // 101 places from the end.
        if (TotalGraffitiPlane.transform.childCount > 100)
        {
            Destroy(TotalGraffitiPlane.transform.GetChild(TotalGraffitiPlane.transform.childCount - 101).gameObject);

        }

        // Loads and spawns the splash prefab at the decal point on every call; its child at index
        // 4 must have a ParticleSystemRenderer whose material takes the colour.
        GameObject splashEffect = Instantiate(Resources.Load("Prefabs/Effects/ARMsputter"), PointPos, Quaternion.identity) as GameObject;
        splashEffect.transform.GetChild(4).GetComponent<ParticleSystemRenderer>().material.SetColor("_Color0", col);
        // DestoryItime is added only when the prefab does not already carry one.
        if (splashEffect.GetComponent<DestoryItime>() ==null)
        {
            splashEffect.AddComponent<DestoryItime>();

        }
        Singleton<BGSoundManager>.Instance.PlaySound(SoundType.AudioSplash);
        // Out-of-range codes are pulled to the nearest valid index: with 5 textures, -2 becomes 0
        // and 9 becomes 4.
        GraffitiType = Mathf.Clamp(GraffitiType, 0, tex_graffitiList.Length - 1);
        kv.GetComponent<Renderer>().material.SetTexture("_MainTex",tex_graffitiList[GraffitiType]);
        kv.GetComponent<Renderer>().material.SetColor("_Color", col);
        // Turns the decal 180° about y and doubles its scale.
        kv.eulerAngles = new Vector3(0, 180, 0);

        kv.localScale = 2 * Vector3.one;
        kv.position = PointPos;

        // Overrides z so decals sit at 1000 plus 0.01 per earlier decal, e.g. GraffitiNum 3 lands
        // at 1000.03, giving overlapping decals distinct depths.
        kv.position = new Vector3(kv.position.x,kv.position.y,1000+0.01f*GraffitiNum);

        kv.name =GraffitiNum.ToString();
        GraffitiNum++;

    }


    //游戏结束 飞机飞出
    public void GameOver()
    {

        // Freezes each child's ping-pong and iTween motion, then re-enables the director that
        // ResetPlane switched off; Init reverses both.
        for (int i = 0; i < PlaneAni.childCount; i++)
        {
            PlaneAni.GetChild(i).GetComponent<PingPongMove>().enabled=false;
            if (PlaneAni.GetChild(i).GetComponent<iTween>()!=null)
            {
                PlaneAni.GetChild(i).GetComponent<iTween>().enabled=false;
            }
        
        }

        PlaneAni.GetComponent<PlayableDirector>().enabled=true;
    }

    /// <summary>
    /// 从子地物返回时重置场景
    /// </summary>
    public void Reset()
    {
        // Pending decal coroutines are cancelled before the roots go, so none runs against a
        // destroyed parent; destroying a root also removes the decals or trails under it.
        StopAllCoroutines();
        if (TotalGraffitiPlane != null)
        {
            Destroy(TotalGraffitiPlane);
        }

        if (trailManager != null)
        {
            Destroy(trailManager);
        }

        Init();

    }


}
