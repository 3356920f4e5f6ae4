using UnityEngine;
using cn.sharesdk.unity3d;

public class Test : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Runs automatically after the first scene loads, without this component being attached.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    public static void CheckTest()
    {
        Debug.Log("into Test");

        CheckVersion.CheckCanUseGfxDeviceAdvanceFrameGLES();
    }

}
