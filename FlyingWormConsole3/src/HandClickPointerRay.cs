/*
 * Toggles between menu pointer rays and hand swords each frame based on ParameterData.Gameover.
 * While it is true, the rays are shown and both swords hidden. Otherwise the rays are hidden and
 * the swords shown.
 */
using UnityEngine;

public class HandClickPointerRay : MonoBehaviour
{

    public GameObject  R_RayLine;
    public GameObject  L_RayLine;
    public GameObject R_RayYuan;
    public GameObject L_RayYuan;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Gameover is set by BGDataReadManager after the last rhythm row. Since this runs every
        // frame, any other toggling of these objects is overridden.
        if (ParameterData.Gameover)
        {
            R_RayLine.SetActive(true);
            L_RayLine.SetActive(true);
            R_RayYuan.SetActive(true);
            L_RayYuan.SetActive(true);

            // The swords exist only after BGSwordManager.CrateToSword has run, hence the null
            // checks.
            if (BGSwordManager.Instance.LNowHandesword != null)
            {
                BGSwordManager.Instance.LNowHandesword.SetActive(false);
            }
            if (BGSwordManager.Instance.RNowHandesword != null)
            {
                BGSwordManager.Instance.RNowHandesword.SetActive(false);
            }
         
        }
        else
        {

            // All four ray objects must be assigned, because they are used without null checks.
            R_RayLine.SetActive(false);
            L_RayLine.SetActive(false);
            R_RayYuan.SetActive(false);
            L_RayYuan.SetActive(false);

            if (BGSwordManager.Instance.LNowHandesword != null)
            {
                BGSwordManager.Instance.LNowHandesword.SetActive(true);
            }
            if (BGSwordManager.Instance.RNowHandesword != null)
            {
                BGSwordManager.Instance.RNowHandesword.SetActive(true)
                    ;
            }


        }
    }
}
