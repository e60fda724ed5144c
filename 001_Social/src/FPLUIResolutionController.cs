/*
 * Scales this object once at start so the background sprite covers the main camera's view, using
 * the larger of the width and height ratios. For example, a 10x6 view over an 8x6 background gives
 * max(1.25, 1.0) = 1.25, so the background overflows vertically.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FPLUIResolutionController : MonoBehaviour
{
	public BELVONIASprite background;

	private void Start()
	{
		if (this.background)
		{
			Vector2 bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(0f, 0f));
			Vector2 topRight = Camera.main.ViewportToWorldPoint(new Vector3(1f, 1f));
			float viewWidth = topRight.x - bottomLeft.x;
			float viewHeight = topRight.y - bottomLeft.y;
			Bounds worldBounds = this.background.GetWorldBounds();
			float widthRatio = viewWidth / worldBounds.size.x;
			float heightRatio = viewHeight / worldBounds.size.y;
			float scale = Mathf.Max(widthRatio, heightRatio);
			Vector3 localScale = base.transform.localScale;
			localScale.x *= scale;
			localScale.y *= scale;
			base.transform.localScale = localScale;
		}
	}
}
