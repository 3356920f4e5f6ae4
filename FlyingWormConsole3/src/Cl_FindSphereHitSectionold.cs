using UnityEngine;

public class Cl_FindSphereHitSectionold
{
    public Cl_FindSphereHitSectionold()
    {

    }

    const float DistanceTolerance = 0.02f;
    /// <summary>
    /// Sectors are counted from local forward around local up, from 0 to partition - 1; 0 is also
    /// returned for a hit near the centre, so those two cases share a value.
    /// </summary>
    public static int FindSphereHitSection(GameObject sphere, Vector3 contactPoint,int partition)
    {
        // South / west direction vector is negative vector of north / east direction / up direction vector
        Vector3 axisDirection = sphere.transform.TransformDirection(  // Transforms a direction from local space to world space
            Vector3.up
            );

        //Determine the plane where the sphere is located
        Vector3 spherePosition = sphere.transform.position;
        Plane axisPlane = new Plane(axisDirection, spherePosition );



        Vector3 hitPosition = axisPlane.ClosestPointOnPlane(contactPoint);
        // A hit too close to the centre has no direction to measure.
        if (Vector3.Distance(spherePosition, hitPosition)< DistanceTolerance)
        {
            return 0;
        }
        // sphere.transform.up ,up normal
        Vector3 hitInSphere = sphere.transform.InverseTransformPoint(hitPosition);
        float angleBetwen = Vector3.SignedAngle(Vector3.forward, hitInSphere, Vector3.up);
        // SignedAngle is negative on one side, so 360 is added to keep the angle in 0 to 360.
        if (angleBetwen < 0f)
        {
            angleBetwen += 360f;
        }

        float angel = 360f / partition;
        // With partition 8, an angle of 100 degrees gives sector 2.
        return Mathf.FloorToInt(angleBetwen / angel);
    }


        public static bool IsHitNorthernHemisphere(Transform sphere, Vector3 hit)
        {
            Vector3 hitDirection = ( hit- sphere.position);
            Vector3 hitInSphere = sphere.InverseTransformDirection(hitDirection);
            return Vector3.Dot(Vector3.up, Vector3.Normalize(hitInSphere)) > 0;
        }

}
