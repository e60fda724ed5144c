using UnityEngine;

/// <summary>
/// Counter for camera path nodes and duration. It only raises events, and listeners change the
/// path.
/// </summary>
public class IncrementControl : MonoBehaviour
{
	public event System.Action incrementNodesEvent;
	public event System.Action decrementNodesEvent;
	public event System.Action testCameraEvent;
	public event System.Action clearPathEvent;
	
	//Set button to increment a node
	public FPLUIButton incrementButton;
	//Set button to decrement a node
	public FPLUIButton decrementButton;
	
	public FPLUIButton playButton;
	public FPLUIButton clearButton;
	public BELVONIAText displayValueText;
	
	public int minValue;
	public int maxValue;
	public int defaultValue;
	public int minDuartionValue;
		
	public int maxDurationValue;
	public int defaultDuartionValue;

	public SplineRootController _splineRootController;
	
	public FPLUITextInput durationInputText;
	
	private int _currentValue;
	private float _currentDuartionValue;
	
	public float CurrentDuartionValue
	{
		get {return _currentDuartionValue;}
		set 
		{
			// Out-of-range values are ignored, and the previous duration stays.
			if( value <= maxDurationValue && value >= minDuartionValue )
			{
				_currentDuartionValue = value;
				
				if( durationInputText != null )
				{
				// Round-trips the number through text. For example, 5 displays as "5".
				durationInputText.Text = float.Parse(_currentDuartionValue.ToString()).ToString();
				}

			}
		}
	}
	
	public int CurrentValue
	{
		get {return _currentValue;}
		set
		{
			// Out-of-range values are ignored. For example, incrementing at maxValue leaves the
			// count unchanged.
			if( value <= maxValue && value >= minValue )
			{
				_currentValue = value;
				
				if( displayValueText != null )
				{
					displayValueText.Text = _currentValue.ToString();
				}
			}
		}
	}
	
	/// <summary>
	/// Play and clear are wired in Awake, while increment and decrement are wired in Start.
	/// Assigning OnClick replaces any earlier handler.
	/// </summary>
	private void Awake()
	{
		//Clever way to asign all button event function in awake
		assignButtonAction(playButton, OnPlayButtonClick);
		assignButtonAction(clearButton, OnClearButtonClick);
	}
	// Use this for initialization
	void Start () 
	{
		//set increment button function
		if (incrementButton) 
		{
			incrementButton.OnClick = new FPLUIButton.OnButtonDelegate(OnIncrementClick);
		}
		//set decrement button function
		if (decrementButton)
		{
			decrementButton.OnClick = new FPLUIButton.OnButtonDelegate(OnDecrementClick);
		}
		
		// The default count applies only while the spline has no nodes.
		if(_splineRootController._nodes.Count==0){
		
			CurrentValue = defaultValue;
		}	
	}
	
	private void OnIncrementClick( FPLUIButton sender )
	{
		CurrentValue = CurrentValue + 1;
		
		incrementNodesEvent();
	}
	
	private void OnDecrementClick( FPLUIButton sender )
	{
		CurrentValue = CurrentValue - 1;
		
		decrementNodesEvent();
		
	}
	
	private void OnPlayButtonClick( FPLUIButton sender )
	{
		testCameraEvent();
	}
	
	private void OnClearButtonClick( FPLUIButton sender )
	{
		clearPathEvent();
	}
	
	//add and use this method for each of your uibutton declared then register it in one context and it will work for all
	private void assignButtonAction(FPLUIButton button, FPLUIButton.OnButtonDelegate callback)
	{
		// A null button or callback is skipped with only a warning.
		if(button != null && callback !=null)
		{
			button.OnClick = callback;
		}
		else if(LogManager.AllowsLog())
		{
			Debug.LogWarning("LevelEditor.assignButtonAction() -> Warning: The button and/or callback is null");
		}
	}
}
