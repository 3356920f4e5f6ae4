using UnityEngine;
using UnityEngine.UI;

public class GameMainControl : UIPanelItem
{
   
    public Text T_Scroe;
    public Text T_COMBO;
    public Text T_Combopara;
    public Slider slider;
    // Use this for initialization
    void Start()
    {
       
      

    }
    public override void Init()
    {
        base.Init();
      
        T_Scroe.enabled = true;
    }
    // Update is called once per frame
    void Update()
    {
        UIMaingame();
    }
    float elapsedTime;
    public void UIMaingame()
    {
        T_Scroe.enabled = true;
        T_Scroe.text = ParameterData.curScore + " PTS";
        T_COMBO.text = ParameterData.combo.ToString();
        T_Combopara.text = ParameterData.comboParamater.ToString();

        // Elapsed time comes from the round's own countdown. The fill ratio passes 1 if the song
        // runs past BgMlongTime.
        elapsedTime = ParameterData.BgMlongTime - Singleton<GameMusicWork>.Instance.DownTimeone;
        slider.value = elapsedTime / ParameterData.BgMlongTime;
        m_progree.material.SetFloat("_Fill",elapsedTime / ParameterData.BgMlongTime);
    }
    public Renderer m_progree;

}
