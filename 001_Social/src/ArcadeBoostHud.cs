/*
 * Keeps a boost HUD in step with the control scheme's selected boost on every frame. Shot-based
 * boosts show their used and total shot counts. Time-based boosts show a bar that fills as fuel is
 * spent. With no selected boost, the whole boost panel is switched off.
 */
using UnityEngine;

public class ArcadeBoostHud : MonoBehaviour {
	private const string TIME_HUD = "time";
	private const string SHOTS_HUD = "shots";
	
	public BELVONIAAnimatedSprite hud;
	public BELVONIAAnimatedSprite boostThumb;
	public BELVONIAAnimatedSprite timebar;
	
	public BELVONIAText boostTotal;
	public BELVONIAText separator;
	public BELVONIAText boostUsed;
	
	public ControlScheme control;
	
	public GameObject boostPanel;
	
	private bool _timerRuleMaked = false;
	private int _timerCounter = 0;

	void Start () {
		UpdateHud(true);
	}
	
	void Update () {
		UpdateHud(false);
	}
	
	private void UpdateHud(bool forceUpdateBar) {
		if(control.selectedBoost != null){			
			if(control.selectedBoost.showTimeBar == false){
				hud.GotoAndStop(SHOTS_HUD);
				boostTotal.Text = control.selectedBoost.ShotsTotal.ToString();
				boostUsed.Text = control.selectedBoost.ShotsUsed.ToString();
			}else{
					hud.GotoAndStop(TIME_HUD);
					ApplyTimeBar();
			}
			boostThumb.GotoAndStop(control.selectedBoost.boostLabel);
		}else{
			boostPanel.SetActiveRecursively(false);
		}
	}
	
	private void ApplyTimeBar() {
		Boost selecteBoost = BoostManager.Singleton.SelectedBoost;
		// This is the fraction of power time already spent, taken from BoostManager rather than
		// from control. For example, powerTime 10 with 4 fuel left gives 0.6.
		float step = (selecteBoost.powerTime - selecteBoost.GetPowerFuel()) / selecteBoost.powerTime;
		if (step > 0) {
			// A step of 0.6 on a 20-frame bar gives 13. A step of 0 or less leaves the bar where
			// it was.
			float desiredFrame = step * timebar.TotalFrames + 1f;
			timebar.GotoFrame(Mathf.FloorToInt(desiredFrame), true);
		}
	}
}
