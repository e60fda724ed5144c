/*
 * Lays out scroll items in one column or row inside a hit-area sprite, moves them by a scrolling
 * offset, and hides any item outside that area. Mouse drags, navigator key presses, the percentage
 * properties and Reset all end in SetScrollingOffset, which repositions every item. Vertical
 * offsets run from 0 up to a positive limit and horizontal ones from 0 down to a negative limit;
 * GetScrollingSize returns that signed limit. All bounds are read from the hit area, so it must be
 * resolved before the first layout.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class FPLUIScrollPanel : FPLUIComponent, SelectableComponent, FPLIHorizontalScrollable, FPLIVerticalScrollable
{
	public enum Orientation
	{ Vertical, Horizontal }

	protected const string HIT_AREA_SPRITE_NAME = "hit_area";

	private const float INCREASE_SCALE_FACTOR = 1.04f;

	private const float INCREMENT_SPEED = 3f;

	public bool isDraggable = true;

	public float itemsDistance;

	public Orientation orientation;

	public bool _updateEachFrame;

	[SerializeField]
	protected BELVONIASprite _hitArea;

	[SerializeField]
	protected List<FPLUIScrollItem> _scrollItems = new List<FPLUIScrollItem>();

	protected float _scrollingOffset;

	protected float _contentSize;

	protected Vector2 _lastMousePosition;

	protected bool _isDragging;

	private bool _wasDestroyed;

	public List<FPLUIScrollItem> ScrollItems
	{
		get
		{
			return _scrollItems;
		}
		set
		{
			// Items missing from the new list are destroyed, kept ones are reused, and Reset lays
			// the new list out from offset zero.
			foreach (FPLUIScrollItem currentScrollItem in _scrollItems)
			{
				if (!value.Contains(currentScrollItem))
				{
					Destroy(currentScrollItem.gameObject);
				}
			}
			_scrollItems = value;
			Reset();
		}
	}

	public float ScrollPercentage
	{
		get
		{
			return _scrollingOffset / GetScrollingSize();
		}
		set
		{
			if (HasContentToScroll)
			{
				// Example: a vertical area 4 high with content 10 high gives a limit of 6, so 0.5
				// becomes offset 3; horizontally the limit is -6 and 0.5 becomes -3.
				float offset = GetScrollingSize() * value;
				SetScrollingOffset(offset);
			}
		}
	}

	public override bool IsDisable
	{
		get
		{
			return _isDisable || FPLUIComponent._areAllComponentsDisabled && !ignoreAllComponentsDisable;
		}
		set
		{
			_isDisable = value;
		}
	}

	public bool IsHorizontalScrollEnabled
	{
		get
		{
			return orientation == Orientation.Horizontal;
		}
	}

	public float HorizontalScrollPercentage
	{
		get
		{
			return ScrollPercentage;
		}
		set
		{
			ScrollPercentage = value;
		}
	}

	public bool IsVerticalScrollEnabled
	{
		get
		{
			return orientation == Orientation.Vertical;
		}
	}

	public float VerticalScrollPercentage
	{
		get
		{
			return ScrollPercentage;
		}
		set
		{
			ScrollPercentage = value;
		}
	}

	public bool HasContentToScroll
	{
		get
		{
			return VisibleAreaSize() < GetContentSize();
		}
	}

	private void Start()
	{
		if (!_hitArea)
		{
			Transform hitAreaTransform = transform.Find(HIT_AREA_SPRITE_NAME);
			if (hitAreaTransform)
			{
				_hitArea = hitAreaTransform.GetComponent<BELVONIASprite>();
			}
		}
		// The hit area is resolved before Reset because layout measures it; subscribing lets the
		// gamepad navigator focus this panel.
		SelectableComponentNavigatorManager.Instance.Subscribe(this);
		Reset();
	}

	protected override void OnDestroy()
	{
		_wasDestroyed = true;
		SelectableComponentNavigatorManager.Instance.Unsubscribe(this);
		base.OnDestroy();
	}

	public void Reset()
	{
		SetScrollingOffset(0f);
	}

	protected void SetScrollingOffset(float offset)
	{
		// When everything fits, any requested offset collapses to 0, so the first item stays flush
		// with the start edge.
		_scrollingOffset = ((HasContentToScroll) ? offset : 0f);
		if (_scrollItems.Count > 0)
		{
			FPLUIScrollItem firstItem = _scrollItems[0];
			// The first item's centre sits half its size inside the top edge (vertical) or left
			// edge (horizontal), then shifts by the offset; a positive vertical offset moves items
			// up, a negative horizontal one moves them left.
			float itemPosition = ((orientation == Orientation.Vertical) ? (GetMaxY() - firstItem.GetWorldBounds().size.y / 2f) : (GetMinX() + firstItem.GetWorldBounds().size.x / 2f)) + _scrollingOffset;
			float visibleMax = ((orientation != Orientation.Vertical) ? GetMaxX() : GetMaxY());
			float visibleMin = ((orientation != Orientation.Vertical) ? GetMinX() : GetMinY());
			foreach (FPLUIScrollItem scrollItem in _scrollItems)
			{
				scrollItem.transform.position = ((orientation == Orientation.Vertical) ? new Vector3(_hitArea.gameObject.transform.position.x, itemPosition, scrollItem.transform.position.z) : new Vector3(itemPosition, base.transform.position.y, scrollItem.transform.position.z));
				// Bounds are read after the move, and measuring reactivates a hidden item, which
				// is why IsVisible is assigned afterwards.
				Bounds worldBounds = scrollItem.GetWorldBounds();
				// Any overlap with the visible range keeps an item shown; merely touching an edge
				// counts as outside.
				bool isVisible = ((orientation == Orientation.Vertical) ? (worldBounds.center.y + worldBounds.size.y / 2f > visibleMin && worldBounds.center.y - worldBounds.size.y / 2f < visibleMax) : (worldBounds.center.x + worldBounds.size.x / 2f > visibleMin && worldBounds.center.x - worldBounds.size.x / 2f < visibleMax));
				scrollItem.IsVisible = isVisible;
				// The next item starts after this one's size plus itemsDistance, downward for
				// vertical and rightward for horizontal.
				float step = ((orientation == Orientation.Vertical) ? (0f - (worldBounds.size.y + itemsDistance)) : (worldBounds.size.x + itemsDistance));
				itemPosition += step;
			}
		}
	}

	protected float GetScrollingSize()
	{
		float size = GetContentSize() - VisibleAreaSize();
		// Negated for horizontal so the limit has the same sign as the offsets that reveal later
		// items.
		return (orientation != Orientation.Vertical) ? (0f - size) : size;
	}

	protected float VisibleAreaSize()
	{
		return (orientation == Orientation.Vertical) ? (GetMaxY() - GetMinY()) : (GetMaxX() - GetMinX());
	}

	protected float GetContentSize()
	{
		if (_scrollItems.Count > 0)
		{
			Bounds firstBounds = _scrollItems[0].GetWorldBounds();
			Bounds lastBounds = _scrollItems[_scrollItems.Count - 1].GetWorldBounds();
			// Measured from the outer edge of the first item to the outer edge of the last. This
			// relies on the current layout order and is positive for both orientations.
			return (orientation != Orientation.Vertical) ? (FPLUIUtils.GetMaxX(lastBounds) - FPLUIUtils.GetMinX(firstBounds)) : (FPLUIUtils.GetMaxY(firstBounds) - FPLUIUtils.GetMinY(lastBounds));
		}
		return 0f;
	}

	protected float GetMaxX()
	{
		return FPLUIUtils.GetMaxX(_hitArea.GetWorldBounds());
	}

	protected float GetMaxY()
	{
		return FPLUIUtils.GetMaxY(_hitArea.GetWorldBounds());
	}

	protected float GetMinX()
	{
		return FPLUIUtils.GetMinX(_hitArea.GetWorldBounds());
	}

	protected float GetMinY()
	{
		return FPLUIUtils.GetMinY(_hitArea.GetWorldBounds());
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		if (_updateEachFrame)
		{
			SetScrollingOffset(_scrollingOffset);
		}
	}

	public override void OnComponentUpdate()
	{
		// _isDragging is checked first because a drag sets the shared disable flag, which would
		// otherwise make this panel count as disabled (unless it ignores that flag) and stop the
		// drag midway.
		if (isDraggable && (_isDragging || !IsDisable))
		{
			if (_isDragging)
			{
				// A drag lasts until the left button is released; release clears the shared
				// disable flag and deactivates the panel.
				_isDragging = !Input.GetMouseButtonUp(0);
				if (!_isDragging)
				{
					FPLUIComponent.AreAllComponentsDisabled = false;
					Deactivate();
				}
			}
			else if (Input.GetMouseButton(0) && _hitArea.HitTest(Input.mousePosition))
			{
				_isDragging = true;
				_lastMousePosition = FPLUIUtils.GetMousePosition();
			}
			Vector2 mousePosition = FPLUIUtils.GetMousePosition();
			if (_isDragging && _lastMousePosition != mousePosition)
			{
				FPLUIComponent.AreAllComponentsDisabled = true;
				Activate();
				Vector2 dragDelta = _lastMousePosition - mousePosition;
				// The offset follows the mouse: moving it up 2 units adds 2 to a vertical offset,
				// moving it left 2 subtracts 2 from a horizontal one.
				float offset = _scrollingOffset + ((orientation != Orientation.Vertical) ? (0f - dragDelta.x) : (0f - dragDelta.y));
				// Clamped to 0 at the start end and to the signed limit at the far end; if content
				// fits, the limit check wins and SetScrollingOffset then zeroes it anyway.
				if ((orientation != Orientation.Vertical) ? (offset > 0f) : (offset < 0f))
				{
					offset = 0f;
				}
				float scrollingSize = GetScrollingSize();
				if ((orientation != Orientation.Vertical) ? (offset < scrollingSize) : (offset > scrollingSize))
				{
					offset = scrollingSize;
				}
				SetScrollingOffset(offset);
			}
			_lastMousePosition = mousePosition;
		}
	}

	public void ClearAll()
	{
		foreach (FPLUIScrollItem scrollItem in _scrollItems)
		{
			Destroy(scrollItem.gameObject);
		}
		_scrollItems.Clear();
	}

	// Selectable implementation

	public long Id { get; set; }

	public Vector2 Center
	{
		get
		{
			return _hitArea.GetUnityScreenBounds().center;
		}
	}

	public bool Visible
	{
		get
		{
			return this.gameObject != null && _hitArea != null && this.gameObject.active && this.enabled;
		}
	}

	/// <summary>
	/// Returning true keeps the navigator in selected mode after the A button, so the stick then
	/// scrolls this panel instead of moving focus.
	/// </summary>
	public bool HasSelectedState { get { return true; } }
	public bool IsDestroyed { get { return _wasDestroyed; } }

	public void Enter()
	{
		// Focus feedback: scale 1 becomes 1.04 on Enter and returns to 1 on Exit, so each Enter
		// needs a matching Exit or the scale drifts.
		transform.localScale = transform.localScale * INCREASE_SCALE_FACTOR;
	}

	public void Exit()
	{
		transform.localScale = transform.localScale / INCREASE_SCALE_FACTOR;
	}

	public void Select() {}

	public void Deselect() {}

	public void OnKeyPressed(SelectableComponentNavigator.ComponentKey pKey)
	{
		if (!IsDisable && this.enabled) {
			float dt = Time.deltaTime;
			// A near-zero frame time, such as while Time.timeScale is 0, is replaced by 0.05,
			// giving a step of 3 × 0.05 = 0.15 units per press.
			if (dt <= 0.001f) {
				dt = 0.05f;
			}
			if(this.orientation == Orientation.Horizontal) {
				switch (pKey)
				{
					case SelectableComponentNavigator.ComponentKey.KEY_RIGHT:
					{
						// Right moves toward the negative limit and left back toward 0, each
						// clamped so the offset stays in range; Up and Down below do the same with
						// the positive limit.
						SetScrollingOffset(Mathf.Max(GetScrollingSize(), _scrollingOffset - INCREMENT_SPEED * dt));
						break;
					}
					case SelectableComponentNavigator.ComponentKey.KEY_LEFT:
					{
						SetScrollingOffset(Mathf.Min(0f, _scrollingOffset + INCREMENT_SPEED * dt));
						break;
					}
				}
			}
			else if (this.orientation == Orientation.Vertical) {
				switch (pKey)
				{
					case SelectableComponentNavigator.ComponentKey.KEY_UP:
					{
						SetScrollingOffset(Mathf.Min(GetScrollingSize(), _scrollingOffset + INCREMENT_SPEED * dt));
						break;
					}
					case SelectableComponentNavigator.ComponentKey.KEY_DOWN:
					{
						SetScrollingOffset(Mathf.Max(0, _scrollingOffset - INCREMENT_SPEED * dt));
						break;
					}
				}
			}
		}
	}
}
