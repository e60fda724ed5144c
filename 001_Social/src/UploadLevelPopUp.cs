using UnityEngine;

/// <summary>
/// Popup that asks for the name a map is uploaded under; LevelEditor handles its buttons.
/// </summary>
public class UploadLevelPopUp : FPLUIPopup
{
	public FPLUIButton okButton;
	public FPLUIButton cancelButton;
	public FPLUITextInput mapName;
}
