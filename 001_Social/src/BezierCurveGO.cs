/*
 * Holds three world positions set in the inspector and, when drawOnEditor is set, draws the
 * quadratic curve through them in the Scene view as about 200 line segments, with t stepping by
 * 0.005.
 */
using UnityEngine;

public class BezierCurveGO : MonoBehaviour 
{
    protected const float SMALL_TIME = 0.005f;

    public Vector3 initialPoint;
    public Vector3 controlPoint;
    public Vector3 finalPoint;

    public bool drawOnEditor = false;

    private void Start()
    {
    }

    private void OnDrawGizmos()
    {
        if (drawOnEditor)
        {
            for (float t = 0; t < 1; t+=SMALL_TIME)
            {
                Debug.DrawLine(BezierCurve.PointAtRelativeTime(t, initialPoint, controlPoint, finalPoint), BezierCurve.PointAtRelativeTime(t + SMALL_TIME, initialPoint, controlPoint, finalPoint));
            }
        }
    }
}
