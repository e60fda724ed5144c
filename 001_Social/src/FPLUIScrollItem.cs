/*
 * Represents one item of a scroll panel, showing or hiding its whole object tree and reporting the
 * world bounds of its hit-area sprite.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FPLUIScrollItem : MonoBehaviour
{	
	private const string HIT_AREA_SPRITE_NAME = "hit_area";
	
	[SerializeField]
	protected BELVONIASprite _sprite;
	
	public virtual bool IsVisible
	{
		get
		{
			return gameObject.active;
		}
		set
		{
			gameObject.SetActiveRecursively(value);
		}
	}

	private void Awake()
	{
		if (!_sprite)
		{
			Transform hitAreaTransform = transform.Find(HIT_AREA_SPRITE_NAME);
			if (hitAreaTransform)
			{
				_sprite = hitAreaTransform.GetComponent<BELVONIASprite>();
			}
		}
	}

	public virtual Bounds GetWorldBounds()
	{
		// Measuring turns a hidden item back on, so a caller that hid the item has to set
		// IsVisible again after measuring.
		if (!gameObject.active)
		{
			gameObject.SetActiveRecursively(true);
		}
		return _sprite.GetWorldBounds();
	}
}
