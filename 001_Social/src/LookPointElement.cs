using UnityEngine;

/// <summary>
/// A camera point of the editor's fly-over path. Its camera is the one SelectTool opens on a
/// double click, and its renderers show where the point sits on the path.
/// </summary>
public class LookPointElement : MonoBehaviour
{
	#region Private fields
	private RendererTint _tint = new RendererTint();
	#endregion
	
	/// <summary>
	/// "Green" marks the first point of the path and "Red" the last; any other name, such as
	/// "Normal", gives back the colours the renderers had at the first call.
	/// </summary>
	public void ManageColors(string pColor)
	{
		_tint.Apply(this, pColor == "Green" ? Color.green : (pColor == "Red" ? (Color?)Color.red : null));
	}
}
