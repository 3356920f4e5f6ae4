using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pause panel. Time.timeScale = 0 stops timed game logic until Continue sets it back to
/// ParameterData.moveSpeed, or Return to 1.
/// </summary>
public class GameStopControl : UIPanelItem {
    //当前得分
    public Text songName;
    public Text nowScore;
    // Use this for initialization
    void Start()
    {
        nowScore.text = ParameterData.curScore.ToString() + "FTS";
        songName.text = ParameterData.titles + " -50% COMPLETE";
        Time.timeScale = 0;
        Singleton<BGSoundManager>.Instance.PauseBg();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void ReturnHome()
    {
        // Time is restored first, so the reset that follows runs at normal speed.
        Time.timeScale = 1;
        Singleton<BGUIManager>.Instance.OpenToPanel(PanelType.Panel_GameHome);
        Singleton<BGSoundManager>.Instance.StopBg();
        Singleton<GameMusicWork>.Instance.ResetGame();
        Singleton<BGDataReadManager>.Instance.DeleteBoard();

    }
    //继续游戏
    public void ContunieGame()
    {
        Singleton<BGSoundManager>.Instance.ContiueBg();
        Time.timeScale = ParameterData.moveSpeed;
        Singleton<BGUIManager>.Instance.OpenToPanel(PanelType.Panel_GameMain);
        ParameterData.Gameover = false;
    }
    //退出游戏
    public void QuitGame()
    {
        Application.Quit();
    }

}
