using UnityEngine;
using HVRCORE;
using UnityEngine.UI;

public class TEST : MonoBehaviour
{
    IController m_Controller;
    public ControllerIndex controllerIndex;

    void Awake()
    {
    }

    void Start()
    {
        // The controller is looked up once here. Without it, Update skips the controller's buttons.
        IControllerHandle handle = HvrApi.GetControllerHandle();
        //只会获取一次控制器
        if (handle != null && m_Controller == null)
        {
            // LEFT_CONTROLLER maps to handle index 2. Any other value maps to index 1.
            if (controllerIndex == ControllerIndex.LEFT_CONTROLLER)
            {
                m_Controller = handle.GetControllerByIndex((int)ControllerIndex.LEFT_CONTROLLER);
            }
            else
            {
                m_Controller = handle.GetControllerByIndex((int)ControllerIndex.RIGHT_CONTROLLER);
            }
        }


    }

    // Update is called once per frame
    void Update()
    {
        // T pauses the game: the stop panel opens, music pauses, and timeScale 0 freezes
        // everything that runs on scaled time.
        if (Input.GetKeyDown(KeyCode.T))
        {
            print("UIUIUIUIUIUIUI");
            ParameterData.Gameover = true;
            Singleton<BGUIManager>.Instance.OpenToPanel(PanelType.Panel_GameStop);
            Singleton<BGSoundManager>.Instance.PauseBg();
            Time.timeScale = 0;
        }

        // Y resumes the game: music continues, timeScale goes back to ParameterData.moveSpeed and
        // the round plays on.
        if (Input.GetKeyDown(KeyCode.Y))
        {
            print("HHHHHHH");
            Singleton<BGSoundManager>.Instance.ContiueBg();
            Time.timeScale = ParameterData.moveSpeed;
            Singleton<BGUIManager>.Instance.OpenToPanel(PanelType.Panel_GameMain);
            ParameterData.Gameover = false;
        }

        // U goes home. timeScale is set back to 1 before StarGame, so a game started after a T
        // pause does not begin frozen; the old round's spawning stops and its notes are removed.
        if (Input.GetKeyDown(KeyCode.U))
        {
            print("VVVVVVVVVVVVVVVV");
            Singleton<BGSoundManager>.Instance.StopBg();
            Time.timeScale = 1;
            Singleton<BGUIManager>.Instance.OpenToPanel(PanelType.Panel_GameHome);
            Singleton<BGDataReadManager>.Instance.StopCoroutine("CraetModels");
            Singleton<BGDataReadManager>.Instance.DeleteBoard();
            Singleton<GameMusicWork>.Instance.StarGame();
        }

        if (m_Controller == null)
        {
            return;
        }

        if (m_Controller.IsButtonPressed(ButtonType.BOTTOMBTN))
        {

            ParameterData.Gameover = true;
            Singleton<BGUIManager>.Instance.OpenToPanel(PanelType.Panel_GameStop);
        }

        // The trigger quits the application.
        if (m_Controller.IsButtonPressed(ButtonType.ButtonTrigger))
        {

            Application.Quit();
        }


        m_Controller.IsButtonDown(ButtonType.BOTTOMBTN);

        m_Controller.IsButtonUp(ButtonType.BOTTOMBTN);




        if (m_Controller.IsButtonTouching(ButtonType.BOTTOMBTN))
        {
            // Vibration always goes to the controller at index 2, whatever controllerIndex is set
            // to.
            HvrApi.GetControllerHandle().GetControllerByIndex((int)ControllerIndex.LEFT_CONTROLLER).StartVibration(0.5f, 2, 1f, HVRPluginCore.HVRControllerWaveformType.Type1);
        }


    }
}
