/*
 * Fades a trail with movement speed. Update turns each frame's travel into a speed value and
 * writes it, clamped, to the trail material's _Opacity.
 */
using UnityEngine;

public class SwordTrail : MonoBehaviour
{
    public float MaxValue = 0.15f;
    public float coefficient = 1;
    public float MinSpeed = 0.2f;

    Vector3 lastPos;
    Material trail;
    float speedValue;
    public float MinValue;
    void Start()
    {
        lastPos = transform.position;
        trail = GetComponent<TrailRenderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        // Moving 0.3 in 0.02 s with coefficient 1 gives (0.3 - 0.2) / 0.02 = 5, which is then
        // clamped to MaxValue 0.15.
        speedValue = coefficient * (Vector3.Distance(lastPos, transform.position) - MinSpeed) / Time.deltaTime;
        trail.SetFloat("_Opacity", Mathf.Clamp(speedValue, MinValue, MaxValue));
        lastPos = transform.position;
    }
}
