using UnityEngine;

public class Cl_FindSphereHitSection
{

    const float DistanceTolerance = 0.02f;
    /// <summary>
    /// Returns 0 when the hit projects within DistanceTolerance of the centre, otherwise a sector
    /// label from 1 to partition; axis picks the local plane normal (0 forward, 1 right, 2 up) and
    /// must be 0, 1 or 2.
    /// </summary>
    public static int FindSphereHitSection(Transform sphere, Vector3 contactPoint ,int axis =0,int partition=8 )
    {

        float angel = 180f / partition;
        int hitSectorNumber = -1;  // hit area label

        Vector3[] axisdirVector = new Vector3[3] { Vector3.forward, Vector3.right, Vector3.up } ;
        // South / west direction vector is negative vector of north / east direction / up direction vector

        Vector3 axisDirection = sphere.TransformDirection(axisdirVector[axis]);  // Transforms a direction from local space to world space

        Vector3 spherePosition=sphere.position;
        //Determine the plane where the sphere is located, use two parameters to establish a plane, normal and point; vertical vector, and sphere center position.
        Plane axisPlane = new Plane(axisDirection, spherePosition);

        // Comparison in the same space, converted to world coordinates, that is, the intersection of the plane at the point where the ray and the sphere are located,
        // And the hit point to do a problem, this is projected to the sphere where the arc stuck over,
        // ClosestPointOnPlane creates an intersection point where it is near the shadow coordinates of the sphere,
        // Short distance from the center of the sphere
        Vector3 hitPosition = axisPlane.ClosestPointOnPlane(contactPoint);
        // A hit this close to the centre has no usable direction, so it gets its own label 0
        // instead of a sector.
        if (Vector3.Distance(spherePosition, hitPosition)< DistanceTolerance)
        {
            hitSectorNumber = 0;  //Near the center
            return hitSectorNumber;
        }

        // sphere.transform.up ,up normal
        Vector3 hitInSphere = sphere.InverseTransformPoint(hitPosition);  // Converted to local coordinates原有的世界空间变换回物体本身拥有的局部空间

        //When axis = 2, the east and north (-z) directions are north and south
        //When axis = 1, the east and east (+ x) directions look east, west, and west.
        //When axis = 0, the east and east (+ x) directions look up, down, and west.
        int referenceAxis = (axis == 2) ? 0 : 2;

        // SignedAngle returns -180 to 180 around the chosen axis.
        float angleBetwen = Vector3.SignedAngle(axisdirVector[referenceAxis], hitInSphere, axisdirVector[axis]);

        //Degree to index

        angleBetwen = angleBetwen + 45;  // offset front west
        // 0 to 360 °
        if (angleBetwen < 0f)
        {
            angleBetwen += 360f;
        }

        float sectorAngle = (360f) / partition; //  0 to 45 degree every interval is one label
        // With partition 8 each sector spans 45 degrees, e.g. 100 degrees gives index 2.
        hitSectorNumber = Mathf.FloorToInt(angleBetwen / sectorAngle); // Round down, final index ;

        //Reverse order
        hitSectorNumber=(hitSectorNumber == 0) ? 1:partition- hitSectorNumber + 1;
        //*The south pole and the north pole are the same, so when adding 4, the index 8 becomes 4.
        hitSectorNumber = (hitSectorNumber + partition/ 2) % partition;
        // 1 2 3 =>  5 6 7
        if(hitSectorNumber==0)
        {
            return partition;
        }
        return hitSectorNumber;
    }




    //hit : hit npc 
    //dir: workpiece direction
    public static bool FindSphereHitSectionAllowableAngle(Transform sphere, Vector3 contactPoint,int dir, int axis = 0, int partition = 8)
    {
        float angel = 180f / partition;


        Vector3[] axisdirVector = new Vector3[3] { Vector3.forward, Vector3.right, Vector3.up };
        // South / west direction vector is negative vector of north / east direction / up direction vector

        Vector3 axisDirection = sphere.TransformDirection(axisdirVector[axis]);  // Transforms a direction from local space to world space

        Vector3 spherePosition = sphere.position;
        //Determine the plane where the sphere is located, use two parameters to establish a plane, normal and point; vertical vector, and sphere center position.
        Plane axisPlane = new Plane(axisDirection, spherePosition);

        // Comparison in the same space, converted to world coordinates, that is, the intersection of the plane at the point where the ray and the sphere are located,
        // And the hit point to do a problem, this is projected to the sphere where the arc stuck over,
        // ClosestPointOnPlane creates an intersection point where it is near the shadow coordinates of the sphere,
        // Short distance from the center of the sphere
        Vector3 hitPosition = axisPlane.ClosestPointOnPlane(contactPoint);


        // sphere.transform.up ,up normal
        Vector3 hitInSphere = sphere.InverseTransformPoint(hitPosition);


        //When axis=2, the east and north (-z) directions are north and south
        //When axis=1, the east and east (+ x) directions look east, west, and west.
        //When axis=0, the east and east (+ x) directions look up, down, and west.
        int referenceAxis = (axis == 2) ? 0 : 2;

        // With partition 8, dir 1 gives 0 degrees and dir 3 gives -90 degrees.
        float rotationalDegrees = -1 * (dir - 1) * 360 / partition;// Rotation angle

        Quaternion rotation = Quaternion.AngleAxis(rotationalDegrees, axisdirVector[axis]);

        // The reference direction is rotated to the sector named by dir, then reversed.
        Vector3 Correspondenceaxes = rotation * (-1 * axisdirVector[referenceAxis]);

        float angleBetwen = Vector3.SignedAngle(Correspondenceaxes, hitInSphere, axisdirVector[axis]);




        // The hit counts when it lies within half a sector of dir's direction.
        return Mathf.Abs(angleBetwen) <= angel;
    }

    /// <summary>
    /// The section picks the plane's axis; the allowable angle is one sector's width, so 45
    /// degrees means 8 sectors.
    /// </summary>
    public static bool FindSphereHitSectionAllowableAngle(Transform sphere, Vector3 contactPoint, int dir, SectionType section, AllowableAngleType allowableAngle)
    {
        return FindSphereHitSectionAllowableAngle(sphere, contactPoint, dir, (int)section, 360 / (int)allowableAngle);
    }




    /// <summary>
    /// True when the hit lies on the positive side of the chosen local axis; a hit exactly at the
    /// centre normalises to zero and returns false.
    /// </summary>
    public static bool IsHitNorthernHemisphere(Transform sphere, Vector3 hit, int axis)
    {

        Vector3[] axisdirVector = new Vector3[3] { Vector3.forward, Vector3.right, Vector3.up };


        // Using a direction rather than a point keeps the sphere's scale out of the sign test.
        Vector3 hitDirection = (hit - sphere.position);
        Vector3 hitInSphere = sphere.InverseTransformDirection(hitDirection);
        return Vector3.Dot(axisdirVector[axis], Vector3.Normalize(hitInSphere)) > 0;
    }

}
