/*
 * Boost entry in a selection list. It holds a power type and a label, shows the label on the
 * button's child sprite named "sprite", and reports clicks to one listener as itself.
 */
using UnityEngine;

public class ArcadeBoostSelectionItem : MonoBehaviour {
	public BELVONIAText boostAmountLabel;
	public FPLUIButton boostButton;
	
	private OnBoostSelected _onBoostSelected;
	private Character.POWERUPS_TYPE _powerType;
	private string _boostLabel = "no_boost";
	
	public string BoostAmountText {
		get {
			if (boostAmountLabel == null) {
			}
			return boostAmountLabel.Text;
		}
		set {
			if (boostAmountLabel == null) {
			}
			boostAmountLabel.Text = value;
		}
	}
	
	/// <summary>
	/// Setting NONE clears the amount text; any other type leaves the text as it is.
	/// </summary>
	public Character.POWERUPS_TYPE PowerType {
		get { return _powerType; }
		set {
			_powerType = value;
			if (_powerType == Character.POWERUPS_TYPE.NONE) {
				BoostAmountText = string.Empty;
			}
		}
	}
	
	/// <summary>
	/// Setting the label updates the sprite at once, and Start applies it again when the item
	/// starts.
	/// </summary>
	public string BoostLabel {
		get { return _boostLabel; }
		set {
			_boostLabel = value;
			ShowBoostWithLabelOnButton(_boostLabel);
		}
	}
	
	private void Start () {
		boostButton.OnClick += BoostSelected;
		ShowBoostWithLabelOnButton(_boostLabel);
	}
	
	public void SetListener(OnBoostSelected pCallBack) {
		_onBoostSelected = pCallBack;
	}
	
	protected void BoostSelected(FPLUIButton pSender) {
		if (_onBoostSelected != null) {
			_onBoostSelected(this);
		}
	}
	
	/// <summary>
	/// A label the child sprite doesn't define is ignored, so the previous frame stays on screen.
	/// </summary>
	private void ShowBoostWithLabelOnButton(string pLabel) {
		if (boostButton.transform.FindChild("sprite").GetComponent<BELVONIAAnimatedSprite>().Labels.ContainsKey(pLabel)) {
			boostButton.transform.FindChild("sprite").GetComponent<BELVONIAAnimatedSprite>().GotoAndStop(pLabel);
		}
	}
	
	public delegate void OnBoostSelected (ArcadeBoostSelectionItem pSender);
}
