/*
 * Remembers which crates have been collected, keyed by package, level and crate number, and
 * decides whether a crate should be placed in the current level again. CollectedCrate builds one
 * composite string from the three ids and bases equality and hashing on it. Because of this, the
 * static HashSet treats separate instances with the same ids as one entry. CrateWasCollected adds
 * entries, while ShouldAddCrateToLevel and AddCrateToLevel consult the set through the selected
 * package and level.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CollectedCrate
{
	private readonly string _packageId;
	private readonly string _levelId;
	private readonly int _crateId;
	private readonly string _completeId;
	
	public CollectedCrate (string pPackageId, string pLevelId, int pCrateId)
	{
		_packageId = pPackageId;
		_levelId = pLevelId;
		_crateId = pCrateId;
		
		// For package p1, level 3 and crate 2, the key is p1_3_2.
		_completeId = _packageId + "_" + _levelId + "_" + _crateId;
	}
	
	public string PackageId {
		get { return _packageId; }
	}
	
	public string LevelId {
		get { return _levelId; }
	}
	
	public int CrateId {
		get { return _crateId; }
	}
	
	public override int GetHashCode ()
	{
		return _completeId.GetHashCode ();
	}
	
	public override bool Equals (object obj)
	{
		
		if (obj == null) {
			return false;
		}
		
		if (!(obj is CollectedCrate)) {
			return false;
		}
		
		CollectedCrate other = obj as CollectedCrate;
		return _completeId.Equals(other._completeId);
	}
	
	public class EqualityComparer : IEqualityComparer<CollectedCrate> {
		public bool Equals (CollectedCrate x, CollectedCrate y)
		{
			return x.Equals(y);
		}
		public int GetHashCode (CollectedCrate x)
		{
			return x.GetHashCode();
		}
	}
}

public class CollectedCrateManager
{
	private static HashSet<CollectedCrate> _collectedCrates = new HashSet<CollectedCrate>();
	
	public static void AddCrateToLevel (GameObject pCrateObject, int pCrateId)
	{
		// A crate may pass this check yet get no identity when opened from the editor or without a
		// selected package or level; it is then not registered with the in-game manager.
		if (ShouldAddCrateToLevel (pCrateId)) {
			CollectedCrate crate = CrateWithIdForCurrentLevel (pCrateId);
			if (crate != null) {
				ArcadeCratesIngameManager.Instance.AddCrateToLevel (pCrateObject, crate);
			}
		}
	}
	
	public static bool CrateWasAlreadyCollected (CollectedCrate pCrate)
	{
		return _collectedCrates.Contains(pCrate);
	}
	
	/// <summary>
	/// Decide if a crate should be added to a level based on it's id. If the level was already played and had
	/// such crate we already collected, we should not add it again.
	/// </summary>
	public static bool ShouldAddCrateToLevel (int pCrateId)
	{
		LevelData level = LevelSelectProcessUtils.GetSelectedLevel();
		
		// We should always add a crate in a tutorial level
		if (level != null && level.IsTutorialLevel && level.LevelStatus.Stars != 3) {
			return true;
		}
		
		CollectedCrate crate = CrateWithIdForCurrentLevel(pCrateId);
		// A null identity counts as not collected, so the crate is allowed.
		return (crate == null || !CrateWasAlreadyCollected(crate));
	}
	
	public static void CrateWasCollected (CollectedCrate pCrate)
	{
		if (!CrateWasAlreadyCollected(pCrate)) {
			_collectedCrates.Add(pCrate);
		} else if (LogManager.AllowsLog()) {
			// Duplicates leave the set unchanged; the warning appears only when logging is
			// allowed.
			Debug.LogWarning("Tried to add already collected crate...Ignoring");
		}
	}
	
	private static CollectedCrate CrateWithIdForCurrentLevel (int pCrateId)
	{
		PackageData package = LevelSelectProcessUtils.GetSelectedPackage();
		LevelData level = LevelSelectProcessUtils.GetSelectedLevel();
		CollectedCrate crate = null;
		if (!MenuManager.comeFromEditor && package != null && package.Id != null && level != null) {
			crate = new CollectedCrate(package.Id, level.LevelId, pCrateId);
		}
		return crate;
	}
}
