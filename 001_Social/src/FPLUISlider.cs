/*
 * Moves a thumb sprite along a track bounded by a hit-area sprite and exposes the thumb's place as
 * a percentage from 0 to 1. The thumb can be moved by mouse drag in OnComponentUpdate, by
 * navigation keys in OnKeyPressed, or by code through ScrollPercentage. All three paths end in
 * SetScrollPosition, which clamps the thumb, stores the percentage, pushes it to any linked
 * scrollables and raises OnSliderScroll. Vertical scrollables receive the inverted value, so the
 * top of the track matches their start.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class FPLUISlider : FPLUIComponent, SelectableComponent
{
	public enum Orientation
	{
		Vertical,
		Horizontal
	}

	public delegate void OnSliderScrollDelegate(FPLUISlider sender);

	private const string HIT_AREA_SPRITE_NAME = "hit_area";

	private const string SCROLL_SPRITE_NAME = "scroll_sprite";

	private const string DISABLED_LABEL_NAME = "disabled";

	private const string IDLE_LABEL_NAME = "idle";

	private const string SCROLLING_LABEL_NAME = "scrolling";

	/// <summary>
	/// Fraction of the track moved per second while a navigation key is held; see OnKeyPressed.
	/// </summary>
	private const float INCREMENT_SPEED = 3f;

	public static readonly Color DEFAULT_PRESSED_COLOR = new Color(0.7f, 0.7f, 0.7f, 0.5f);

	public static readonly Color DEFAULT_DISABLED_COLOR = new Color(0.3f, 0.3f, 0.3f, 0.5f);

	public FPLUISlider.Orientation orientation;

	public Color pressedColor = FPLUISlider.DEFAULT_PRESSED_COLOR;

	public Color disableColor = FPLUISlider.DEFAULT_DISABLED_COLOR;

	[SerializeField]
	protected BELVONIASprite _hitArea;

	[SerializeField]
	protected BELVONIASprite _scrollSprite;

	[SerializeField]
	protected float _scrollPercentage = 0.5f;

	[SerializeField]
	protected BELVONIAAnimatedSprite _animatedSprite;

	public float INCREASE_SCALE_FACTOR = 1.2f;

	private bool _isDragging;

	private FPLUISlider.OnSliderScrollDelegate _onSliderScroll;

	private FPLIVerticalScrollable _verticalScrollable;

	private FPLIHorizontalScrollable _horizontalScrollable;

	private bool _idleColorCatched;

	private Color _idleColor;

	private bool _wasDestroyed;

	public FPLUISlider.OnSliderScrollDelegate OnSliderScroll
	{
		get
		{
			return this._onSliderScroll;
		}
		set
		{
			this._onSliderScroll = value;
		}
	}

	/// <summary>
	/// The setter interpolates between the track ends, and Mathf.Lerp clamps the value to 0..1. It
	/// then hands the point to SetScrollPosition, which recomputes the stored percentage from the
	/// clamped position and fires OnSliderScroll.
	/// </summary>
	public float ScrollPercentage
	{
		get
		{
			return this._scrollPercentage;
		}
		set
		{
			Vector3 position = this._scrollSprite.transform.position;
			switch (this.orientation)
			{
			case FPLUISlider.Orientation.Vertical:
				position.y = Mathf.Lerp(this.GetMinY(), this.GetMaxY(), value);
				break;
			case FPLUISlider.Orientation.Horizontal:
				position.x = Mathf.Lerp(this.GetMinX(), this.GetMaxX(), value);
				break;
			}
			this.SetScrollPosition(position);
		}
	}

	public override bool IsDisable
	{
		get
		{
			return base.IsDisable;
		}
		set
		{
			// Plays the animation only on an actual change, so repeated assignments do not restart
			// it.
			if (this._isDisable != value)
			{
				this._animatedSprite.GotoAndPlay((!value) ? "idle" : "disabled");
				this._isDisable = value;
			}
		}
	}

	public FPLIVerticalScrollable VerticalScrollable
	{
		get
		{
			return this._verticalScrollable;
		}
		set
		{
			this._verticalScrollable = value;
			if (value != null && value.IsVerticalScrollEnabled)
			{
				// Vertical scrollables count from the opposite end, so the thumb takes the inverse
				// of the scrollable's percentage.
				this.ScrollPercentage = 1f - value.VerticalScrollPercentage;
			}
		}
	}

	public FPLIHorizontalScrollable HorizontalScrollable
	{
		get
		{
			return this._horizontalScrollable;
		}
		set
		{
			this._horizontalScrollable = value;
			if (value != null && value.IsHorizontalScrollEnabled)
			{
				this.ScrollPercentage = value.HorizontalScrollPercentage;
			}
		}
	}

	public long Id { get; set; }

	public Vector2 Center
	{
		get
		{
			return this._hitArea.GetUnityScreenBounds().center;
		}
	}

	public bool Visible
	{
		get
		{
			return base.gameObject != null && this._hitArea != null && base.gameObject.active && base.enabled;
		}
	}

	public bool HasSelectedState
	{
		get
		{
			return true;
		}
	}

	public bool IsDestroyed
	{
		get
		{
			return this._wasDestroyed;
		}
	}

	/// <summary>
	/// The hit area and thumb are looked up by child name when they are not assigned in the
	/// inspector. Subscribing makes the slider reachable through the selectable-component
	/// navigator.
	/// </summary>
	protected virtual void Awake()
	{
		if (!this._animatedSprite)
		{
			this._animatedSprite = base.GetComponent<BELVONIAAnimatedSprite>();
		}
		if (this._animatedSprite && !this._hitArea)
		{
			this._hitArea = (BELVONIASprite)this._animatedSprite.GetChildByName("hit_area");
		}
		if (this._animatedSprite && !this._scrollSprite)
		{
			this._scrollSprite = (BELVONIASprite)this._animatedSprite.GetChildByName("scroll_sprite");
		}
		if (this._scrollSprite)
		{
			this._scrollSprite.IsPositionUpdateDisabled = true;
		}
		SelectableComponentNavigatorManager.Instance.Subscribe(this);
	}

	protected override void OnDestroy()
	{
		this._wasDestroyed = true;
		SelectableComponentNavigatorManager.Instance.Unsubscribe(this);
		base.OnDestroy();
	}

	/// <summary>
	/// A drag begins when mouse button 0 is held with the pointer over the hit area. It then
	/// follows the pointer, even outside the hit area, until the button is released, at which point
	/// the idle animation returns.
	/// </summary>
	public override void OnComponentUpdate()
	{
		base.OnComponentUpdate();
		if (!this.IsDisable)
		{
			if (this._isDragging)
			{
				this._isDragging = Input.GetMouseButton(0);
				if (!this._isDragging)
				{
					this.Deactivate();
				}
			}
			else
			{
				this._isDragging = (Input.GetMouseButton(0) && this._hitArea.HitTest(Input.mousePosition));
				if (this._isDragging)
				{
					this.Activate();
				}
			}
			if (this._isDragging)
			{
				this.SetScrollPosition(FPLUIUtils.GetMousePosition());
			}
		}
	}

	/// <summary>
	/// Clamps to the track limits and keeps the thumb's other coordinates, then derives the
	/// percentage. For example, a track from 1 to 9 with the pointer at x = 3 gives (3 - 1) / 8 =
	/// 0.25. The linked scrollables are synced before the callback runs.
	/// </summary>
	private void SetScrollPosition(Vector3 position)
	{
		float clampedX = Mathf.Min(Mathf.Max(position.x, this.GetMinX()), this.GetMaxX());
		float clampedY = Mathf.Min(Mathf.Max(position.y, this.GetMinY()), this.GetMaxY());
		position = ((this.orientation != FPLUISlider.Orientation.Vertical) ? new Vector3(clampedX, this._scrollSprite.transform.position.y, this._scrollSprite.transform.position.z) : new Vector3(this._scrollSprite.transform.position.x, clampedY, this._scrollSprite.transform.position.z));
		this._scrollSprite.transform.position = position;
		this._scrollPercentage = ((this.orientation != FPLUISlider.Orientation.Vertical) ? ((position.x - this.GetMinX()) / (this.GetMaxX() - this.GetMinX())) : ((position.y - this.GetMinY()) / (this.GetMaxY() - this.GetMinY())));
		this.UpdateScrollable();
		if (this._onSliderScroll != null)
		{
			this._onSliderScroll(this);
		}
	}

	/// <summary>
	/// A slider value of 0.8 pushes 0.2 to a vertical scrollable, matching the inversion in the
	/// VerticalScrollable setter.
	/// </summary>
	private void UpdateScrollable()
	{
		if (this._horizontalScrollable != null && this._horizontalScrollable.IsHorizontalScrollEnabled)
		{
			this._horizontalScrollable.HorizontalScrollPercentage = this._scrollPercentage;
		}
		if (this._verticalScrollable != null && this._verticalScrollable.IsVerticalScrollEnabled)
		{
			this._verticalScrollable.VerticalScrollPercentage = 1f - this._scrollPercentage;
		}
	}

	protected override void Activate()
	{
		base.Activate();
		this._animatedSprite.GotoAndPlay("scrolling");
	}

	protected override void Deactivate()
	{
		base.Deactivate();
		this._animatedSprite.GotoAndPlay("idle");
	}

	/// <summary>
	/// Track limits are the hit area's edges inset by half the thumb's size, so the thumb's centre
	/// stops where its edge meets the hit area. For example, a hit area from 0 to 10 with a thumb 2
	/// wide gives limits of 1 and 9.
	/// </summary>
	private float GetMaxX()
	{
		Bounds worldBounds = this._scrollSprite.GetWorldBounds();
		return FPLUIUtils.GetMaxX(this._hitArea.GetWorldBounds()) - worldBounds.size.x / 2f;
	}

	private float GetMaxY()
	{
		Bounds worldBounds = this._scrollSprite.GetWorldBounds();
		return FPLUIUtils.GetMaxY(this._hitArea.GetWorldBounds()) - worldBounds.size.y / 2f;
	}

	private float GetMinX()
	{
		Bounds worldBounds = this._scrollSprite.GetWorldBounds();
		return FPLUIUtils.GetMinX(this._hitArea.GetWorldBounds()) + worldBounds.size.x / 2f;
	}

	private float GetMinY()
	{
		Bounds worldBounds = this._scrollSprite.GetWorldBounds();
		return FPLUIUtils.GetMinY(this._hitArea.GetWorldBounds()) + worldBounds.size.y / 2f;
	}

	/// <summary>
	/// Enter and Exit scale by the same factor, so they cancel when paired. The idle colour is
	/// captured only when the thumb has a texture, and Exit restores it only if it was captured.
	/// </summary>
	public void Enter()
	{
		base.transform.localScale *= this.INCREASE_SCALE_FACTOR;
		if (this._scrollSprite.Texture != null)
		{
			this._idleColor = this._scrollSprite.Color;
			this._scrollSprite.Color = this.pressedColor;
			this._idleColorCatched = true;
		}
	}

	public void Exit()
	{
		base.transform.localScale /= this.INCREASE_SCALE_FACTOR;
		if (this._scrollSprite.Texture != null && this._idleColorCatched)
		{
			this._scrollSprite.Color = this._idleColor;
			this._idleColorCatched = false;
		}
	}

	public void Select()
	{
	}

	public void Deselect()
	{
	}

	public void OnKeyPressed(SelectableComponentNavigator.ComponentKey pKey)
	{
		if (!this.IsDisable && base.enabled)
		{
			// Time.deltaTime is zero while time is paused, so a fixed 0.05 s step keeps keys
			// working and moves the thumb 3 * 0.05 = 0.15 per call. At 60 fps a call moves about
			// 0.05, and the setter keeps the result within 0..1.
			float dt = (!(Time.deltaTime <= 0.001f)) ? Time.deltaTime : 0.05f;
			if (this.orientation == FPLUISlider.Orientation.Horizontal)
			{
				if (pKey == SelectableComponentNavigator.ComponentKey.KEY_RIGHT)
				{
					this.ScrollPercentage += FPLUISlider.INCREMENT_SPEED * dt;
				}
				else if (pKey == SelectableComponentNavigator.ComponentKey.KEY_LEFT)
				{
					this.ScrollPercentage -= FPLUISlider.INCREMENT_SPEED * dt;
				}
			}
			else if (this.orientation == FPLUISlider.Orientation.Vertical)
			{
				// Up raises the thumb toward the top of the track, which increases the percentage.
				if (pKey == SelectableComponentNavigator.ComponentKey.KEY_UP)
				{
					this.ScrollPercentage += FPLUISlider.INCREMENT_SPEED * dt;
				}
				else if (pKey == SelectableComponentNavigator.ComponentKey.KEY_DOWN)
				{
					this.ScrollPercentage -= FPLUISlider.INCREMENT_SPEED * dt;
				}
			}
		}
	}
}
