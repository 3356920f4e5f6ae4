/*
 * Drives child objects like an audio bar graph. Start caches the children in order, and each frame
 * Update eases child i's local height toward a level taken from band i of AudioVisualizer's shared
 * buffer.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageTest : MonoBehaviour
{

    public AudioVisualizer audioVisualizer;
    public float maxValue = 2f;
    public float minValue = 0.5f;
    public float value = 5f;
    public float initValue;
    float currentValue;
    List<Transform> childStage;
    int index;
    void Start()
    {
        childStage = new List<Transform>();
        // Child order decides which band each child follows, so the buffer needs at least as many
        // bands as there are children.
        for (int i = 0; i < transform.childCount; i++)
        {
            childStage.Add(transform.GetChild(i));
        }
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < childStage.Count; i++)
        {
            currentValue = childStage[i].localPosition.y;

            // Band 0.2 times value 5 gives 1, which lies within 0.5 to 2, so the child eases
            // toward 1. Band 0.05 gives 0.25, which is below minValue, so the child eases toward
            // 0. Each frame covers a tenth of the gap.
            if (AudioVisualizer._samplesBandBuffer[i] * value > minValue)
            {
                childStage[i].localPosition = new Vector3(childStage[i].localPosition.x, Mathf.Lerp(currentValue, Mathf.Clamp(AudioVisualizer._samplesBandBuffer[i] * value, minValue, maxValue), 0.1f), childStage[i].localPosition.z);

            }
            else
            {

                childStage[i].localPosition = new Vector3(childStage[i].localPosition.x, Mathf.Lerp(currentValue, 0, 0.1f), childStage[i].localPosition.z);

            }
        }

    }
}
