using UnityEngine;

/// <summary>
/// Tints the renderers under an editor object and gives back the colours they had at the first
/// tint (MapElement, LookPointElement).
/// </summary>
public class RendererTint
{
	#region Private fields
	private Renderer[] _renderers;
	private Color[] _originalColors;
	#endregion
	
	/// <summary>
	/// A null colour gives back the original colours.
	/// </summary>
	public void Apply(Component pOwner, Color? pColor)
	{
		if(_renderers == null)
		{
			_renderers = pOwner.GetComponentsInChildren<Renderer>();
			_originalColors = new Color[_renderers.Length];
			for(int i = 0; i < _renderers.Length; i++)
			{
				_originalColors[i] = _renderers[i].material.color;
			}
		}
		for(int i = 0; i < _renderers.Length; i++)
		{
			if(_renderers[i] != null)
			{
				_renderers[i].material.color = pColor ?? _originalColors[i];
			}
		}
	}
}
