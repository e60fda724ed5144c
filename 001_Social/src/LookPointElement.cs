using UnityEngine;

/// <summary>
/// A camera point of the editor's fly-over path. Its camera is the one SelectTool opens on a
/// double click, and its renderers show where the point sits on the path.
/// </summary>
public class LookPointElement : MonoBehaviour
{
	#region Private fields
	private Renderer[] _renderers;
	private Color[] _originalColors;
	#endregion
	
	/// <summary>
	/// "Green" marks the first point of the path and "Red" the last; any other name, such as
	/// "Normal", gives back the colours the renderers had at the first call.
	/// </summary>
	public void ManageColors(string pColor)
	{
		if(_renderers == null)
		{
			_renderers = GetComponentsInChildren<Renderer>();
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
				_renderers[i].material.color = pColor == "Green" ? Color.green : (pColor == "Red" ? Color.red : _originalColors[i]);
			}
		}
	}
}
