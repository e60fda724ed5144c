/*
 * Base Unity component for objects driven by an animation timeline. The Transformations setter
 * copies a keyframe's 2D position, scale and rotation onto the local transform, and per-channel
 * flags let callers freeze individual channels. Visibility maps to the GameObject's active state.
 * Awake runs a one-time initialization that subclasses extend through CustomInitialize.
 */
using UnityEngine;

public class FPLAnimatedObject : MonoBehaviour
{
	public virtual BELVONIATransformData Transformations
	{
		set
		{
			// Only x and y come from the data, and the current local z is kept. Each channel is
			// written only when its value differs and its disable flag is clear.
			Vector3 tPos = value.position;
			tPos.z = transform.localPosition.z;
			if(tPos != transform.localPosition && !_isPositionUpdateDisabled) transform.localPosition = tPos;
			
			Vector3 tScale = new Vector3(value.scale.x, value.scale.y, 1);
			if(tScale != transform.localScale && !_isScaleUpdateDisabled) transform.localScale = tScale;
			
			// X and Y Euler angles are preserved and the data's rotation is negated onto z, so a
			// value of 90 becomes -90 degrees about z.
			Vector3 tRot = transform.localRotation.eulerAngles;
			tRot.z = -value.rotation;
			Quaternion tRotQuat = Quaternion.Euler(tRot);
			if(tRotQuat != transform.localRotation && !_isRotationUpdateDisabled) transform.localRotation = tRotQuat;
		}
	}
	
	public object customTag;
	
	public virtual bool IsVisible
	{
		get { return gameObject.activeSelf; }
		set
		{
			if(gameObject.activeSelf != value) gameObject.SetActive(value);
		}
	}
	
	protected bool _isPositionUpdateDisabled;
	public virtual bool IsPositionUpdateDisabled
	{
		get { return _isPositionUpdateDisabled; }
		set { _isPositionUpdateDisabled = value; }
	}
	
	protected bool _isColorUpdateDisabled;
	public virtual bool IsColorUpdateDisabled
	{
		get { return _isColorUpdateDisabled; }
		set { _isColorUpdateDisabled = value;}
	}
	
	protected bool _isTimelineUpdateDisabled;
	public virtual bool IsTimelineUpdateDisabled
	{
		get { return _isTimelineUpdateDisabled; }
		set { _isTimelineUpdateDisabled = value; }
	}
	
	protected bool _isScaleUpdateDisabled;
	public virtual bool IsScaleUpdateDisabled
	{
		get { return _isScaleUpdateDisabled; }
		set { _isScaleUpdateDisabled = value; }
	}
	
	protected bool _isRotationUpdateDisabled;
	public virtual bool IsRotationUpdateDisabled
	{
		get { return _isRotationUpdateDisabled; }
		set { _isRotationUpdateDisabled = value; }
	}
	
	
	private bool _isInitialized;
	
	public virtual bool IsInitialized
	{
		get { return _isInitialized; }
	}

	protected virtual void Awake()
	{
		Initialize();
	}
	
	protected virtual void OnEnable()
	{
		
	}
	
	public virtual void Initialize() 
	{
		if(!_isInitialized) CustomInitialize();
	}
	
	/// <summary>
	/// Overrides must call this base version; otherwise _isInitialized stays false and every
	/// Initialize call runs the override again.
	/// </summary>
	protected virtual void CustomInitialize()
	{	
		_isInitialized = true;
	}
}
