/*
 * Makes a water material react to music. Each frame, Update moves the material's _wave_power a
 * tenth of the way toward the first audio band times value, clamped to minValue and maxValue.
 */
using UnityEngine;

public class WaterRippleTest : MonoBehaviour
{

    public AudioVisualizer audioVisualizer;
    public float value = 3;
    public float maxValue;
    public float minValue;
    public float initValue;
    public float Scope;
    float currentValue;
    float MusicValue;

    // Update is called once per frame
    void Update()
    {

        currentValue = GetComponent<Renderer>().material.GetFloat("_wave_power");

        GetComponent<Renderer>().material.SetFloat("_wave_power", Mathf.Lerp(currentValue, Mathf.Clamp(AudioVisualizer._samplesBandBuffer[0] * value, minValue, maxValue), 0.1f));

    }

}
