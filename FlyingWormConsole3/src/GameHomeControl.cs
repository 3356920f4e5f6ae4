/*
 * Home-screen controller that shows one of five panels at a time: the first-run hint Tioshil,
 * warning, how-to-play, song choice and sword choice. A PlayerPrefs flag decides whether the hint
 * or the warning shows first. Buttons, or the C, V, B, N, M and J keys, switch panels. Choosing
 * the sword panel loads rhythm data and changes the background sound. AgainGame starts the round
 * through GameMusicWork and destroys this home panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameHomeControl : UIPanelItem
{
    public GameObject Tioshil;
    //警告面板
    public GameObject Warings;
    //玩法面板
    public GameObject NotesBoo;
    //选择歌曲面板
    public GameObject ChooseMusic;
    //剑面板
    public GameObject ChooseSword;

    public GameObject PaiT;
    public GameObject BangT;
    // Use this for initialization
    void Start()
    {
        // GetInt returns 0 for a missing key, so a first launch shows the Tioshil hint and later
        // launches open on the warning.
        Debug.LogError(PlayerPrefs.GetInt("IsFirst"));
        if (PlayerPrefs.GetInt("IsFirst") != 1)
        {
            Tioshil.SetActive(true);
            Warings.SetActive(false);
        }
        else
        {
            Tioshil.SetActive(false);
            Warings.SetActive(true);
        }
        NotesBoo.SetActive(false);
        ChooseMusic.SetActive(false);
        ChooseSword.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            TishiButoon();
        }
        if (Input.GetKeyDown(KeyCode.V))
        {
            ChangeWaring();
        }
        if (Input.GetKeyDown(KeyCode.B))
        {
            ChangeMaiing();
        }
        if (Input.GetKeyDown(KeyCode.N))
        {
            ChangeCHooseHome();
        } 
        if (Input.GetKeyDown(KeyCode.M))
        {
            ChangeCHooseSword();
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            AgainGame();
        }
        
    }
    // 提示引导作用  我知道了
    public void TishiButoon()
    {

        // Persisting the flag makes later launches skip the hint.
        PlayerPrefs.SetInt("IsFirst", 1);
        Tioshil.SetActive(false);
        Warings.SetActive(true);
        NotesBoo.SetActive(false);
        ChooseMusic.SetActive(false);
        ChooseSword.SetActive(false);
    }
    // 警告牌
    public void ChangeWaring()
    {
        Tioshil.SetActive(false);
        Warings.SetActive(true);
        NotesBoo.SetActive(false);
        ChooseMusic.SetActive(false);
        ChooseSword.SetActive(false);
    }
    //玩法牌
    public void ChangeMaiing()
    {
        Tioshil.SetActive(false);
        Warings.SetActive(false);
        NotesBoo.SetActive(true);
        ChooseMusic.SetActive(false);
        ChooseSword.SetActive(false);
    }
    public void ChangeCHooseHome()
    {
        Tioshil.SetActive(false);
        Warings.SetActive(false);
        NotesBoo.SetActive(false);
        ChooseMusic.SetActive(true);
        ChooseSword.SetActive(false);
    }

    public void ChangeCHooseSword()
    {
        Tioshil.SetActive(false);
        Warings.SetActive(false);
        NotesBoo.SetActive(false);
        ChooseMusic.SetActive(false);
        ChooseSword.SetActive(true);
        // Rhythm data is read as soon as the sword panel opens, so the song and difficulty must
        // already be chosen by then.
        Singleton<BGDataReadManager>.Instance.GetRhythmData();
        Singleton<BGSoundManager>.Instance.ChangeBGSound();
    }
    public void ChoosePai()
    {
        // Stores the chosen sword type in ParameterData and shows only the matching marker object.
        ParameterData.swordType = SwordType.SwordPai;
        PaiT.SetActive(true);
        BangT.SetActive(false);
        print("Pai");
    }
    public void ChooseBang()
    {
        ParameterData.swordType = SwordType.SwordBang;
        PaiT.SetActive(false);
        BangT.SetActive(true);
        print("Bang");
    }

    public void AgainGame()
    {

        Singleton<BGDataReadManager>.Instance.GetRhythmData();
        Singleton<BGSoundManager>.Instance.ChangeBGSound();

        // Runs the same data and sound setup as the sword panel, then selects the sword and starts
        // the game.
        Singleton<GameMusicWork>.Instance.ChooseSword();
        Singleton<GameMusicWork>.Instance.StarGame();

        // Destroying the panel also runs UIPanelItem's OnDestroy, which destroys m_panelObj if it
        // is set.
        Destroy(gameObject);

    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
