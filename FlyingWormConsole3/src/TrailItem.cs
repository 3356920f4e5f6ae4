/*
 * Flies an object along a curve to a target and then removes it. Init bends the path sideways,
 * samples it into points with GetCubicBeizerList and CalculateQuadraticBezierPoint, and hands them
 * to an iTween path move whose completion calls DestroySelf.
 */
using System.Collections;
using UnityEngine;

public class TrailItem : MonoBehaviour
{
    int _pointCount = 20;
    private float Length = 5f;

    Vector3 modulePos;
    private Vector3[] pathPoints;

    public void Init(float time, Color col, Vector3 target)
    {

        modulePos = Singleton<DynamicModule>.Instance.transform.position - new Vector3(0, 0, 0);
        // The cross product is the normal of the plane through the DynamicModule singleton's
        // position, this object and the target. Turning the start-to-target vector 90 degrees
        // about it gives an in-plane direction perpendicular to the flight line.
        Vector3 cross = Vector3.Cross(target - modulePos, transform.position - modulePos);

        Vector3 offset = Quaternion.AngleAxis(90, cross) * (target - transform.position);


        // The control point sits Length (5) units off the midpoint, so the curve bows sideways.
        Vector3 pos = transform.position + (target - transform.position) * 0.5f + Vector3.Normalize(offset) * Length;

        pathPoints = GetCubicBeizerList(transform.position, pos, target, _pointCount);

        Hashtable hashTable = new Hashtable();
        hashTable.Add("path", pathPoints);
        hashTable.Add("time", time);
        // iTween finds DestroySelf by name, so renaming that method stops the cleanup.
        hashTable.Add("oncomplete", "DestroySelf");
        hashTable.Add("easetype", iTween.EaseType.linear);

        iTween.MoveTo(gameObject, hashTable);
    }
    /// <summary>
    /// 获取二阶贝塞尔曲线上的点的位置
    /// </summary>
    /// <param name="startPoint">起始点</param>
    /// <param name="controlPoint">起始点出射方向的点</param>
    /// <param name="endPoint">终点</param>
    /// <param name="segmentNum">曲线上的点数，用于绘制曲线</param>
    public static Vector3[] GetCubicBeizerList(Vector3 startPoint, Vector3 controlPoint, Vector3 endPoint, int segmentNum)
    {
        Vector3[] path = new Vector3[segmentNum];
        // Samples t = i / segmentNum starting from i = 1, so the start point is skipped and the
        // last entry equals endPoint. With 20 points, t runs 0.05, 0.10 and on up to 1.
        for (int i = 1; i <= segmentNum; i++)
        {
            path[i - 1] = CalculateQuadraticBezierPoint(i / (float)segmentNum, startPoint, controlPoint, endPoint);
        }

        return path;
    }
    /// <summary>
    /// 获取二阶贝塞尔曲线上的点的位置
    /// https://en.wikipedia.org/wiki/B%C3%A9zier_curve
    /// B(t) = p0 * (1-t)^2 + 2*t*(1-t)*p1 + (t^2)*p2 , t ∈ [0,1]
    /// </summary>
    /// <param name="t">当前百分比 范围0~1</param>
    /// <param name="p0">起始点</param>
    /// <param name="p1">起始点出射方向的点</param>
    /// <param name="p2">终点</param>
    /// <returns>贝塞尔曲线上的某个点</returns>
    private static Vector3 CalculateQuadraticBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        float u = 1 - t;
        float tt = t * t;
        // For example, t = 0.5 gives weights 0.25, 0.5 and 0.25 on p0, p1 and p2.
        return u * u * p0 + 2 * u * t * p1 + tt * p2;
    }
    public void DestroySelf()
    {
        DestroyImmediate(gameObject);
    }
}
