/*
 * Test script that moves its object with iTween along three points: the start, 3.5 units along
 * negative Z, then MIddlePos. It draws that path, and the F key starts a new move built from speed
 * and time only.
 */
using System.Collections;
using UnityEngine;

public class iTweenPathtest : MonoBehaviour
{

    public Vector3 MIddlePos;
    public Vector3[] vectortest;
    // Use this for initialization
    void Start()
    {
        // The path is captured once at Start, so later edits to MIddlePos do not change it.
        vectortest = (new Vector3[] { transform.position, transform.position - Vector3.forward * 3.5f, MIddlePos });
        Go();

    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F))
        {

            Hashtable hash = new Hashtable();
            hash.Add("speed", 2f);     //匀速平移时的速度
            hash.Add("time", 5.5f);
            iTween.MoveTo(gameObject, hash);

        }
    }



    public void Go()
    {
        Hashtable hash = new Hashtable();
        hash.Add("speed", 4f);     //匀速平移时的速度
        hash.Add("path", vectortest);     //路径
        hash.Add("time", 4.5f);
        hash.Add("easetype", iTween.EaseType.linear);

        iTween.MoveTo(gameObject, hash);

        iTween.DrawPath(vectortest);//绘制路径
    }

}
