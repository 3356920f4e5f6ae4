/*
 * Builds the song-selection list and copies the chosen song's settings into the shared
 * ParameterData statics. ProcessingData clones the Items template under Content once per entry in
 * ParameterData.musicDatas and hands each clone its MusicData and list index. It then calls
 * ChangeUI for the stored chooseID, so the last selection is shown again. ChangeUI is also the
 * callback each row's IteamSongs invokes on click. It turns the song's string fields into floats
 * and fills the values that later gameplay reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseMusicControl : MonoBehaviour {
    
    public Text text;
    public Image imagebig;
    public GameObject Items;
    public GameObject Content;

    // Use this for initialization
    void Start () {
        ProcessingData();

    }
    
    //处理数据
    public void ProcessingData()
    {
        for (int i = 0; i < ParameterData.musicDatas.Count; i++)
        {
            // Each clone is parented to Content, so the list shows rows in musicDatas order. The
            // template may be kept inactive, which is why the clone is activated.
            GameObject loadItems= Instantiate(Items, Content.transform);
            loadItems.SetActive(true);
            IteamSongs iteamsong= loadItems.transform.GetComponent<IteamSongs>();
            if (iteamsong==null)
            {
                // Falls back to adding the component when the template lacks it, so the
                // assignments below always have a target.
                iteamsong = loadItems.AddComponent<IteamSongs>();
              
            }
            iteamsong.musicData = ParameterData.musicDatas[i];
            iteamsong.musicid = i;
            iteamsong.OnInitDo();

        }
        // musicDatas must be non-empty and chooseID must be a valid index, or the list indexer in
        // ChangeUI throws.
        ChangeUI(ParameterData.chooseID);
    }
    //转换UI
    public void ChangeUI(int ids)
    {
        //名字
        text.text = ParameterData.musicDatas[ids].SongTitle;
        // titles is kept for other panels, such as the pause screen that shows the song name.
        ParameterData.titles= ParameterData.musicDatas[ids].SongTitle;
        //图片
        imagebig.sprite =Resources.Load("BG/Images/"
            + ParameterData.musicDatas[ids].Cover,typeof(Sprite))as Sprite;
        //BPM
        ParameterData.musicBPM = System.Convert.ToSingle(ParameterData.musicDatas[ids].BPM);
        //偏移队打击时间;
        ParameterData.timeCreat =
            15f / ParameterData.musicBPM;
        
        //AB音乐的长度;
        ParameterData.BgMlongTime = System.Convert.ToSingle(ParameterData.musicDatas[ids].Duration);
        //AB音乐的偏移;
        ParameterData.DelayTime = System.Convert.ToSingle(ParameterData.musicDatas[ids].Offset);
        //AB音乐的速度;
        ParameterData.MoveTime = System.Convert.ToSingle(ParameterData.musicDatas[ids].NoteSpeed);
        //song.oog
        ParameterData.songName = ParameterData.musicDatas[ids].SongFileName;
        //文件包名
        ParameterData.filebao = ParameterData.musicDatas[ids].DirPath;

        //对象json名字
        ParameterData.songNameJson=ParameterData.musicDatas[ids].BeatmapFileName;
        
        // Storing the index lets the next ProcessingData call reselect this song.
        ParameterData.chooseID = ids;

        print("BPM; "+ ParameterData.musicBPM + "DelayTime: "+ParameterData.DelayTime+
            "BgMlongTime: "+ParameterData.BgMlongTime +"MoveTime: "+
            ParameterData.MoveTime+"filebao: "+ParameterData.filebao);
    }
    // Update is called once per frame
    void Update () {
		
	}
}
