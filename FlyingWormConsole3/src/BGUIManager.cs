/*
 * Keeps one prefab per PanelType, loaded by InitPanel, and a single live panel instance in
 * uIPanelItem. OpenToPanel always replaces the live instance with a fresh copy and resets both VR
 * ray pointers. JumpToPanel replaces the instance only when the requested panel's script type
 * differs from the live one's. InitPanel must run before either of them, or their lookups find
 * nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// UI管理面板
/// </summary>
public class BGUIManager : Singleton<BGUIManager>
{
    public GameObject uIPanelItem;
    //当前出现在界面上的面板
    private List<PanelType> panelTypes = new List<PanelType>();
    private Dictionary<PanelType, UIPanelItem> m_allUIMDic = new Dictionary<PanelType, UIPanelItem>();

    public void InitPanel()
    {
        // Stores the prefab's UIPanelItem component, not an instance; OpenToPanel and JumpToPanel
        // clone its GameObject on demand.
        foreach (PanelType _panelType in Enum.GetValues(typeof(PanelType)))
        {
            GameObject go = CommonMeth.LoadBGUIPlane(_panelType);

            UIPanelItem _tempUIPanel = go.GetComponent<UIPanelItem>();
            if (_tempUIPanel != null)
            {
                m_allUIMDic[_panelType] = _tempUIPanel;
            }
            else
            {
                Debug.LogError("No this  UIPanelItem. " + _panelType);
            }

        }
    }

    /// <summary>
    /// 界面跳转
    /// </summary>
    /// <param name="pan"></param>
    public void OpenToPanel(PanelType pan)
    {
        if (m_allUIMDic.ContainsKey(pan))
        {
            // The new copy is created before the old one is destroyed. Destroy is deferred to the
            // end of the frame, so both exist briefly.
            GameObject _tempUIPanel = GameObject.Instantiate(m_allUIMDic[pan].gameObject);
            if (uIPanelItem != null)
            {
                GameObject.Destroy(uIPanelItem);
            }

            Singleton<GameMusicWork>.Instance.SetRayLine();
            uIPanelItem = _tempUIPanel;
        }
    }

    /// <summary>
    /// 对话框跳转
    /// </summary>
    /// <param name="pan"></param>
    public void JumpToPanel(PanelType pan)
    {
        // The panel's script type tells the panels apart, so the panel already shown is kept.
        if (m_allUIMDic.ContainsKey(pan) && (uIPanelItem == null || m_allUIMDic[pan].GetType() != uIPanelItem.GetComponent<UIPanelItem>().GetType()))
        {
            if (uIPanelItem != null)
            {
                GameObject.Destroy(uIPanelItem);
            }
            // The clone replaces the reference immediately, so a later JumpToPanel in the same
            // frame compares against the new panel.
            uIPanelItem = GameObject.Instantiate(m_allUIMDic[pan].gameObject);
        }
    }

    public void RollBack(PanelType pan)
    {

    }
}
