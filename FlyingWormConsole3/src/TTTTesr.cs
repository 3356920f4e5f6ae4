/*
 * Sound test: on start it plays the BGM and a hit sound and tints planeQuie red. F steps both the
 * BGM and sound enum values forward by one and plays the new sound; G plays the miss sound.
 */
using UnityEngine;
using HVRCORE;

public class TTTTesr : MonoBehaviour
{
    public GameObject planeQuie;
    string Bgmusic = "BGMSound1";
    BGMType bgmType = BGMType.BGMSound;
    SoundType soundType = SoundType.AudioHit;

    void Start()
    {
        Singleton<BGSoundManager>.Instance.PlayBGM(bgmType, true);
        Singleton<BGSoundManager>.Instance.PlaySound(soundType);
        planeQuie.GetComponent<MeshRenderer>().material.color = Color.red;
    }



    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F))
        {
            // bgmType is advanced here, but only the sound is played again; the BGM keeps the
            // value chosen at start.
            bgmType = bgmType + 1;
            soundType = soundType + 1;
            Singleton<BGSoundManager>.Instance.PlaySound(soundType);
        }

        if (Input.GetKeyDown(KeyCode.G))
        {
            Singleton<BGSoundManager>.Instance.PlaySound(SoundType.AudioHitMiss);
        }
    }
}
