using UnityEngine;

/// <summary>
/// Holds two arrays of point transforms set up in the inspector; it has no behaviour of its own.
/// </summary>
public class PointCrontroller : MonoBehaviour {

    public Transform[] Points;
    public Transform[] PointTwo;
    // Use this for initialization
    void Start () {


    }
	
	// Update is called once per frame
	void Update () {



    }

}
