/*
 * On start, moves this object linearly to the world origin over 6.5 seconds with iTween.
 */
using UnityEngine;

public class MoveTest : MonoBehaviour
{
   
    void Start()
    {
        iTween.MoveTo(this.gameObject, iTween.Hash("position", Vector3.zero, "easetype",iTween.EaseType.linear,"time",6.5f));
    }

    
    void Update()
    {
        
    }
}
