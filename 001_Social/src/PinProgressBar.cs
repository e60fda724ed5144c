using UnityEngine;

public class PinProgressBar : MonoBehaviour
{
	private const string FX_LABEL = "fx";
	private const float MAX_REDPIN_PERC = 0.9f;

	public BELVONIAText DroppedPinsText;
	public BELVONIAText RedPinsText;
	public BELVONIAText GoldPinsText;
	public BELVONIAAnimatedSprite BarAnimation;
	public BELVONIAAnimatedSprite RedPinPosition;
	public BELVONIAAnimatedSprite RedPin;
	public BELVONIAAnimatedSprite GoldPin;
	public BELVONIASprite[] barSprites;
	public Color Red;
	public Color Gold;

	private int pinsToPass;
	private int totalPins;
	private float passPerc;
	
	void Start()
	{
		pinsToPass = StarGiverUtils.MinimumPinsRequiredForStars();
		totalPins = ArcadePinManager.Instance.TotalPins;

		// When the star threshold equals the total, the red marker would sit on the gold pin, so
		// it is hidden.
		if (pinsToPass == totalPins)
		{
			HideRedPin();
		}
		
		PinObservable.Instance.AddObserver(OnPinDown);
		
		PositionPins ();
		UpdateBarProgress (true);
		Colorize ();

		GoldPinsText.Text = "" + totalPins;
	}
	
	void HideRedPin()
	{
		GameObjectUtils.HideGameObjectAndChildren(RedPin.gameObject);
	}
	
	void OnDestroy()
	{
		PinObservable.Instance.RemoveObserver(OnPinDown);
	}
	
	void OnPinDown(ArcadePin pin)
	{
		UpdateBarProgress (false);
		Colorize ();
	}

	void UpdateBarProgress(bool firstUpdate)
	{
		int currDroppedPins = ArcadePinManager.Instance.DroppedPins;
		int progressFrame = GetProgressBarFrame ( currDroppedPins );
		
		BarAnimation.GotoAndStop (progressFrame);
		// Apparently, the Flash library needs a second invocation for this. Yay flash
		BarAnimation.GotoAndStop (progressFrame);

		DroppedPinsText.Text = "" + currDroppedPins;

		// The first update is skipped so loading a level already at the threshold plays no effect
		// or sound.
		if (currDroppedPins == pinsToPass && !firstUpdate)
		{
			RedPin.GotoAndStop(FX_LABEL);
			RedPin.transform.Find(FX_LABEL).GetComponent<BELVONIAAnimatedSprite>().GotoAndPlay("start");
			BELVONIASoundManager.PlaySoundEffect("sounds/arcade/sfx/sound_arcade_star_awarded");
		}

		// Checking the current label stops the gold effect from restarting on later pin drops.
		if(currDroppedPins >= totalPins && GoldPin.GetCurrentLabel() != FX_LABEL && !firstUpdate) {
			GoldPin.GotoAndStop(FX_LABEL);
			GoldPin.transform.Find(FX_LABEL).GetComponent<BELVONIAAnimatedSprite>().GotoAndPlay("start");
			BELVONIASoundManager.PlaySoundEffect("sounds/arcade/sfx/sound_arcade_star_all3");
		}
	}

	void Colorize() {
		int currDroppedPins = ArcadePinManager.Instance.DroppedPins;
		// Clamped to 0 to 1, so extra dropped pins keep the bar gold; totalPins of zero would make
		// this divide by zero.
		float currentGoldPerc = Mathf.Clamp((float)currDroppedPins / (float)totalPins, 0f, 1f);

		Color barColor = Color.Lerp (Red, Gold, currentGoldPerc);
		foreach (BELVONIASprite sprite in barSprites)
		{
			sprite.Color = barColor;
		}
	}

	void PositionPins()
	{
		int redPinFrame = GetRedPinFrame ();

		RedPinPosition.GotoAndStop (redPinFrame);
		// Apparently, the Flash library needs a second invocation for this. Yay flash
		RedPinPosition.GotoAndStop (redPinFrame);

		RedPinsText.Text = "" + pinsToPass;
	}

	int GetRedPinFrame()
	{
		// Example: 6 of 10 pins with 50 frames gives 0.6 times 50, frame 30; a threshold of 10 of
		// 10 would be capped at 0.9, frame 45.
		float redPerc = (float)pinsToPass / (float)totalPins;
		// We need to limit the red pin bubble position so that it doesn't go outside of the sprite bounds
		redPerc = Mathf.Min (redPerc, MAX_REDPIN_PERC);
		return Mathf.CeilToInt (redPerc * RedPinPosition.TotalFrames);
	}

	/// <summary>
	/// The bar stays below the red frame before the threshold, one past it at the threshold, and at
	/// least one past it afterwards, so the bar and the marker never share a frame.
	/// </summary>
	int GetProgressBarFrame(int droppedPins)
	{
		if (pinsToPass == totalPins)
		{
			float progressPerc = ((float)droppedPins / (float)totalPins);
			return Mathf.CeilToInt (progressPerc * BarAnimation.TotalFrames);
		}

		int redPinFrame = GetRedPinFrame();
		
		if (droppedPins == pinsToPass)
		{
			return redPinFrame + 1;
		}
		else if (droppedPins < StarGiverUtils.MinimumPinsRequiredForStars ()) 
		{
			// If we are smaller than the mandatory pins to get stars, then we need to
			// be in a frame smaller than the Red Pin frame
			float progressPerc = ((float)droppedPins / (float)pinsToPass);
			// Example: red frame 30, threshold 6, 3 dropped gives ceil(0.5 times 30) which is 15,
			// kept at 29 or less.
			return Mathf.Min (redPinFrame - 1, Mathf.CeilToInt (progressPerc * redPinFrame));
		}
		else
		{
			// We are bigger than the Red Pin frame
			float progressPerc = ((float)droppedPins / (float)totalPins);
			return Mathf.Max (redPinFrame + 1, (int)(Mathf.Ceil (progressPerc * BarAnimation.TotalFrames)));
		}
	}
}
