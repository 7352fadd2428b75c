/*
 * Finds the control point of a spline that lies nearest to paintedPosition. CheckNearestPoint
 * scans every control point and keeps the smallest straight-line distance in minDistance. It
 * stores the winning point and its transform in nearstPoint and temptransform. Reset picks up the
 * spline on the same object.
 */
using UnityEngine;

/// <summary>
/// Curve control the curvyspline
/// </summary>
[DisallowMultipleComponent]
public class CurvySplineCustom : MonoBehaviour {

    public CurvySpline targetCurvySpline;
    public Vector3 paintedPosition = new Vector3(-10000000, 0, 0);
    public CurvySplineSegment nearstPoint;
    public float minDistance = 0;
    [HideInInspector]public Vector3 distanceVector3;
    [HideInInspector]public Transform temptransform;

    public void Reset()
    {
        targetCurvySpline = gameObject.GetComponent<CurvySpline>();
    }
    public void CheckNearestPoint()
    {
        // MaxValue lets the first point always win. With no control points, nearstPoint stays
        // null.
        minDistance = float.MaxValue;
        nearstPoint = null;
        for (int i = 0; i < targetCurvySpline.ControlPoints.Count; i++)
        {
            distanceVector3 = targetCurvySpline.ControlPoints[i].Position - paintedPosition;
            // Strict less-than keeps the earlier point on a tie.
            if (distanceVector3.magnitude < minDistance)
            {
                minDistance = distanceVector3.magnitude;
                nearstPoint = targetCurvySpline.ControlPoints[i];
                temptransform = nearstPoint.transform;
            }
        }
    }
	

}
