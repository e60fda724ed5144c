using UnityEngine;

/// <summary>
/// Draws the brush outline: an ellipse of xradius by yradius on the ground plane, made of
/// segments straight lines in the LineRenderer beside it.
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class CircleCue : MonoBehaviour
{
	public int segments = 20;
	public float xradius = 1.0f;
	public float yradius = 1.0f;
	
	// Public, as the paint and eraser controllers call it again to redraw after a size change.
	public void Start()
	{
		LineRenderer line = GetComponent<LineRenderer>();
		// One point more than segments closes the outline on its first point.
		line.SetVertexCount(segments + 1);
		for(int i = 0; i <= segments; i++)
		{
			float angle = i * 2.0f * Mathf.PI / segments;
			line.SetPosition(i, new Vector3(Mathf.Sin(angle) * xradius, 0.0f, Mathf.Cos(angle) * yradius));
		}
	}
}
