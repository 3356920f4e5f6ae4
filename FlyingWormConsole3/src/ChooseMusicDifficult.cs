/*
 * Difficulty buttons for song selection. Each handler moves the highlight BGImage onto the pressed
 * button's anchored position. It then stores in ParameterData.difficaut the file-name suffix for
 * that difficulty.
 */
using UnityEngine;

public class ChooseMusicDifficult : MonoBehaviour {

    public RectTransform BGImage;
    public RectTransform easy;
    public RectTransform normal;
    public RectTransform hard;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void EASY()
    {
        BGImage.anchoredPosition3D = easy.anchoredPosition3D;
        ParameterData.difficaut = "1.json";
        print(ParameterData.difficaut);
    }
    public void NORMAL()
    {
        BGImage.anchoredPosition3D = normal.anchoredPosition3D;
        // Normal uses the bare ".json" suffix, while easy and hard put a digit before it.
        ParameterData.difficaut = ".json";
        print(ParameterData.difficaut);
    }
    public void HERD()
    {
        BGImage.anchoredPosition3D = hard.anchoredPosition3D;
        ParameterData.difficaut = "2.json";
        print(ParameterData.difficaut);
    }
}
