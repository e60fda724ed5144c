/*
 * Counts restart-button presses from game events and holds a failure count that callers set.
 * ShouldShowExtraShot combines these counts with the extra-shot configuration to decide whether to
 * offer one.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton class to cache some game state variables based on the game events.
/// </summary>
public class ExtraShotGameStateChecker
{
	private static ExtraShotGameStateChecker _instance;
	
	/// <summary>
	/// The first read creates the instance, which also subscribes it to game events.
	/// </summary>
	public static ExtraShotGameStateChecker Instance
	{
		get
		{		
			Initialize();
			return _instance;	
		}
		set
		{
			_instance = value;
		}
	}
	
	public static void Initialize()
	{
		if (_instance == null)
		{
			_instance = new ExtraShotGameStateChecker();
		}
	}
	
	
	private int _restarts;
	private int _failures;
	
	
	
	private ExtraShotGameStateChecker()
	{
		GameEventObservable.Instance.AddObserver(GameEventOcurred);
	}
	
	public int Failures {
		get{ return _failures; }
		set{ _failures = value; }
	}
	
	public int Restarts {
		get{ return _restarts; }
	}
	
	/// <summary>
	/// Only RESTART_BUTTON_PRESSED changes state; every other event is ignored.
	/// </summary>
	private void GameEventOcurred(GameEventObservable.GAME_EVENTS newEvent)
	{
		if (newEvent == GameEventObservable.GAME_EVENTS.RESTART_BUTTON_PRESSED)
		{
			_restarts++;	
		}		
	}
	
	/// <summary>
	/// Clears both counters; the game-event subscription stays.
	/// </summary>
	public void Reset()
	{
		_failures = 0;
		_restarts = 0;
	}
	
	/// <summary>
	/// Returns false when the feature is off; otherwise true if any enabled condition holds. With 2
	/// restarts against a minimum of 3 and 4 failures against a minimum of 2, failures make it
	/// true. With no condition enabled the list is empty, TrueForAll returns true, and the result
	/// is false.
	/// </summary>
	public bool ShouldShowExtraShot(int starsEarned)
	{
		bool result = true;
		string debugmessage = string.Empty;
		
		result = ExtraShotConfigurationReader.IsExtraShotActive();
		debugmessage = "\n- Extra shot is inactive";
		
		if (result)
		{	
			debugmessage = string.Empty;
			
			int minRestarts = ExtraShotConfigurationReader.GetRestartsRequiredForExtraShot();
			int minFailures = ExtraShotConfigurationReader.GetFailuresRequiredForExtraShot();
			
			bool mustShowExtraShotWithLessThan3Stars = 
	            ExtraShotConfigurationReader.ShouldShowExtraShotWithLessThan3Stars();
			

			List<bool> conditionResults = new List<bool>();
			
			if (ExtraShotConfigurationReader.ShouldAskForCondition(ExtraShotCondition.Restarts))
			{	
				conditionResults.Add(_restarts >= minRestarts);	
				debugmessage += "\n-current restarts >= min restarts?" + (_restarts >= minRestarts);
			}
			
			if (ExtraShotConfigurationReader.ShouldAskForCondition(ExtraShotCondition.Failures))
			{
				conditionResults.Add(_failures >= minFailures);
				debugmessage += "\n-current failures >= min failures?" + (_failures >= minFailures);
			}
			
			if (ExtraShotConfigurationReader.ShouldAskForCondition(ExtraShotCondition.LessThan3Stars))
			{
				conditionResults.Add(mustShowExtraShotWithLessThan3Stars && starsEarned < 3);
				debugmessage += "\n-stars condition?" + (mustShowExtraShotWithLessThan3Stars && starsEarned < 3);
			}
			
			bool allFalse = conditionResults.TrueForAll( x => {return x == false;} );
			result = !allFalse;
		}
		
		if (!result)
		{
			// The warning lists each evaluated condition with its outcome, or notes that the
			// feature is inactive.
			Debug.LogWarning("Extra shot data: " + debugmessage);
		}
			
		return result;
	}
}
