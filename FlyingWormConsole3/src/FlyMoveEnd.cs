/*
 * Moves its object each frame toward EndP at speed units per second. EndP is fixed to (0,5,10) in
 * Start.
 */
using UnityEngine;

public class FlyMoveEnd : MonoBehaviour
{
    public Vector3 StartP;
    public Vector3 EndP;
    public int colorbb;
    public int Orionetation;

    public float speed = 3f;
    public int shape = 1;
    public int Modeleid = 1;

    // Use this for initialization
    void Start()
    {
        // This assignment replaces any EndP set in the inspector.
        EndP =  new Vector3(0,5,10);
    }

    // Update is called once per frame
     void Update()
    {
      
        transform.position = Vector3.MoveTowards(transform.position, EndP, Time.deltaTime * speed);
        // Prints on every frame while the object is within 0.2 units of the end.
        if (Vector3.Distance(transform.position, EndP)<0.2f)
        {
            print("Daoodoasondkfj");
        }
    }
}
