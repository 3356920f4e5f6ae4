using UnityEngine;
using UnityEngine.UI;

public class FPSCounter : MonoBehaviour
{
    private double lastInterval;
    private int frames;
    public float updateInterval = 0.5f;
    private float fps;
    public Text text;
    // Use this for initialization
    void Start()
    {
        // set the previous time to now
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }
    // Update is called once per frame
    void Update()
    {
        ++frames;
        float timeNow = Time.realtimeSinceStartup;
        // Updates every updateInterval seconds of real time, so the reading does not depend on
        // timeScale. For example, 30 frames in 0.5 s gives 60 fps.
        if (timeNow > lastInterval + updateInterval)
        {
            fps = (float)(frames / (timeNow - lastInterval));
            frames = 0;
            lastInterval = timeNow;
            text.text = fps + " fps";
        }
    }
}
