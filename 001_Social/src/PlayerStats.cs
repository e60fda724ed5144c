using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// This object is used to store perminent information across game levels and scenes.
/// It is used to keep track of the current session's stats and allows to track them across
/// different scenes and how it effects the player's performance across the board.
/// </summary>
public class PlayerStats {
	private const int MAXIMUM_SCORES_TO_KEEP = 3;
	
	protected int _droppedPins;
	protected int _droppedPinsOnCurrentShot;
	protected int _totalPins;
	protected int _totalScore;
	protected int _specialPinsHit;
	protected int _numberOfShotsMade;
	protected int _cratesCollected;
	protected HashSet<int> _accomplishedGoals;
	protected List<ScoreInformation> _topBonuses;

	/// <summary>
	/// Initializes a new instance of the <see cref="PlayerStats"/> class.
	/// </summary>
	public PlayerStats() {
		Reset();
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="PlayerStats"/> class.
	/// </summary>
	/// <param name="pOtherPlayerStats">P other player stats.</param>
	public PlayerStats( PlayerStats pOtherPlayerStats ) {
		// A null argument throws a NullReferenceException here. Values go through the setters, so
		// they get the same negative check as any other assignment.
		this.DroppedPins = pOtherPlayerStats.DroppedPins;
		this.TotalScore = pOtherPlayerStats.TotalScore;
		this.SpecialPinsHit = pOtherPlayerStats.SpecialPinsHit;
		this.NumberOfShotsMade = pOtherPlayerStats.NumberOfShotsMade;
		this.CratesCollected = pOtherPlayerStats.CratesCollected;
		this.TotalPins = pOtherPlayerStats.TotalPins;
		this.DroppedPinsOnCurrentShot = pOtherPlayerStats.DroppedPinsOnCurrentShot;
		
		// The goals and bonuses are copied into this object's own collections. Later adds or
		// clears on either object don't change the other's collections.
		foreach( int lStar in pOtherPlayerStats.AccomplishedGoals ) {
			this.AccomplishedGoals.Add( lStar );
		}
		foreach( ScoreInformation lScore in pOtherPlayerStats.TopBonuses ) {
			this.TopBonuses.Add( lScore );
		}
	}

	/// <summary>
	/// Gets or sets the dropped pins.
	/// </summary>
	/// <value>The dropped pins.</value>
	public int DroppedPins {
		get { return _droppedPins; }
		set { 
			// A negative value is dropped and the old value kept, whether or not logging is on.
			// Zero is accepted even though the message says greater than 0.
			if( value < 0 ) {
				if( LogManager.AllowsLog() ) {
					Debug.LogError( "Invalid value being assigned to Dropped Pins. Should be greater than 0. Received: " + value ); 
				}
			}
			else {
				_droppedPins = value;
			}
		}
	}

	/// <summary>
	/// Gets or sets the dropped pins on current shot.
	/// </summary>
	/// <value>The dropped pins on current shot.</value>
	public int DroppedPinsOnCurrentShot {
		get { return _droppedPinsOnCurrentShot; }
		set { 
			if( value < 0 ) {
				if( LogManager.AllowsLog() ) {
					Debug.LogError( "Invalid value being assigned to Dropped Pins on Current Shot. Should be greater than 0. Received: " + value ); 
				}
			}
			else {
				_droppedPinsOnCurrentShot = value;
			}
		}
	}

	/// <summary>
	/// Gets or sets the total number of the pins for the current stage.
	/// </summary>
	/// <value>The total pins.</value>
	public int TotalPins {
		get { return _totalPins; }
		set {
			if( value < 0 ) {
				if( LogManager.AllowsLog() ) {
					Debug.LogError( "Invalid value being assigned to Total Pins. Should be greater than 0. Received: " + value ); 
				}
			}
			else {
				_totalPins = value;
			}
		}
	}

	/// <summary>
	/// Gets or sets the total score.
	/// </summary>
	/// <value>The total score.</value>
	public int TotalScore {
		get { return _totalScore; }
		set { 
			if( value < 0 ) {
				if( LogManager.AllowsLog() ) {
					Debug.LogError( "Invalid value being assigned to Total Score. Should be greater than 0. Received: " + value ); 
				}
			}
			else {
				_totalScore = value;
			}
		}
	}

	/// <summary>
	/// Gets or sets the special pins hit.
	/// </summary>
	/// <value>The special pins hit.</value>
	public int SpecialPinsHit {
		get { return _specialPinsHit; }
		set { 
			if( value < 0 ) {
				if( LogManager.AllowsLog() ) {
					Debug.LogError( "Invalid value being assigned to Special Pins Hit. Should be greater than 0. Received: " + value ); 
				}
			}
			else {
				_specialPinsHit = value;
			}
		}
	}

	/// <summary>
	/// Gets or sets the number of shots made.
	/// </summary>
	/// <value>The number of shots made.</value>
	public int NumberOfShotsMade {
		get { return _numberOfShotsMade; }
		set { 
			if( value < 0 ) {
				if( LogManager.AllowsLog() ) {
					Debug.LogError( "Invalid value being assigned to Number of shots made. Should be greater than 0. Received: " + value ); 
				}
			}
			else {
				_numberOfShotsMade = value;
			}
		}
	}

	/// <summary>
	/// Gets or sets the crates collected.
	/// </summary>
	/// <value>The crates collected.</value>
	public int CratesCollected {
		get { return _cratesCollected; }
		set { 
			if( value < 0 ) {
				if( LogManager.AllowsLog() ) {
					Debug.LogError( "Invalid value being assigned to Crates collected. Should be greater than 0. Received: " + value ); 
				}
			}
			else {
				_cratesCollected = value;
			}
		}
	}

	/// <summary>
	/// Gets the amount of stars the player has accomplished.
	/// </summary>
	/// <value>The stars.</value>
	public int Stars {
		// The goals are a set, so reaching the same goal twice still counts as one star.
		get { return AccomplishedGoals.Count; }
	}

	/// <summary>
	/// Gets the accomplished goals.
	/// </summary>
	/// <value>The accomplished goals.</value>
	public HashSet<int> AccomplishedGoals {
		get { 
			// The collection is created on first access, so callers never see null and can add to
			// it directly.
			if( _accomplishedGoals == null ) {
				_accomplishedGoals = new HashSet<int>();
			}
			return _accomplishedGoals; 
		}
	}

	/// <summary>
	/// Gets the top scores.
	/// </summary>
	/// <value>The top scores.</value>
	public List<ScoreInformation> TopBonuses {
		get { 
			if( _topBonuses == null ) {
				_topBonuses = new List<ScoreInformation>();
			}
			return _topBonuses; 
		}
	}

	/// <summary>
	/// Adds the score to the list to track
	/// </summary>
	/// <param name="pScore">P score.</param>
	public void AddScore( ScoreInformation pScore ) {
		// Sorting before trimming means the entry dropped is whichever one ScoreInformation's
		// ordering puts first, not the oldest. Adding a fourth bonus to three gives four sorted
		// entries, and index 0 is removed to leave three.
		TopBonuses.Add( pScore );
		TopBonuses.Sort();
		// Each call adds at most one entry, so one removal is enough to keep the list at
		// MAXIMUM_SCORES_TO_KEEP.
		if( TopBonuses.Count > MAXIMUM_SCORES_TO_KEEP ) {
			TopBonuses.RemoveAt( 0 );
		}
	}

	/// <summary>
	/// Reset the player stats
	/// </summary>
	public void Reset() {
		this.SpecialPinsHit = 0;
		this.DroppedPins = 0;
		this.TotalScore = 0;
		this.NumberOfShotsMade = 0;
		this.CratesCollected = 0;
		this.TotalPins = 0;
		this.DroppedPinsOnCurrentShot = 0;
		// Clear empties the existing instances instead of replacing them. Anyone holding a
		// reference to these collections sees them empty after a reset.
		AccomplishedGoals.Clear();
		TopBonuses.Clear();
	}
}
