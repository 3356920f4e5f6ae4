/*
 * One row of the song list. ChooseMusicControl sets musicData and musicid and then calls OnInitDo,
 * which fills the title, artist and cover icon. A click sends musicid back through ChangeUI.
 * chooseMusicControl is not set by ProcessingData, so it must come from the cloned template's
 * reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class IteamSongs : MonoBehaviour {

    public string songName;
    public string auther;
    public string InamgeName;

    public GameObject ImageTrue;

    public Text textsongName;
    public Text textautherName;

    public Image imageIcone;

    public MusicData musicData;

    public int musicid;
    public ChooseMusicControl chooseMusicControl;

    public Image imageBG;
    // Use this for initialization
    void Start () {

       
    }
    public void OnInitDo()
    {
        // Leaves the row's default texts when no data was assigned.
        if (musicData!=null)
        {
            songName = musicData.SongTitle;
            auther = musicData.Artist;
            InamgeName = musicData.Cover;
            imageIcone.sprite =Resources.Load("BG/Images/" + musicData.Cover, typeof(Sprite)) as Sprite;
           

            textsongName.text = musicData.SongTitle;
            textautherName.text = musicData.Artist;
            if (musicid==0)
            {
                // Only the row with index 0 hides its background image.
                imageBG.enabled = false;
            }
       
        }
    }
    // Update is called once per frame
    void Update () {
		
	}

    public void OnClickCoose()
    {
        chooseMusicControl.ChangeUI(musicid);

    }
}
