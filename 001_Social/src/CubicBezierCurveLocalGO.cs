/*
 * Tracks four Transforms as the start, two control points and end of a cubic curve, reading their
 * positions on every call so the curve follows them as they move. The Scene view preview is drawn
 * only outside Play mode.
 */
using UnityEngine;

/// <summary>
/// A variation of the quadric Bezier Curve. This includes an extra control point along
/// the line.
/// </summary>
public class CubicBezierCurveLocalGO : MonoBehaviour
{
    protected const float SMALL_TIME = 0.005f;

    public Transform initialPoint;
    public Transform controlPointOne;
    public Transform controlPointTwo;
    public Transform finalPoint;

    public bool drawOnEditor = false;

    private void OnDrawGizmos()
    {
        if (drawOnEditor && !Application.isPlaying)
        {
            for (float t = 0; t < 1; t += SMALL_TIME)
            {
                Debug.DrawLine(BezierCurve.PointAtRelativeTime(t, initialPoint.position, controlPointOne.position, controlPointTwo.position, finalPoint.position),
                    BezierCurve.PointAtRelativeTime(t + SMALL_TIME, initialPoint.position, controlPointOne.position, controlPointTwo.position, finalPoint.position));
            }
        }
    }

    /// <summary>
    /// Every Transform must be assigned; pTime 0 and 1 give the two end positions.
    /// </summary>
    public Vector3 PositionAtRelativeTime(float pTime)
    {
        return BezierCurve.PointAtRelativeTime(pTime, initialPoint.position, controlPointOne.position, controlPointTwo.position, finalPoint.position);
    }

}
