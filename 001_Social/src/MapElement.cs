using UnityEngine;

/// <summary>
/// An object placed on the editor map. Its renderers are tinted while it is selected or badly
/// placed, and iscollisioning notes whether it overlaps another map element.
/// </summary>
public class MapElement : MonoBehaviour
{
	#region Public fields
	public bool isSelected;
	public bool iscollisioning;
	#endregion
	
	#region Private fields
	private bool _isInvalid;
	private RendererTint _tint = new RendererTint();
	#endregion
	
	/// <summary>
	/// Selecting (or deselecting) also clears the invalid tint, as the tools call it once an
	/// element is placed well again.
	/// </summary>
	public void SetSelected(bool pSelected)
	{
		isSelected = pSelected;
		_isInvalid = false;
		UpdateColors();
	}
	
	public void SetInvalidPositioning(bool pInvalid)
	{
		_isInvalid = pInvalid;
		UpdateColors();
	}
	
	/// <summary>
	/// Red while invalid, yellow while selected, otherwise the colours the renderers had at the
	/// first tint.
	/// </summary>
	private void UpdateColors()
	{
		_tint.Apply(this, _isInvalid ? Color.red : (isSelected ? (Color?)Color.yellow : null));
	}
	
	#region Collisions
	void OnTriggerEnter(Collider pOther)
	{
		OnTriggerStay(pOther);
	}
	
	// Stay sets the flag again after a tool clears it, while the overlap lasts.
	void OnTriggerStay(Collider pOther)
	{
		if(IsOtherMapElement(pOther))
		{
			iscollisioning = true;
		}
	}
	
	void OnTriggerExit(Collider pOther)
	{
		if(IsOtherMapElement(pOther))
		{
			iscollisioning = false;
		}
	}
	
	/// <summary>
	/// Map elements carry their collider on themselves or on a direct child, so the collider's
	/// object and its parent are checked. The terrain and this element's own colliders do not count.
	/// </summary>
	private bool IsOtherMapElement(Collider pOther)
	{
		MapElement other = pOther.GetComponent<MapElement>();
		if(other == null && pOther.transform.parent != null)
		{
			other = pOther.transform.parent.GetComponent<MapElement>();
		}
		return other != null && other != this;
	}
	#endregion
}
