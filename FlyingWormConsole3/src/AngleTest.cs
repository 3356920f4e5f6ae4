/*
 * On each collision, passes the first contact point, with the configured transform tra and code
 * dir, to Cl_FindSphereHitSection.FindSphereHitSectionAllowableAngle.
 */
using UnityEngine;

public class AngleTest : MonoBehaviour
{
    public Transform tra;
    public int dir;
    void Start()
    {
        Debug.Log("碰撞");
    }

    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log("碰撞");
        ContactPoint contact = collision.contacts[0];
        var posH= contact.point;
       Cl_FindSphereHitSection.FindSphereHitSectionAllowableAngle(tra, posH,dir);
    }


}
