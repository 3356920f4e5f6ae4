/*
 * Bootstraps the game at Awake by creating an EventSystem and a SceneObjController child and
 * wiring singleton managers in order. It then builds Scene001 and opens the home panel. StarGame
 * sets gState to Playing, resets score and combo values in ParameterData, starts the song and,
 * after ParameterData.DelayTime, asks BGDataReadManager to create models. Update counts
 * DownTimeone down while Playing. When it runs out, the state becomes Score, the result music
 * plays and the ranking panel opens 0.2 s later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LitJson;
using Random = UnityEngine.Random;
using UnityEngine.EventSystems;
public class GameMusicWork : Singleton<GameMusicWork>
{
    public PointCrontroller m_pointCrontroller;


    //总场景根节点
    private GameObject sceneObjRoot;
    //场景赛道
    private GameObject m_sceneObj;
    //场景体系
    private SceneObjController m_sceneObjController;

    [HideInInspector]
    public GamePanState gState;

    [HideInInspector]
    public int m_curSceneIndex;

    public GameObject RHandePos;
    public GameObject LHandePos;
    public HVRLinePointer R_VRLinePointer;
    public HVRLinePointer L_VRLinePointer;
    #region 特效库
    //EffectControll
    private GameObject Effectgame;
    private GameObject OLdEffectgame;
    #endregion
    /// <summary>
    /// Read once when the component is constructed; StarGame re-reads BgMlongTime, so each game
    /// uses the current song length.
    /// </summary>
    public float DownTimeone = ParameterData.BgMlongTime;
    public void Awake()
    {
        #region 触发管理器
        //UI触发管理器
        GameObject esGo = new GameObject("UIBaseSystem");
        esGo.transform.SetParent(transform);
        esGo.AddComponent<EventSystem>();
        esGo.AddComponent<StandaloneInputModule>();
        esGo.transform.SetParent(transform);
        #endregion

        #region 场景 物体参数物体进行初始化
        sceneObjRoot = new GameObject("SceneObjController");
        sceneObjRoot.transform.SetParent(transform);
        m_sceneObjController = sceneObjRoot.AddComponent<SceneObjController>();

        // Must be set before startDalayTime calls BGDataReadManager.CreateModel.
        Singleton<BGDataReadManager>.Instance.pointCrontroller = m_pointCrontroller;

        // InitPanel has to precede StartHome below, since OpenToPanel only finds panels that
        // InitPanel loaded.
        Singleton<BGUIManager>.Instance.InitPanel();                 //初始化UI面板
        Singleton<BGEffectManager>.Instance.InitSingleton();        //初始化特效
        Singleton<BGDataManager>.Instance.LoadGameScroe();          //初始化游戏分数
        Singleton<BGSwordManager>.Instance.InitSwordSing();         //初始化HanderSword
        Singleton<BGOrientationManager>.Instance.InitOrientation(); //初始化定向
        #endregion

        #region 场景体创建和回到主页
        PrepareScene(SceneType.Scene001);//创建场景
        StartHome();
        #endregion
        // Scales all game time by moveSpeed; BGSoundManager applies the same factor to music
        // pitch.
        Time.timeScale = ParameterData.moveSpeed;
    }
    /// <summary>
    /// 游戏场景，赛道初始化
    /// </summary>
    /// <param name="sType"></param>
    public void PrepareScene(SceneType sType)
    {
        // The previous track object is destroyed before the controller builds the new one.
        if (m_sceneObj != null)
        {
            Destroy(m_sceneObj);
        }
        m_sceneObj = m_sceneObjController.GetLevelSceneObj(sType);

    }
    /// <summary>
    /// 主页
    /// </summary>
    public void StartHome()
    {
        ParameterData.Gameover = true;
        Singleton<BGUIManager>.Instance.OpenToPanel(PanelType.Panel_GameHome);
        Singleton<DynamicModule>.Instance.Reset();
    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StarGame()
    {
        try
        {
            gState = GamePanState.Playing;
            DownTimeone = ParameterData.BgMlongTime;
            Singleton<BGUIManager>.Instance.OpenToPanel(PanelType.Panel_GameMain);
            // Stopping by name cancels a delay left from an earlier StarGame, so only one
            // CreateModel fires per game start.
            StopCoroutine("startDalayTime");
            StartCoroutine("startDalayTime");
            ParameterData.Gameover = false;
            ParameterData.curScore = 0;
            ParameterData.curBeilv = 0;
            ParameterData.combo = 0;
            ParameterData.combofied = 1;
            ParameterData.comboParamater = 1;
            Singleton<BGDataManager>.Instance.m_curScore = 0;
            // PlayBGM skips a clip that is already assigned, so if BGMSound is still playing it is
            // not restarted. After a game ends BGMResult is assigned, so the next StarGame starts
            // the song from the top.
            Singleton<BGSoundManager>.Instance.PlayBGM(BGMType.BGMSound, true);
            Singleton<DynamicModule>.Instance.Reset();
        }
        catch (Exception ex)
        {
            print(ex.Message + ex.StackTrace + ex.Source);
        }

    }
    /// <summary>
    /// 重置游戏
    /// </summary>

    public void ResetGame()
    {
        try
        {
            gState = GamePanState.Pasue;
            ParameterData.curScore = 0;
            ParameterData.curBeilv = 0;
            ParameterData.combo = 0;
            ParameterData.combofied = 1;
            ParameterData.comboParamater = 1;
            Singleton<BGDataManager>.Instance.m_curScore = 0;
            Singleton<DynamicModule>.Instance.Reset();
        }
        catch (Exception ex)
        {
            print(ex.Message + ex.StackTrace + ex.Source);
        }

    }
    /// <summary>
    /// 选择HnaderSword
    /// </summary>
    public void ChooseSword()
    {
        Singleton<BGSwordManager>.Instance.CrateToSword(ParameterData.swordType, LHandePos.transform, RHandePos.transform);//创建Hander
    }

    public void GameOver()
    {

    }

    IEnumerator startDalayTime()
    {
        yield return new WaitForSeconds(ParameterData.DelayTime);
        Singleton<BGDataReadManager>.Instance.CreateModel();//创建模型
    }

    public void Update()
    {
        if (gState == GamePanState.Playing)
        {
            // deltaTime is scaled by timeScale. For example, with moveSpeed 2, a countdown of 60
            // ends after 30 real seconds.
            DownTimeone -= Time.deltaTime;//计算游戏时间
            if (DownTimeone < 0.01f)
            {
                // Leaving the Playing state at once makes this block run only once per game.
                gState = GamePanState.Score;
                StartCoroutine("WaiDalayEnd");
                Singleton<BGSoundManager>.Instance.PlayBGM(BGMType.BGMResult, true);
                Singleton<DynamicModule>.Instance.GameOver();   //游戏结束，角色动画
                print("youxiGameOver");
                GameOver();
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    #region 协成管理
    IEnumerator WaiDalayEnd()//等待0.2f秒，再跳转面板调用
    {
        yield return new WaitForSeconds(0.2f);
        Singleton<BGUIManager>.Instance.OpenToPanel(PanelType.Panel_ScroeRaning);
    }

    /// <summary>
    /// 物体特效管理库，获取上一个特效的参数，停掉，激活现在的特效
    /// </summary>
    /// <param name="effect"></param>
    public void EffectLibController(GameObject effect)
    {
        // Keeps the two most recent effects. For calls with A, B and C: after B, A is deactivated
        // as old; after C, A is destroyed, B is deactivated and C becomes current.
        if (Effectgame != null)
        {
            if (OLdEffectgame != null)
            {
                Destroy(OLdEffectgame);
            }

                OLdEffectgame = Effectgame;
                OLdEffectgame.SetActive(false);
        }
        Effectgame = effect;
    }

    /// <summary>
    /// 重置射线指针状态
    /// </summary>
    public void SetRayLine()
    {
        // OpenToPanel calls this on every panel switch, so neither hand's pointer carries a stale
        // hit into the new panel.
        R_VRLinePointer.m_IsPointerIntersecting = false;
        L_VRLinePointer.m_IsPointerIntersecting = false;
    }
    #endregion
}
