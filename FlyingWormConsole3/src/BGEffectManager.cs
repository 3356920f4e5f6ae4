/*
 * Loads every GameObject under Resources/Prefabs/Effects into a dictionary keyed by asset name,
 * then plays an effect by name by instantiating a copy at a point plus an offset. The Transform
 * overload places the copy relative to a pivot and reparents it either to that pivot or to the
 * pivot's parent. InitSingleton has to run before any effect can be found.
 */
using System.Collections.Generic;
using UnityEngine;

public class BGEffectManager : Singleton<BGEffectManager>
{
    private Dictionary<string, GameObject> m_allEffectDic = new Dictionary<string, GameObject>();

    public void InitSingleton()
    {
        GameObject[] asArry = Resources.LoadAll<GameObject>("Prefabs/Effects/");
        if (asArry.Length == 0)
        {
            CommonMeth.LogError("LoadAllEffects: No Effects.");
        }
        for (int i = 0; i < asArry.Length; i++)
        {
            // When two assets share a name, the first one loaded is kept.
            if (!m_allEffectDic.ContainsKey(asArry[i].name))
            {
                m_allEffectDic.Add(asArry[i].name, asArry[i]);
            }
        }
    }

    /// <summary>
    /// Transform effect,which attached a tran, and offset 坐标
    /// </summary>
    /// <param name="effect"></param>
    /// <param name="pivot"></param>
    /// <param name="offset"></param>
    /// <param name="life"></param>
    /// 
    /// <returns></returns>
    public GameObject PlayEffect(string effect, Transform pivot, Vector3 offset, float life, bool needParent = false)
    {
        GameObject gameObj = PlayEffect(effect, pivot.position, offset, life);
        print(effect);
        if (needParent)//是否设为子物体
        {
            // SetParent keeps the world position by default, so the effect stays at pivot plus
            // offset after reparenting.
            gameObj.transform.SetParent(pivot);
        }
        else
        {
            gameObj.transform.SetParent(pivot.parent);
        }
        // The scale is reset after parenting, so the effect uses unit scale relative to its new
        // parent.
        gameObj.transform.localScale = Vector3.one;
        return gameObj;
    }

    /// <summary>
    /// 播放特效的函数
    /// </summary>
    /// <param name="effect"></param>
    /// <param name="pivot"></param>
    /// <param name="offset"></param>
    /// <param name="lifeTime"></param>
    public GameObject PlayEffect(string effect, Vector3 pivot, Vector3 offset, float lifeTime)
    {
        GameObject tempObj = null;
        if (m_allEffectDic.ContainsKey(effect))
        {
            // A name that is not loaded logs an error and returns null, so callers of this
            // overload receive null.
            tempObj = GameObject.Instantiate(m_allEffectDic[effect]);
            tempObj.SetActive(true);
            tempObj.transform.position = pivot + offset;
        }
        else
        {
            Debug.LogError("No this effect," + effect);
        }
        return tempObj;
    }

    public void Clear()
    {
    }
}
