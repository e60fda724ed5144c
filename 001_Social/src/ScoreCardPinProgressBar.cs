using UnityEngine;
using System.Collections;

public class ScoreCardPinProgressBar : MonoBehaviour {

	private const string GOLD_PIN_LABEL = "gold_pin";
	private const float X_ADJUSTMENT = -0.08f;

	public BELVONIAAnimatedSprite BarAnimation;
	public BELVONIASprite[] barSprites;
	public BELVONIAAnimatedSprite pinBar;
	public BELVONIAAnimatedSprite pinIndicator;
	public TextScroller droppedPinTextScroller;
	public BELVONIAText minimumPinsText;
	public Color Red;
	public Color Gold;

	private int _droppedPins;
	private int _totalPins;
	private int _minimumPinsForStar;

	public bool Finished { get; private set; }

	void Start()
	{
	}

	/// <summary>
	/// Each dropped pin corresponds to one frame.  Each frame has a label. Determine the correct label and frame to display.
	/// </summary>
	/// <param name="pDroppedPins">P dropped pins.</param>
	/// <param name="pTotalPins">P total pins.</param>
	/// <param name="pMinimumPinsRequiredForStar">P minimum pins required for star.</param>
	public void SetUp(int pDroppedPins, int pTotalPins, int pMinimumPinsRequiredForStar)
	{
		Finished = false;
		_droppedPins = pDroppedPins;
		_totalPins = pTotalPins;
		_minimumPinsForStar = pMinimumPinsRequiredForStar;

		int minimumPinsFrame = FrameForAmountOfPins(_minimumPinsForStar);
		int totalPinsFrame = pinBar.TotalFrames;
		int currentPinsFrame = FrameForAmountOfPins(_droppedPins);
		// Any nonzero count shows at least frame 1, so a small count is not rounded down to an
		// empty bar.
		if ( _droppedPins > 0 && currentPinsFrame == 0 )
		{
			currentPinsFrame = 1;
		}
		/*
		 * These values are the values that result in the pin indicator disappearing randomly.  When min pins < total pins
		 * we calculate the min pins frame to be a certain point.  If the total pins is equal to the min pins, then this frame and the total
		 * frame overlap, meaning that the pin indicator goes missing.
		 */ 

		//overwrite minimumPinsFrame to handle the bug
		if(_minimumPinsForStar < _totalPins && totalPinsFrame-minimumPinsFrame <=1)
		{
			minimumPinsFrame = Mathf.Max(0, totalPinsFrame - 2);
		}

		// Overwrite the current pins frame to look better in the progress bar
		if ( _droppedPins < _minimumPinsForStar )
		{
			currentPinsFrame = Mathf.Max(0, Mathf.Min(currentPinsFrame, minimumPinsFrame - 1));
		}
		else if (_droppedPins > _minimumPinsForStar)
		{
			currentPinsFrame = Mathf.Max(currentPinsFrame, minimumPinsFrame + 1);
		}
				
		// Until every pin is dropped, the bar stops one frame short of full so it never reaches
		// gold early.
		if ( _droppedPins < _totalPins )
		{
			currentPinsFrame = Mathf.Min(currentPinsFrame, Mathf.Max(0, totalPinsFrame - 1));
		}
				
		pinIndicator.GotoAndStop( minimumPinsFrame );
				
		// Hide the minimum pin indicator if all pins are finished.
		if( _totalPins == _droppedPins )
		{
			GameObjectUtils.HideGameObjectAndChildren( pinIndicator.gameObject );
			pinIndicator.gameObject.SetActive( false );
		}
				
		SetPinsText();
		StartCoroutine( FillBar( currentPinsFrame ));
	}

	public bool IsBarFilled()
	{
		return BarAnimation.GetCurrentLabel() == GOLD_PIN_LABEL && _droppedPins == _totalPins;
	}

	/// <summary>
	/// The fill runs at a speed that would cover every frame in 1.5 seconds, stops at the target,
	/// and sets Finished; a target of 0 finishes at once.
	/// </summary>
	IEnumerator FillBar( int pTargetFrame )
	{
		float seconds = 1.5f;
		int currentFrame = 0;
		float percentage = 0f;

		float fillSpeed = 1/seconds;

		while (currentFrame < pTargetFrame )
		{
			percentage += Time.deltaTime * fillSpeed;
			currentFrame = (int)(percentage * BarAnimation.TotalFrames);
		
			currentFrame = System.Math.Min(BarAnimation.TotalFrames, currentFrame);
			
			// No matter how many pins are dropped, the fill bar should not overflow the gold pin
			currentFrame = Mathf.Min(currentFrame, pTargetFrame);
			
			BarAnimation.GotoAndStop(currentFrame);
		
			Colorize ();
		
			yield return null;
		}
		Finished = true;
	}

	void Colorize() {
		float totalFrames = BarAnimation.TotalFrames;
		// CurrentFrame is divided by a float total, so this is a fraction and not integer
		// division.
		float currentGoldPerc = Mathf.Clamp(BarAnimation.CurrentFrame/ totalFrames, 0f, 1f);

		Color barColor = Color.Lerp (Red, Gold, currentGoldPerc);
		foreach (BELVONIASprite sprite in barSprites)
		{
			sprite.Color = barColor;
		}
	}

	int FrameForAmountOfPins(int pCurrentPins)
	{
		// Example: 7 of 10 pins on a 40 frame bar gives ceil(28), frame 28.
		float perc = ((float)pCurrentPins / (float)_totalPins);
		return Mathf.CeilToInt(pinBar.TotalFrames * perc);
	}

	void SetPinsText()
	{
		// Move the drop pin text over if this means that the player has all the possible pins
		if (_droppedPins == _totalPins)
		{
			Vector3 pos = droppedPinTextScroller.gameObject.transform.position;
			pos.x = X_ADJUSTMENT;
			droppedPinTextScroller.gameObject.transform.position = pos;
		}

		droppedPinTextScroller.SetValue( _droppedPins );
		minimumPinsText.Text = _minimumPinsForStar.ToString ();
	}
}
