using UnityEngine;

public class DestoryItime : MonoBehaviour {

    public float DesTime = 5;
     /// <summary>
     /// Time runs five times faster, so the default DesTime of 5 takes about 1 second.
     /// </summary>
     float timespeed = 5;
    public float nowTime;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        nowTime += Time.deltaTime * timespeed;

	}
  private   void LateUpdate()
    {
        // Checked in LateUpdate, so the object lives through the frame in which it crosses the
        // limit.
        if (nowTime>DesTime)
        {
            Destroy(gameObject);
        }
    }

}
