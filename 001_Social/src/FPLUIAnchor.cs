/*
 * Moves this object so its sprite sits against an edge or corner of the main camera's view,
 * shifted inward by anchorOffset. Positioning runs on enable, again one frame after Start, and
 * every frame when isProblematicButton is set. A corner anchor runs one horizontal and one
 * vertical step, and each step changes only one axis of the position, keeping z.
 */
using System.Collections;
using UnityEngine;

[ExecuteInEditMode]
public class FPLUIAnchor : FPLAnimatedObject
{

	public enum UIAnchor
	{
		None,
		Left,
		Right,
		Top,
		Bottom,
		LeftTop,
		LeftButtom,
		RightTop,
		RightButtom
	}
	
	
	[SerializeField]
	protected BELVONIASprite			_sprite;	
	
	public UIAnchor 			anchor;
	public Vector2				anchorOffset;
	
	public bool					isProblematicButton;

	
	protected virtual void Start()
	{
		if( _sprite == null ) _sprite	= this.GetComponent<BELVONIASprite>();

		// OnEnable runs before Start, so this deferred pass repositions once more after _sprite
		// has been looked up and a frame has gone by.
		StartCoroutine( UpdateAnchorNextFrame() );
	}

	IEnumerator UpdateAnchorNextFrame()
	{
		yield return null;

		UpdateAnchor();
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();

		UpdateAnchor();
	}

	protected virtual void Update()
	{
		if( isProblematicButton )
		{
			UpdateAnchor();
		}
	}
	
	public void UpdateAnchor()
	{
		// With no sprite or an anchor of None the position is left as it is; a first OnEnable with
		// an unassigned _sprite therefore does nothing.
		if( _sprite != null && anchor != UIAnchor.None )
		{
			Bounds bounds			= _sprite.GetWorldBounds();

			// Viewport (0,0) and (1,1) map to the world positions of the view's bottom-left and
			// top-right corners.
			Vector2 bottomLeft		= (Vector2)Camera.main.ViewportToWorldPoint( new Vector3( 0, 0 ) );
			Vector2 topRight		= (Vector2)Camera.main.ViewportToWorldPoint( new Vector3( 1f, 1f ) );	

			float left				= bottomLeft.x;
			float bottom			= bottomLeft.y;
			float right				= topRight.x;
			float top				= topRight.y;

			if( anchor == UIAnchor.Left || anchor == UIAnchor.LeftButtom || anchor == UIAnchor.LeftTop )
			{
				AnchorLeft( left, bounds.size.x );
			}

			if( anchor == UIAnchor.Right || anchor == UIAnchor.RightButtom || anchor == UIAnchor.RightTop )
			{
				AnchorRight( right, bounds.size.x );
			}

			if( anchor == UIAnchor.Top || anchor == UIAnchor.LeftTop || anchor == UIAnchor.RightTop )
			{
				AnchorTop( top, bounds.size.y );
			}
			
			if( anchor == UIAnchor.Bottom || anchor == UIAnchor.LeftButtom || anchor == UIAnchor.RightButtom )
			{
				AnchorBottom( bottom, bounds.size.y );
			}
		}
	}

	private void AnchorLeft( float leftBorder, float width )
	{
		// The centre is placed half a width inside the border; with left -5, width 2 and offset
		// 0.5, x = -5 + 1 + 0.5 = -3.5.
		float x		= leftBorder + ( width / 2f ) + anchorOffset.x;
		transform.position	= new Vector3( x, transform.position.y, transform.position.z );
	}

	private void AnchorRight( float rightBorder, float width )
	{
		// The offset is subtracted here, so a positive offset.x still moves the sprite inward,
		// away from the right edge.
		float x		= rightBorder - ( width / 2f ) - anchorOffset.x;
		transform.position	= new Vector3( x, transform.position.y, transform.position.z	);
	}

	private void AnchorTop( float topBorder, float height )
	{
		// Same as the right edge: a positive offset.y moves the sprite down, away from the top.
		float y		= topBorder - ( height / 2f ) - anchorOffset.y;
		transform.position	= new Vector3( transform.position.x, y, transform.position.z );
	}

	private void AnchorBottom( float bottomBorder, float height )
	{
		float y		= bottomBorder + ( height / 2f ) + anchorOffset.y;
		transform.position	= new Vector3( transform.position.x, y, transform.position.z );
	}
}
