/*
 * Evaluates Bezier curves at parameter t in Bernstein form, with linear, quadratic and cubic
 * overloads picked by the number of points. t = 0 gives the initial point and t = 1 the final one;
 * t is not clamped.
 */
using UnityEngine;

public class BezierCurve
{
    public static Vector3 PointAtRelativeTime(float pTime, Vector3 pInitialPoint, Vector3 pFinalPoint)
    {
        return (1 - pTime) * pInitialPoint + pTime * pFinalPoint;
    }

    public static Vector3 PointAtRelativeTime(float pTime, Vector3 pInitialPoint, Vector3 pControlPoint, Vector3 pFinalPoint)
    {
        // At t = 0.5 the three weights are 0.25, 0.5 and 0.25.
        return (1 - pTime) * (1 - pTime) * pInitialPoint +
                        2 * (1 - pTime) * pTime * pControlPoint +
                        pTime * pTime * pFinalPoint;
    }

    public static Vector3 PointAtRelativeTime(float pTime, Vector3 pInitialPoint, Vector3 pControlPointOne, Vector3 pControlPointTwo, Vector3 pFinalPoint)
    {
        float lAux = 1 - pTime;
        return lAux * lAux * lAux * pInitialPoint +
                3 * lAux * lAux * pTime * pControlPointOne +
                3 * lAux * pTime * pTime * pControlPointTwo +
                pTime * pTime * pTime * pFinalPoint;
    }
}
