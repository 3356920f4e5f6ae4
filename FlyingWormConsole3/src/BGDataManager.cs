/*
 * Keeps the saved score table and the combo multiplier state. LoadGameScroe reads a JSON list of
 * GameData from a file under Application.dataPath and shares that list through
 * ParameterData.gamescores. ChangeComboPara turns a live combo count into a tier from 1 to 4, and
 * GetComboParameter turns a tier into a multiplier of 1, 2, 4 or 8. Both steps only ever raise the
 * values stored in ParameterData. GetComboParameterGui sets the multiplier outright.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LitJson;

public class BGDataManager : Singleton<BGDataManager>
{
    private List<GameData> m_gameData = new List<GameData>();
    public int m_curScore = 0;
    string saveStr = "/StreamingAssets/GameSorce.json";
    string prefStr = "/StreamingAssets/GameSorce1.json";
    public void LoadGameScroe()
    {
        // When the file is missing, only a message is printed and m_gameData keeps its previous
        // contents.
        if (File.Exists(Application.dataPath + saveStr))
        {
            JsonReader reader = new JsonReader(File.ReadAllText(Application.dataPath + saveStr));
            m_gameData = JsonMapper.ToObject<List<GameData>>(reader);
            // ParameterData.gamescores and m_gameData refer to the same list, so later changes
            // through either are seen by both.
            ParameterData.gamescores = m_gameData;
            if (m_gameData.Count > 0)
            {
                for (int i = 0; i < m_gameData.Count; i++)
                {
                }
            }
        }
        else
        {
            print("EEEEEEEEEEEEEEEEEEEEEEEEEEERRRRRRRRRRRROOOOOOOOE");
        }
    }
    public void SaveGame()
    {
        // File.Create creates the file or truncates an existing one. Nothing is written, so the
        // file ends up empty.
        using (FileStream fs = File.Create(Application.dataPath + prefStr))
        {
            using (StreamWriter sw = new StreamWriter(fs))
            {
                sw.Flush();
                sw.Close();
                fs.Close();
            }
        }
    }

    //计算当前分数的是否增加
    public void ChangeScore(int score)
    {
        //读取总得分数据；
        for (int i = 0; i < m_gameData.Count; i++)
        {
            // Only the parameter's local copy is set to zero.
            if (m_gameData[i].GameScore <= score)
            {
                score = 0;
            }
        }
    }

    //计算连击倍数
    public void ChangeComboPara(int combo)
    {
        int combofi = 1;
        // Ranges: 0–2 gives tier 1, 3–4 gives 2, 5–9 gives 3, 10–199 gives 4. Negative counts and
        // counts of 200 or more keep tier 1. For example, combo 4 gives tier 2.
        if (combo < 3 && combo >= 0)
        {
            combofi = 1;
        }
        else
        {
            if (combo < 5 && combo >= 3)
            {
                combofi = 2;
            }
            else
            {
                if (combo < 10 && combo >= 5)
                {
                    combofi = 3;
                }
                else
                {
                    if (combo < 200 && combo >= 10)
                    {
                        combofi = 4;
                    }
                }
            }
        }

        // The tier only rises. With combofied already at 3, a combo of 4 (tier 2) changes nothing
        // and the multiplier is not recomputed.
        if (ParameterData.combofied < combofi)
        {
            ParameterData.combofied = combofi;
            GetComboParameter(ParameterData.combofied);
        }
    }


    // 获取连击倍数
    public void GetComboParameter(int combofied)
    {
        int parater = 1;
        switch (combofied)
        {
            case 1:
                parater = 1;
                break;
            case 2:
                parater = 2;
                break;
            case 3:
                parater = 4;
                break;
            case 4:
                parater = 8;
                break;
            default:
                break;
        }
        // A tier outside 1–4 keeps parater at 1, and the stored multiplier is never lowered by
        // this method.
        if (ParameterData.comboParamater < parater)
        {
            ParameterData.comboParamater = parater;
        }
    }
    // 获取连击倍数
    public void GetComboParameterGui(int combofied)
    {
        switch (combofied)
        {
            case 1:
                // Unlike GetComboParameter, this assigns even when the new value is lower. A tier
                // outside 1–4 leaves the multiplier unchanged.
                ParameterData.comboParamater= 1;
                break;
            case 2:
                ParameterData.comboParamater = 2;
                break;
            case 3:
                ParameterData.comboParamater = 4;
                break;
            case 4:
                ParameterData.comboParamater = 8;
                break;

        }
    }
    public List<int> GetHistoryScore(int sceneIndex, int levelIndex)
    {
        List<int> historyScoreList = new List<int>();
        return historyScoreList;
    }
}

/// <summary>
/// One score-table entry. LitJson fills these public properties from JSON keys of the same names.
/// </summary>
[Serializable]
public class GameData
{
    /// <summary>
    /// 名字(排名)
    /// </summary>
    public int Name { get; set; }
    /// <summary> 关卡得分
    /// 游戏分数
    /// </summary>
    public int GameScore { get; set; }

    /// <summary>
    /// 排名
    /// </summary>
    public int Ranking { get; set; }


}
