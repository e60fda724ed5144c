using UnityEngine;

/// <summary>
/// A terrain brush, carried by each brush button of the paint panel. PaintController sets its
/// radius from the size slider and its blend factor from the blend text.
/// </summary>
public class Brush : MonoBehaviour
{
	public float blendFactor = 1.0f;
	public float brushRadius = 1.0f;
	
	/// <summary>
	/// True when pPoint lies within brushRadius of pCenter on the ground plane (x and z); the
	/// height is ignored, as the terrain is painted from above.
	/// </summary>
	public bool IsInside(Vector3 pCenter, Vector3 pPoint)
	{
		float dx = pPoint.x - pCenter.x;
		float dz = pPoint.z - pCenter.z;
		return dx * dx + dz * dz <= brushRadius * brushRadius;
	}
}
