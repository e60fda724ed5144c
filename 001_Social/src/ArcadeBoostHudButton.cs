/*
 * HUD button for picking a boost. It forwards clicks to a single listener set through SetListener,
 * but only if Start wired the click. Tutorial state decides whether it is wired or disabled. The
 * animated sprite shows a frame chosen by label, starting from the no-boost label. While the
 * button is disabled, Update tints the background and icon on every frame.
 */
using UnityEngine;
using System.Collections;

public class ArcadeBoostHudButton : MonoBehaviour {
	public const string NO_BOOST_LABEL = "no_boost";
	
	public BELVONIAText boostAmountLabel;
	public FPLUIButton boostButton;
	public BELVONIASprite background;
	public BELVONIASprite icon;
	
	private OnBoostSelected _onBoostSelected;
	private string _boostLabel = NO_BOOST_LABEL;
	
	/// <summary>
	/// Half-transparent grey tint that Update applies to the background and icon while the button
	/// is disabled.
	/// </summary>
	Color _disabledColor = new Color(0.28f,0.28f,0.28f,0.5f);
	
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
	/// In tutorial mode, clicks are wired only in two cases: phase 3 at the select-boost or
	/// finished step, or a phase outside 1 to 5. Phases 1, 2, 4 and 5, and the other phase-3 steps,
	/// disable the button. Outside tutorial mode it is always wired.
	/// </summary>
	private void Start () {
		if(ArcadeTutorialManager.IsOnTutorialMode){
			if(ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_3){
				if(ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.FISNISHED_STEP ||
					ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.SELECT_BOOST_STEP){
					boostButton.OnClick += BoostSelected;
					ShowBoostWithLabel(_boostLabel);
				}else{
					boostButton.IsDisable = true;
				}
			}else if(ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_1 ||
			ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_2){
				boostButton.IsDisable = true;
			}else if(ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_4 ||
			ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_5){
				boostButton.IsDisable = true;
			}else{
				boostButton.IsDisable = false;
				boostButton.OnClick += BoostSelected;
				ShowBoostWithLabel(_boostLabel);
			}
		}else{
			boostButton.OnClick += BoostSelected;
			ShowBoostWithLabel(_boostLabel);
		}
	}
	
	void Update(){
		if(boostButton!= null){
			if(boostButton.IsDisable == true){
				background.GetComponent<BELVONIASprite>().Color = _disabledColor;
				icon.GetComponent<BELVONIASprite>().Color = _disabledColor;
			}
		}
	}
	
	/// <summary>
	/// During phase 3 of the tutorial, if the step is neither select-boost nor finished, this
	/// disables both the button and its component. In every other case the button is left
	/// unchanged.
	/// </summary>
	public void ManageButtonStateOnTutorial(){
		if(ArcadeTutorialManager.IsOnTutorialMode){
			if(ArcadeTutorialManager.CurrentPhase == ArcadeTutorialManager.TUTORIAL_PHASES.PHASE_3){
				if(ArcadeTutorialManager.Singleton.CurrentStep != ArcadeTutorialManager.TUTORIAL_STEPS.FISNISHED_STEP &&
					ArcadeTutorialManager.Singleton.CurrentStep != ArcadeTutorialManager.TUTORIAL_STEPS.SELECT_BOOST_STEP){
					boostButton.IsDisable = true;
					boostButton.enabled = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Only one listener is kept, so a later call replaces the earlier one.
	/// </summary>
	public void SetListener(OnBoostSelected pCallBack) {
		_onBoostSelected = pCallBack;
	}
	
	public void ShowBoostWithLabel(string pLabel) {
		boostButton.GetComponent<BELVONIAAnimatedSprite>().GotoAndStop(pLabel);
	}
	/// <summary>
	/// Applies the same label change as ShowBoostWithLabel, but only after yielding for two frames.
	/// </summary>
	private IEnumerator ShowBoostInButton(string pLabel) {
		yield return null;
		yield return null;
		boostButton.GetComponent<BELVONIAAnimatedSprite>().GotoAndStop(pLabel);
	}
	
	/// <summary>
	/// Returns false when there is no button; otherwise it tests the point against the button's
	/// sprite.
	/// </summary>
	public bool IsHittingBoostButton(Vector3 pPosition) {
		return boostButton != null && boostButton.Sprite.HitTest(pPosition);
	}
	
	/// <summary>
	/// Does nothing if no listener has been set.
	/// </summary>
	protected void BoostSelected(FPLUIButton pSender) {
		if (_onBoostSelected != null) {
			_onBoostSelected(this);
		}
	}
	
	public delegate void OnBoostSelected (ArcadeBoostHudButton pSender);
}
