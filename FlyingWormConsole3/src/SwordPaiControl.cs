using UnityEngine;

public class SwordPaiControl : MonoBehaviour
{
    public GameObject gamePai;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Mirrors the chosen sword type every frame, so it overrides any other toggling of
        // gamePai.
        if (ParameterData.swordType == SwordType.SwordPai)
        {
            gamePai.SetActive(true);
        }
        else
        {
            gamePai.SetActive(false);
        }
    }
}
