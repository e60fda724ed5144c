/*
 * Daily reward screen. It lays out five coin boxes in a row and marks each one collected, next or
 * available from the player's consecutive-day count. It also shows a live countdown to the next
 * crate. Start chooses which exit button shows and wires the buy, continue, next and gamepad B
 * buttons. Every exit goes through ExitScreen, and OnDisable removes the gamepad handler again.
 */
using UnityEngine;

public class DailyCrateTimerScreen : PolarBowlerMenuScreen {
	private const int AMOUNT_OF_BOXES = 5;
	
	public GameObject coinBoxPrefab;
	public Transform topLeftFirstCoinBoxTransform;
	public float horizontalOffsetBetweenCoinBoxes;
	public FPLUIButton buyCratesButton;
	public FPLUIButton continueButton;
	public FPLUIButton nextButton;
	
	public BELVONIAText timerText;
	
	private System.Collections.Generic.List<DailyCrateCoinBox> _coinBoxes = new System.Collections.Generic.List<DailyCrateCoinBox>();
	
	public override void Start() {
		CreateCoinBoxes();
		
		//start back button
		if(DailyCrateStateModifier.DailyCrateWasJustGivenToPlayer) {
			// When the crate was just handed out, that state is acknowledged and the continue
			// button is hidden, leaving next. Otherwise next is hidden instead.
			DailyCrateStateModifier.DailyCrateWasGivenToPlayer();
			if(continueButton != null){
				continueButton.gameObject.SetActiveRecursively(false);
			}
		}else{
			nextButton.gameObject.SetActiveRecursively(false);
		}
		
		//end back button		
		
		base.Start();
		
		buyCratesButton.OnClick += BuyCratesButtonClicked;
		continueButton.OnClick += ExitButtonClicked;
		nextButton.OnClick += ExitButtonClicked;
	
		GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_B,GoBack);
	}
	
	void Update() {
		// Read every frame so the countdown text keeps ticking.
		System.TimeSpan time = DailyCrateState.TimeRemainingForDailyCrate;
		timerText.Text = DateHelper.FormatTimeSpanTime(time); 
	}
	
	/// <summary>
	/// The first box sits at the top-left transform's position, and each later box is shifted right
	/// by horizontalOffsetBetweenCoinBoxes. With an offset of 2 and a start x of 0, the fifth box
	/// lands at x 8.
	/// </summary>
	private void CreateCoinBoxes() {
		var consecutiveDaysPlayerHasBeenOnApp = DailyCrateState.ConsecutiveDaysThatThePlayerHasOpenedTheApp;
		var centerCoinBoxPosition = topLeftFirstCoinBoxTransform.position;
		
		for (var dayNumber = 1; dayNumber <= AMOUNT_OF_BOXES; dayNumber++) {
			var boxObject = (GameObject) GameObject.Instantiate(coinBoxPrefab, centerCoinBoxPosition, Quaternion.identity);
			var box = boxObject.GetComponent<DailyCrateCoinBox>();
			
			// A prefab instance without DailyCrateCoinBox is neither set up nor listed. The
			// position still advances, so its slot stays empty.
			if (box != null) {
				boxObject.name = "coin_box_"+dayNumber;
				boxObject.transform.parent = transform;
				box.DayNumber = dayNumber;
				
				// In these three languages each day has its own localized title key. Other
				// languages use one key followed by the day number.
				if (BELVONIALocalizer.CurrentLanguage == "Korean" || BELVONIALocalizer.CurrentLanguage == "Chinese" || BELVONIALocalizer.CurrentLanguage == "Japanese") {
					// Magic numbers that represent the keys for the day localized text
					switch (dayNumber) {
						case 1:
							box.TitleText = BELVONIALocalizer.LocalizeText("Txt_19");
							break;
						case 2:
							box.TitleText = BELVONIALocalizer.LocalizeText("Txt_20");
							break;
						case 3:
							box.TitleText = BELVONIALocalizer.LocalizeText("Txt_21");
							break;
						case 4:
							box.TitleText = BELVONIALocalizer.LocalizeText("Txt_22");
							break;
						case 5:
							box.TitleText = BELVONIALocalizer.LocalizeText("Txt_23");
							break;
					}
				} else {
					box.TitleText = BELVONIALocalizer.LocalizeText("Txt_205") + " " + dayNumber;
				}
					
				box.CoinAmount = DailyCrateState.CoinPrizeForConsecutiveAmountOfDays(box.DayNumber);
				
				// Once all five days are reached, day 1 becomes next and is titled as today, day 5
				// is collected, and days 2 to 4 are available.
				if (consecutiveDaysPlayerHasBeenOnApp == AMOUNT_OF_BOXES) {
					if (dayNumber == 1) {
						box.TitleText = BELVONIALocalizer.LocalizeText("Txt_24");
						box.State = DailyCrateCoinBox.COIN_BOX_STATE.NEXT;				
					} else if (dayNumber == AMOUNT_OF_BOXES) {
						box.State = DailyCrateCoinBox.COIN_BOX_STATE.COLLECTED;
					} else {
						box.State = DailyCrateCoinBox.COIN_BOX_STATE.AVAILABLE;
					}
				} else {
					// With 2 consecutive days, days 1 and 2 are collected, day 3 is next with the
					// today title, and days 4 and 5 are available. A count of 0 makes day 1 next.
					// A count above 5 marks every box collected.
					if (dayNumber <= consecutiveDaysPlayerHasBeenOnApp) {
						box.State = DailyCrateCoinBox.COIN_BOX_STATE.COLLECTED;
					} else if (dayNumber == (consecutiveDaysPlayerHasBeenOnApp + 1)) {
						box.TitleText = BELVONIALocalizer.LocalizeText("Txt_24");//today
						box.State = DailyCrateCoinBox.COIN_BOX_STATE.NEXT;
					} else {
						box.State = DailyCrateCoinBox.COIN_BOX_STATE.AVAILABLE;
					}
				}
				
				_coinBoxes.Add(box);
			}
			centerCoinBoxPosition += new Vector3(horizontalOffsetBetweenCoinBoxes, 0f, 0f);
		}
	}
	
	private void BuyCratesButtonClicked(FPLUIButton pSender) {
		BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
		_menuController.Goto(MenuManager.Screens.POLAR_CAVE_SCREEN_SPECIAL, null);
	}
	
	private void ExitButtonClicked(FPLUIButton pSender) {
	    ExitScreen();
	}
	
	private void ExitScreen() {
		BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
		// Goes to a screen that is waiting on a message download, unless that screen is this one.
		// Otherwise it goes to the main menu.
		if (MenuManager.ScreenIsWaitingForMessageDownload && MenuManager.ScreenWaitingForMessageDownload != MenuManager.Screens.DAILY_CRATE_TIMER_SCREEN) {
			_menuController.GoToScreenWaitingForMessageDownload();
		} else {
			_menuController.Goto(MenuManager.Screens.MAIN_MENU, null);
		}
	}
	
	private void GoBack(JoystickButtons pButton){
		ExitScreen();
	}
	
	/// <summary>
	/// Removes the B handler that Start registered.
	/// </summary>
	private void OnDisable(){
		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_B,GoBack);
	}
}
