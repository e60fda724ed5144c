using UnityEngine;

public class GeometryHelper
{
    /// <summary>
    /// Returns the closest point in pCircunference to pPosition
    /// </summary>
    public static Vector2 NearestPointInCircunference(Vector2 pCenter, float pRadius, Vector2 pPosition)
    {
        // When pPosition equals pCenter the difference normalizes to zero, and the center itself
        // is returned.
        Vector2 diff = pPosition - pCenter;
        return pCenter + pRadius * diff.normalized;
    }
}
