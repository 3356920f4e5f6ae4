using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every member is static, so one set of values is shared by all code that reads or writes it,
/// without creating an instance.
/// </summary>
public class ParameterData
{
    /// <summary>
    /// These lists start as null, as static reference fields do, so they must be assigned before
    /// any code enumerates them.
    /// </summary>
    public static List<Module> modules;
    public static List<Rhythm> rhythms;
    public static List<BgColor> bgColors;
    public static List<MusicData> musicDatas;
    
    
    public static List<GameData> gamescores;
    public static GameData gameData;
    public static string filebao = "100100_DIP";
    public static string songNameJson = "DIP";
    /// <summary>
    /// Holds a file extension string.
    /// </summary>
    public static string difficaut = ".json";
    public static string songName = "DIP";
    public static float moveSpeed = 1;
    public static int chooseID = 0;
    public static float musicBPM = 1;
    public static float timeCreat = 0.18292683f;
    public static float BgMlongTime = 175;
    public static float DelayTime = 0.5f;
    public static float MoveTime = 2.1f;
    /// <summary>
    /// Starts true, so the game reads as over until something sets it to false.
    /// </summary>
    public static bool Gameover = true;
    public static SceneType sceneType = SceneType.Scene001;
    public static PanelType panelType = PanelType.Panel_GameMain;
    public static bool isSwordPai = true;
    public static SwordType swordType = SwordType.SwordPai;
    public static string titles = "";
    
    /// <summary>
    /// These three start at zero by default, while the two fields after them start at one.
    /// </summary>
    public static int curScore;
    public static int curBeilv;
    public static int combo;
    public static int combofied = 1;
    public static int comboParamater = 1;
}
