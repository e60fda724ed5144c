using UnityEngine;

[ExecuteInEditMode]
public class FPLUIResolutionController : MonoBehaviour
{
	public BELVONIASprite background;

	private void Start()
	{
		if (this.background)
		{
			// Scales this transform uniformly so the background covers the whole main camera view.
			// Using the larger ratio means it may overflow one axis but never leaves a gap; e.g.
			// view 20x10 over a 10x10 background gives max(2, 1) = 2.
			Vector2 vector = Camera.main.ViewportToWorldPoint(new Vector3(0f, 0f));
			Vector2 vector2 = Camera.main.ViewportToWorldPoint(new Vector3(1f, 1f));
			float x = vector.x;
			float y = vector.y;
			float x2 = vector2.x;
			float y2 = vector2.y;
			float num = x2 - x;
			float num2 = y2 - y;
			Bounds worldBounds = this.background.GetWorldBounds();
			float num3 = num / worldBounds.size.x;
			float num4 = num2 / worldBounds.size.y;
			float num5 = Mathf.Max(num3, num4);
			Vector3 localScale = base.transform.localScale;
			localScale.x *= num5;
			localScale.y *= num5;
			base.transform.localScale = localScale;
		}
	}
}
