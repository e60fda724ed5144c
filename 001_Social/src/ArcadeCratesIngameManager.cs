/*
 * Tracks crates the player hits during arcade play, per shot and per level, and later hands the
 * level's crates to CollectedCrateManager. Scene code registers each crate object with its
 * CollectedCrate through AddCrateToLevel. CrateWasCollected records the first hit on a crate in a
 * shot, notifies observers and analytics, and plays effects. ResetCratesCollected clears only the
 * per-shot set. All state is wiped when a level load starts or the player quits.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArcadeCratesIngameManager
{
	/// <summary>
	/// Crates hit during the current shot. It blocks repeat collection within a shot and drives the
	/// shot count.
	/// </summary>
	private System.Collections.Generic.HashSet<GameObject> _cratesCollectedOnCurrentShot = new System.Collections.Generic.HashSet<GameObject>();
	/// <summary>
	/// Registered crates gathered across every shot of the level. Per-shot resets leave it intact.
	/// </summary>
	private System.Collections.Generic.HashSet<CollectedCrate> _cratesCollectedOnCurrentLevel = new System.Collections.Generic.HashSet<CollectedCrate>();
	private System.Collections.Generic.Dictionary<GameObject,CollectedCrate> _gameObjectToCollectedCrate = new System.Collections.Generic.Dictionary<GameObject, CollectedCrate>();

	private ArcadeCratesIngameManager()
	{
		// Subscribes once, because the singleton is never replaced.
		GameEventObservable.Instance.AddObserver(new GameEventObservable.GameEventOcurred(this.GameEventOcurred));
	}

	private static ArcadeCratesIngameManager _instance = null;
	public static ArcadeCratesIngameManager Instance
	{
		get
		{
			// Created on first access, so event-driven resets only begin after something reads
			// Instance.
			if((ArcadeCratesIngameManager._instance == null))
			{
				ArcadeCratesIngameManager._instance = new ArcadeCratesIngameManager();
			}
			return ArcadeCratesIngameManager._instance;
		}
	}

	public int AmountOfCratesCollectedThisShot
	{
		get
		{
			return this._cratesCollectedOnCurrentShot.Count;
		}
	}

	public void CratesWillBeGivenToPlayer()
	{
		if(LevelSelectProcessUtils.GetSelectedLevel() != null)
		{
			System.Collections.Generic.HashSet<CollectedCrate>.Enumerator enumerator = this._cratesCollectedOnCurrentLevel.GetEnumerator();
			while(enumerator.MoveNext())
			{
				CollectedCrate current = enumerator.Current;
				// Skips nulls and crates the persistent manager already records, so each crate is
				// granted once.
				if(current != null && CollectedCrateManager.CrateWasAlreadyCollected(current) == false)
				{
					CollectedCrateManager.CrateWasCollected(current);
				}
			}
		}
	}

	public bool CratesWereCollected()
	{
		return this._cratesCollectedOnCurrentShot.Count > 0;
	}

	public bool CrateWasCollected(GameObject pCrate)
	{
		if(ArcadeTutorialManager.Singleton.CurrentStep == ArcadeTutorialManager.TUTORIAL_STEPS.CRATE_STEP_1)
		{
			ArcadeTutorialManager.Singleton.CurrentStep = ArcadeTutorialManager.TUTORIAL_STEPS.SELECT_BOOST_STEP;
		}
		// The tutorial step above advances even on a repeat hit. A repeat hit within one shot
		// returns false and plays no effects.
		bool isNewThisShot = this._cratesCollectedOnCurrentShot.Contains(pCrate) == false;
		
		if(isNewThisShot == true)
		{
			this.ReportCrateCollected(pCrate);
			
			this.PlayCrateCollectedSpecialEffects(pCrate);			
		}
		return isNewThisShot;
	}

	public void AddCrateToLevel( GameObject pObject, CollectedCrate pCrate )
	{
		// Dictionary.Add throws on a duplicate key, so register each object only once between
		// resets.
		this._gameObjectToCollectedCrate.Add(pObject, pCrate);
	}

	public void ResetCratesCollected()
	{
		this._cratesCollectedOnCurrentShot.Clear();
	}

	private void GameEventOcurred( GameEventObservable.GAME_EVENTS pEventId )
	{
		if(pEventId == GameEventObservable.GAME_EVENTS.LEVEL_LOAD_WILL_START || pEventId == GameEventObservable.GAME_EVENTS.PLAYER_QUIT_GAME)
		{
			this.ResetState();
		}
	}

	private void ReportCrateCollected(GameObject pCrate)
	{
		ArcadeCharacterObservable.Instance.NotifyObserversThatCharacterDidCollectCrate();
		
		this._cratesCollectedOnCurrentShot.Add(pCrate);
		
		// An unregistered object still counts toward the shot and analytics but never reaches the
		// level set.
		if(this._gameObjectToCollectedCrate.ContainsKey(pCrate))
		{
			CollectedCrate cr = this._gameObjectToCollectedCrate[pCrate];
			if(cr != null)
			{
				this._cratesCollectedOnCurrentLevel.Add(cr);
			}
		}
		
		ArcadeAnalyticsTracking.Singleton.TrackCrateCollected();
	}

	private void PlayCrateCollectedSpecialEffects(GameObject pCrate)
	{
		if(pCrate.gameObject.GetComponent<Collectable>())
		{
			pCrate.gameObject.GetComponent<Collectable>().OnCollisionWithCharacter();
		}	
		BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_special_hitbox");
	}

	private void ResetState()
	{
		this.ResetCratesCollected();
		// The mapping is cleared too, so the next level must register its crates again.
		this._gameObjectToCollectedCrate.Clear();
		this._cratesCollectedOnCurrentLevel.Clear();
	}
}
