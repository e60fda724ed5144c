using UnityEngine;

///<summary>
///This class represent the flyover screen of the polar bowler menu.
///</summary>
public class FlyoverScreen : PolarBowlerMenuScreen
{
	#region Variables

	[SerializeField]
	private FPLUIButton _pauseButton;
	
	[SerializeField]
	private FPLUIAnimatedButton _skipButton;

	[SerializeField]
	private BELVONIAText _levelNameText;

	[SerializeField]
	private BELVONIAText[] _pinsMissingTexts;

	private LevelPropertiesController _levelController;
	private PlayerLevelStatus _levelStatus;
	private LevelData _currentLevelData;
	#endregion


	#region Unity Methods

	public override void Start ()
	{
		// Cleared before anything else so the arcade game does not begin while this intro screen
		// is showing.
		ArcadeSinglePath.startGame = false;
		InitializeButtons();

		// With no selected level, _levelStatus stays null and InitializeHeader skips the pins
		// text.
		if ( LevelSelectProcessUtils. GetSelectedLevel ()!=null )
		{
			_currentLevelData = LevelSelectProcessUtils.GetSelectedLevel();	
			_levelStatus = _currentLevelData.LevelStatus;
		}
		
		// Runs last, so the selected level and status are already set when the base start-up uses
		// them.
		base.Start ();
	}	

	#endregion
	
	/// <summary>
	/// Initialize this instance
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();
		// A scene may have no object tagged LevelController; _levelController then stays null and
		// UpdateMapName writes no name.
		GameObject levelController = GameObject.FindGameObjectWithTag("LevelController");
		
		if ( levelController )
		{
			_levelController = levelController.GetComponent<LevelPropertiesController>();
		}

		InitializeHeader();
    }

	/// <summary>
	/// Initializes the header.
	/// </summary>
	private void InitializeHeader()
	{		
		UpdateMapName();
		
		if ( _levelStatus != null )
		{
			// The pins value comes from StarGiverUtils, not from _levelStatus; the null check only
			// decides whether to show it.
			int pinsMissing = StarGiverUtils.MinimumPinsRequiredForStars();
			SetTextForFirstTry( pinsMissing );
		}
	}
	/// <summary>
	/// Updates the pins missing.
	/// </summary>
	/// <param name="pinsMissing">Pins missing.</param>
	private void UpdatePinsMissing(int pinsMissing)
	{
		if ( _pinsMissingTexts != null && _pinsMissingTexts.Length > 0 )
		{
			_pinsMissingTexts[0].Text = "" + pinsMissing + " " + BELVONIALocalizer.LocalizeText("Txt_209");
		}
	}

	/// <summary>
	/// Sets the text for first try.
	/// </summary>
	private void SetTextForFirstTry( int totalPins )
	{
		
		// Both labels are written, so fewer than two entries leaves the header text unchanged.
		if ( _pinsMissingTexts != null && _pinsMissingTexts.Length > 1 )
		{
			_pinsMissingTexts[0].Text = BELVONIALocalizer.LocalizeText("Txt_107");
			_pinsMissingTexts[1].Text = totalPins + " " + BELVONIALocalizer.LocalizeText("Txt_108");
		}	
	}

	/// <summary>
	/// Hides the pins missing text
	/// </summary>
	private void HidePinsMissingText()
	{
		if ( _pinsMissingTexts != null)
		{
			foreach ( BELVONIAText pinsMissingText in _pinsMissingTexts )
			{
				pinsMissingText.gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Updates the name of the map with the corresponding one
	/// </summary>
	private void UpdateMapName ()
	{
		// The shown name comes from CurrentLevelNameHelper; MapName only decides whether it is
		// written.
		if ( _levelNameText && _levelController && _levelController.MapName != string.Empty )
		{
			_levelNameText.Text = CurrentLevelNameHelper.NameOfCurrentLevel();
		}
	}
	
	private void InitializeButtons()
	{
		if(_pauseButton)
		{
			_pauseButton.OnClick = OnPauseButtonClick;
		}
		
		if(_skipButton)
		{
			_skipButton.OnClick = OnSkipButtonClick;
		}
	}

	#region Button Callbacks

	/// <summary>
	/// Raises the pause button click event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	private void OnPauseButtonClick(FPLUIButton sender)
	{
		_menuController.Goto( MenuManager.Screens.EDITOR_PAUSE_SCREEN, null);
	}

	/// <summary>
	/// Raises the skip button click event.
	/// </summary>
	/// <param name="sender">Sender.</param>
	private void OnSkipButtonClick(FPLUIAnimatedButton sender)
	{				
		// Skipping moves straight on to the boost choice screen.
		_menuController.Goto( MenuManager.Screens.CHOOSE_BOOST_ARCADE_SCREEN, null);		
    }
	#endregion
}
