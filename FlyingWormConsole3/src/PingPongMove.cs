/*
 * Moves its object up and down along its own up axis with iTween and loops forever. Start picks a
 * starting offset from pos, then StartMove launches a linear tween. For pos 1, a half-length first
 * leg hands over to LoopMove, which runs the endless ping-pong.
 */
using UnityEngine;

public class PingPongMove : MonoBehaviour
{
    public float time = 5;
    public int pos = 1;
    public float Value = 0.5f;

    Vector3 original;

    void Start()
    {
        // This is the rest position before any offset. The -= and += inside the tween arguments
        // below change it in place.
        original = transform.position;
        switch (pos)
        {
            case 0:

                transform.position += transform.up * Value;
                break;
            case 2:

                transform.position -= transform.up * Value;

                break;
            default:

                break;
        }
        StartMove();
    }

    void StartMove()
    {
        switch (pos)
        {
            case 0:
                iTween.MoveTo(gameObject, iTween.Hash
                    ("time", time, "position", original -= transform.up * Value, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
                break;
            case 1:
                // Case 1 starts at rest and takes half the time to go Value down, leaving original
                // at that lower point. For example, rest y 0 and Value 0.5 give y -0.5.
                iTween.MoveTo(gameObject, iTween.Hash
                    ("time", time * 0.5f, "position", original -= transform.up * Value, "easetype", iTween.EaseType.linear, "oncomplete", "LoopMove"));
                break;
            case 2:
                iTween.MoveTo(gameObject, iTween.Hash
                   ("time", time, "position", original += transform.up * Value, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
                break;
        }
    }
    void LoopMove()
    {
        // Because original now holds the lower point, adding 2 * Value puts the far end Value
        // above rest. In the example, the object swings between -0.5 and 0.5.
        iTween.MoveTo(gameObject, iTween.Hash
               ("time", time, "position", original += 2 * transform.up * Value, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
    }
}
