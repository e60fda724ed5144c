/*
 * Turns four arrow buttons into pan direction events. Start tags each assigned button with its
 * direction and sends its taps to one shared handler, which raises OnPanActivated with that
 * direction. Separately, Update sets IsMoving every frame to whether the pointer lies over any of
 * the four button sprites.
 */
using UnityEngine;

public class PanControl : MonoBehaviour 
{
	public delegate void OnPanControlActivated(PanControlDirection direction);
	
	private OnPanControlActivated _onPanActivated;
	public OnPanControlActivated OnPanActivated
	{
		get{return _onPanActivated;}
		set{_onPanActivated = value;}
	}
	
	[SerializeField]
	private FPLUIButton _upButton;
	
	[SerializeField]
	private FPLUIButton _downButton;
	
	[SerializeField]
	private FPLUIButton _leftButton;
	
	[SerializeField]
	private FPLUIButton _rightButton;
	
	private bool _isMoving = false;
	
	public bool IsMoving
	{
		get{return _isMoving;}
	}
	
	public enum PanControlDirection
	{
		Up,
		Down,
		Left,
		Right
	}
	
	/// <summary>
	/// Start skips any button that is not assigned. The tag stores the direction so the single
	/// handler can tell the buttons apart.
	/// </summary>
	void Start () 
	{
		if(_upButton)
		{
			_upButton.customTag = PanControlDirection.Up;	
			_upButton.OnTap = OnArrowButtonTap;
		}
		if(_downButton)
		{
			_downButton.customTag = PanControlDirection.Down;
			_downButton.OnTap = OnArrowButtonTap;
		}
		if(_leftButton)
		{
			_leftButton.customTag = PanControlDirection.Left;
			_leftButton.OnTap = OnArrowButtonTap;
		}
		if(_rightButton)
		{
			_rightButton.customTag = PanControlDirection.Right;
			_rightButton.OnTap = OnArrowButtonTap;
		}
	}
	
	/// <summary>
	/// The event fires only if a listener is attached and the pointer is still inside the tapped
	/// sprite's hit area. A release that has moved off the button does nothing. The direction is
	/// read back from the tag that Start set.
	/// </summary>
	private void OnArrowButtonTap(FPLUITap sender)
	{
		if(OnPanActivated != null && sender.GetComponent<BELVONIASprite>().HitTest(Input.mousePosition))
			OnPanActivated((PanControlDirection)sender.customTag);
	}
	
	/// <summary>
	/// Unlike Start, this reads all four buttons without checking them, so each one must be
	/// assigned.
	/// </summary>
	void Update()
	{
		if(_rightButton.GetComponent<BELVONIASprite>().HitTest(Input.mousePosition)||
			_downButton.GetComponent<BELVONIASprite>().HitTest(Input.mousePosition)||
			_leftButton.GetComponent<BELVONIASprite>().HitTest(Input.mousePosition)||
			_upButton.GetComponent<BELVONIASprite>().HitTest(Input.mousePosition))
			_isMoving = true;
		else
			_isMoving = false;
	}
}
