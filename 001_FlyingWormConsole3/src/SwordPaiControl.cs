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
        // Mirrors ParameterData.isSwordPai every frame, so it overrides any other toggling of
        // gamePai.
        if (ParameterData.isSwordPai)
        {
            gamePai.SetActive(true);
        }
        else
        {
            gamePai.SetActive(false);
        }
    }
}
