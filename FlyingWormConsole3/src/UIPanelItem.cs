/*
 * Base class for UI panels. Awake calls the virtual Init. OnDestroy calls the virtual
 * OnPanelDestroy, which destroys m_panelObj when it is set. CloseUI only hides m_panelObj, which
 * must be assigned first.
 */
using UnityEngine;

public class UIPanelItem : MonoBehaviour
{
    protected GameObject m_panelObj;

    private void OnEnable()
    {
       
    }

    // Use this for initialization
    void Awake()
    {
        Init();
    }

    void OnDestroy()
    {
        OnPanelDestroy();
    }

    public  virtual void Init()
    {

    }

    public virtual void OnPanelDestroy() 
    {
        if (m_panelObj != null)
        {
            GameObject.Destroy(m_panelObj);
        }
    }
    public void CloseUI()
    {
        m_panelObj.SetActive(false);
    }
}
