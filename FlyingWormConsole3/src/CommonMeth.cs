/*
 * Static helpers that load assets from Resources by joining a folder constant with an enum member
 * name, its numeric value or a given name. On a miss they log an error and return null.
 * BGSoundManager and BGUIManager call these during setup to fill their lookup tables. The class
 * also turns a score into a star count and wraps Unity's Debug logging.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
//通用的方法类

public class CommonMeth
{
    public const int GAME_TIME = 40;  //游戏时间

    public const string GAMENAME = "";

    //预设体地址
    public const string PREFABPATH = "Prefabs/";
    public const string PREFABPATH_Hand = "Prefabs/HandSword/";
    public const string PREFABPATH_MODELS = "Prefabs/Models/";
    public const string PREFABPATH_EFFECTS = "Prefabs/Effects/";
    public const string PREFABPATH_SCENES = "Prefabs/Scenes/";
    public const string PREFABPATH_UIPANEL = "Prefabs/UIPanel/";
    public const string PREFABPATH_ORITATION = "Prefabs/Orientation/";
    public const string PREFABPATH_SHAPES = "Prefabs/Shapes/";
    /// <summary>
    /// 加载预设体
    /// </summary>
    /// <param name="pType"></param>
    /// <returns></returns>
    public static GameObject LoadPrefab(PrefabType pType, string name)
    {
        // A PrefabType without a case below leaves this null, which the error log after the switch
        // reports.
        GameObject _tempPrefab = null;
        switch (pType)
        {
            case PrefabType.HandSword:
                _tempPrefab = Resources.Load<GameObject>(PREFABPATH_Hand + name);

                break;
            case PrefabType.Models:
                _tempPrefab = Resources.Load<GameObject>(PREFABPATH_MODELS + name);
                break;
            case PrefabType.Effects:
                _tempPrefab = Resources.Load<GameObject>(PREFABPATH_EFFECTS + name);
                break;
            case PrefabType.Scenes:
                _tempPrefab = Resources.Load<GameObject>(PREFABPATH_SCENES + name);
                break;
            case PrefabType.UIPanel:
                _tempPrefab = Resources.Load<GameObject>(PREFABPATH_UIPANEL + name);
                break;
        }

        if (_tempPrefab == null)
        {
            LogError("No this gameobject." + pType + "_" + name);
        }

        return _tempPrefab;
    }


    /// <summary>
    /// 加载所有特效预设体
    /// </summary>
    /// <returns></returns>
    public static GameObject[] LoadAllEffects()
    {
        GameObject[] allEffects = Resources.LoadAll<GameObject>(GAMENAME + "/" + PREFABPATH + "Effects");

        // Resources.LoadAll returns an empty array rather than null when nothing matches, so the
        // length check covers the missing-folder case.
        if (allEffects.Length == 0)
        {
            LogError("LoadAllEffects: No Effects.");
        }

        return allEffects;
    }

    /// <summary>
    /// 加载音频资源
    /// </summary>
    /// <param name="audio"></param>
    /// <returns></returns>
    public static AudioClip LoadAudioClip(SoundType audio)
    {
        // The path uses the enum member's name, so renaming a SoundType member breaks its lookup
        // unless the asset is renamed too.
        AudioClip _tempAudio = Resources.Load<AudioClip>("BG/Audio/" + audio.ToString());
        if (_tempAudio == null)
        {
            Debug.LogError("No This auio: " + audio);
        }

        return _tempAudio;
    }

    /// <summary>
    /// 加载HanderSword 预设体
    /// </summary>
    /// <param name="swordType"></param>
    /// <returns></returns>
    public static GameObject LoadHandSword(SwordType swordType)
    {
        GameObject _tempHandSword = Resources.Load<GameObject>(PREFABPATH_Hand + swordType.ToString());
        if (_tempHandSword == null)
        {
            Debug.LogError("Prefabs/HandSword/++No This swords: " + swordType);
        }

        return _tempHandSword;
    }

    /// <summary>
    /// 加载背景音乐
    /// </summary>
    /// <param name="bgm"></param>
    /// <returns></returns>
    public static AudioClip LoadBGMClip(BGMType bgm)
    {
        AudioClip _tempBgm = null;
        // BGMSound is resolved from the runtime value ParameterData.songName under the Songs
        // folder, so one enum key can load different tracks. Every other type loads by member
        // name; for example, BGMResult loads "BG/Audio/BGMResult".
        if (bgm == BGMType.BGMSound)
        {
            _tempBgm = Resources.Load<AudioClip>("BG/Audio/Songs/" + ParameterData.songName);
            Debug.Log("改变的歌曲名字：" + ParameterData.songName);

        }
        else
        {
            _tempBgm = Resources.Load<AudioClip>("BG/Audio/" + bgm.ToString());
        }
        if (_tempBgm == null)
        {
            Debug.LogError("No this bgmClip " + bgm);
        }

        return _tempBgm;
    }

    /// <summary>
    /// 加载背景中的Model
    /// </summary>
    /// <param name="mdType"></param>
    /// <returns></returns>
    public static Transform LoadBGModelType(ModelType mdType)
    {
        Transform _tempModel = Resources.Load<Transform>(PREFABPATH_MODELS + mdType.ToString());
        if (_tempModel == null)
        {
            Debug.LogError("No this mdType " + mdType);
        }

        return _tempModel;
    }

    /// <summary>
    /// 加载Sence
    /// </summary>
    /// <param name="sType"></param>
    /// <returns></returns>
    public static GameObject LoadBGSenceType(SceneType sType)
    {
        GameObject _tempSence = Resources.Load<GameObject>(PREFABPATH_SCENES + sType.ToString());
        if (_tempSence == null)
        {
            Debug.LogError("No this senceType " + sType);
        }

        return _tempSence;
    }

    /// <summary>
    /// 加载背景中的UIPlane
    /// </summary>
    /// <param name="pType"></param>
    /// <returns></returns>
    public static GameObject LoadBGUIPlane(PanelType pType)
    {
        GameObject _tempPanel = Resources.Load<GameObject>(PREFABPATH_UIPANEL + pType.ToString());
        if (_tempPanel == null)
        {
            Debug.LogError("No this UIplaneType " + pType);
        }

        return _tempPanel;
    }

    /// <summary>
    /// 加载定向预设体
    /// </summary>
    /// <param name="orientation"></param>
    /// <returns></returns>
    public static GameObject LoadOrientation(OrientationType orientation)
    {
        // Uses the enum's numeric value rather than its name, so orientation prefabs are named by
        // integer; a value of 2 loads "Prefabs/Orientation/2".
        GameObject _tempOrientation = Resources.Load<GameObject>(PREFABPATH_ORITATION + (int)orientation);
        if (_tempOrientation == null)
        {
            Debug.LogError("No this OrientationType " + orientation);
        }

        return _tempOrientation;
    }

    /// <summary>
    /// Score计算星星
    /// </summary>
    /// <param name="score"></param>
    /// <returns></returns>
    public static int TranslateToStars(int score)
    {
        if (score < 0)
        {
            return -1;
        }

        if (score >= 0 && score <= 500)
        {
            return 0;
        }
        if (score > 500 && score <= 1200)
        {
            return 1;
        }
        if (score > 1200 && score < 2500)
        {
            return 2;
        }
        return 3;
    }


    #region 日志输出
    /// <summary>
    /// 日志输出
    /// </summary>
    /// <param name="str"></param>
    public static void Log(string str)

    {
        Debug.Log(str);
    }

    /// <summary>
    /// 错误输出
    /// </summary>
    /// <param name="str"></param>
    public static void LogError(string str)
    {
        Debug.LogError(str);
    }

    /// <summary>
    /// 警告输出
    /// </summary>
    /// <param name="str"></param>
    public static void LogWarning(string str)
    {
        Debug.LogWarning(str);
    }
    #endregion
}
