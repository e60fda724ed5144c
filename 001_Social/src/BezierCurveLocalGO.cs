/*
 * Defines a curve by three Transforms, so it follows their current world positions: a straight
 * line, or a quadratic curve through controlPoint when useControlPoint is set. OnDrawGizmos
 * previews it only outside Play mode, and PositionAtRelativeTime samples the same curve for
 * callers.
 */
using UnityEngine;

public class BezierCurveLocalGO : MonoBehaviour
{
    protected const float SMALL_TIME = 0.005f;

    public Transform initialPoint;
    public Transform controlPoint;
    public Transform finalPoint;

    public bool drawOnEditor = false;
    /// <summary>
    /// When false, controlPoint is never read and may be left unassigned.
    /// </summary>
    public bool useControlPoint = false;

    private void OnDrawGizmos()
    {
        if (drawOnEditor && !Application.isPlaying)
        {
            for (float t = 0; t < 1; t += SMALL_TIME)
            {
                if (useControlPoint)
                {
                    Debug.DrawLine(BezierCurve.PointAtRelativeTime(t, initialPoint.position, controlPoint.position, finalPoint.position),
                        BezierCurve.PointAtRelativeTime(t + SMALL_TIME, initialPoint.position, controlPoint.position, finalPoint.position));
                }
                else
                {
                    Debug.DrawLine(BezierCurve.PointAtRelativeTime(t, initialPoint.position, finalPoint.position),
                        BezierCurve.PointAtRelativeTime(t + SMALL_TIME, initialPoint.position, finalPoint.position));
                }
            }
        }
    }

    /// <summary>
    /// pTime 0 returns initialPoint's position and 1 returns finalPoint's; e.g. 0.5 on the straight
    /// line is their midpoint.
    /// </summary>
    public Vector3 PositionAtRelativeTime(float pTime)
    {
        if (useControlPoint)
        {
            return BezierCurve.PointAtRelativeTime(pTime, initialPoint.position, controlPoint.position, finalPoint.position);
        }

        return BezierCurve.PointAtRelativeTime(pTime, initialPoint.position, finalPoint.position);
    }
}
