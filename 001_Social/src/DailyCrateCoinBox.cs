using UnityEngine;

/// <summary>
/// A class that represents a box containing a prize
/// for the daily crate.
/// </summary>
public class DailyCrateCoinBox : MonoBehaviour
{
	private const string COLLECTED_FRAME = "collected";
	private const string AVAILABLE_FRAME = "available";
	private const string NEXT_FRAME = "next_anim";
	
	public enum COIN_BOX_STATE
	{
		COLLECTED,
		NEXT,
		AVAILABLE
	}
	
	public BELVONIAAnimatedSprite animatedSprite;
	public BELVONIAText dayNumberText;
	public BELVONIAText coinAmountText;
	
	private COIN_BOX_STATE _state;
	private int _dayNumber;
	private int _coinAmount;
	
	/// <summary>
	/// The day number this box represents.
	/// </summary>
	public int DayNumber
	{
		get {
			return _dayNumber;
		}
		set {
			_dayNumber = value;
		}
	}
	
	/// <summary>
	/// The title of the box
	/// </summary>
	public string TitleText
	{
		get {
			return dayNumberText.Text;
		}
		set {
			dayNumberText.Text = value;
		}
	}
	
	/// <summary>
	/// The amount of coins that this box gives.
	/// </summary>
	public int CoinAmount
	{
		get {
			return _coinAmount;
		}
		set {
			_coinAmount = value;
			// Writes the new value to the label too, so text and value stay in step.
			coinAmountText.Text = string.Empty + _coinAmount;
		}
	}
	
	/// <summary>
	/// The state of this box
	/// </summary>
	public COIN_BOX_STATE State
	{
		get {
			return _state;
		}
		set {
			// Setting the state always restarts the matching frame animation, even when the value
			// is unchanged.
			_state = value;
			UpdateState();
		}
	}
	
	
	
	/// <summary>
	/// Changes the frame in the box animation to reflect the new state of the box.
	/// </summary>
	private void UpdateState () {
		if (_state == COIN_BOX_STATE.COLLECTED) {
			animatedSprite.GotoAndPlay(COLLECTED_FRAME);
		}
		else if(_state == COIN_BOX_STATE.AVAILABLE) {
			animatedSprite.GotoAndPlay(AVAILABLE_FRAME);
		}
		else if(_state == COIN_BOX_STATE.NEXT) {
			animatedSprite.GotoAndPlay(NEXT_FRAME);
		}
	}
}
