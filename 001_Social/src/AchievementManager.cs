/*
 * Keeps a single shared record of achievement definitions and of the player's progress on them.
 * Progress is saved as XML in PlayerPrefs and sent to an online service through
 * GameCenterWrapperFactory. Definitions load from a Resources XML asset into _achievementsTable.
 * The player's copy loads from the saved preferences entry into _playerAchievements, and the first
 * load writes that entry from the definitions. RegisterAchievementProgress raises progress, saves
 * it and reports that one change. SynchronizePlayerData queues every unreported achievement that
 * has progress and reports them one at a time, with each completion callback starting the next.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AchievementManager {
	
	private const String ACHIEVEMENTS_DESCRIPTION_FILE = "Xmls/Achievement_data";
	/// <summary>
	/// Used as a PlayerPrefs key, not as a file path. Whether this key exists decides if default
	/// data is written and where LoadPlayerData reads from.
	/// </summary>
	private const string ACHIEVEMENTS_SAVE_FILE = "UserAchievementData.xml";
	
	private static AchievementManager _instance;
	
	/// <summary>
	/// Definitions keyed by Id. A player entry that doesn't exist yet is copied from here.
	/// </summary>
	private Dictionary<string, AchievementData> _achievementsTable;
	/// <summary>
	/// The player's own entries, keyed by Id. It stays null until PlayerAchievements is read or
	/// LoadPlayerData runs, and the register, sync and report methods depend on it being loaded.
	/// </summary>
	private Dictionary<string, AchievementData> _playerAchievements;
	
	/// <summary>
	/// Queue taken from the front by StartSynchronization and ReportAchievementInSequenceComplete.
	/// Each entry is removed before it is sent.
	/// </summary>
	private List<AchievementData> _reportPendingAchievements;
	/// <summary>
	/// Holds one id only. The completion callbacks take no id, so they mark whichever id the most
	/// recently started report set here.
	/// </summary>
	private string _currentAchievementBeingReported;
	
	private AchievementManager() {}
	
	
	public List<AchievementData> AchievementsList {
		get {
			if (_achievementsTable == null) {
				LoadAllAchievements();
			}
			// A fresh list is built on each read, holding the same AchievementData objects as the
			// table.
			List<AchievementData> achievementList = new List<AchievementData>(_achievementsTable.Values);
			return achievementList;
		}
	}
	
	public Dictionary<string, AchievementData> PlayerAchievements {
		
		get {
			// Definitions load first because that step also writes the saved entry when none
			// exists, which LoadPlayerData then reads.
			if (_playerAchievements == null) {
				LoadAllAchievements();
				LoadPlayerData();
			}
			return _playerAchievements;
		}
	}
	
	public static AchievementManager Instance {
		get {
			if (_instance == null) {
				_instance = new AchievementManager();
			}
			return _instance;
		}
	}
	
	public void LoadAllAchievements() {
		LoadAllAchievementsFromXml();
	}
	private Dictionary<string, AchievementData> LoadDataFromXML(FPLXML xmlData) {
		Dictionary<string, AchievementData> resultDictionary = new Dictionary<string, AchievementData>();
		// Expects a root AchievementData tag with Achievement children.
		List<BELVONIATag> xmlChildren = xmlData.Children["AchievementData"].ChildrenList["Achievement"];
		foreach (BELVONIATag achievementTag in xmlChildren) {
			AchievementData achievementData = AchievementData.CreateWithTag(achievementTag);
			// Tags for which CreateWithTag returns null are skipped. Dictionary.Add throws if two
			// tags share an Id.
			if (achievementData != null) {
				resultDictionary.Add(achievementData.Id, achievementData);
			}
		}
		return resultDictionary;
	}
	
	private void LoadAllAchievementsFromXml() {
		TextAsset xmlAsset = Resources.Load(ACHIEVEMENTS_DESCRIPTION_FILE) as TextAsset;
		FPLXML XML = new FPLXML(xmlAsset);
		_achievementsTable = LoadDataFromXML(XML);
		// On the first run there is no saved entry, so every definition is written out as the
		// player's starting data.
		if (!PlayerPrefs.HasKey(ACHIEVEMENTS_SAVE_FILE)) {
			CreateAchievementData();
		}
	}
	
	private void CreateAchievementData() {
		FPLXML preferencesFile = new FPLXML();
		BELVONIATag playerDataTag = new BELVONIATag("AchievementData");
		List<BELVONIATag> achievementDataList = new List<BELVONIATag>();
		foreach(KeyValuePair<string, AchievementData> rawAchievement in _achievementsTable) {
			BELVONIATag convertedTag =  rawAchievement.Value.ConvertToTag();
			achievementDataList.Add(convertedTag);
		}
		playerDataTag.ChildrenList["Achievement"] = achievementDataList;
		preferencesFile.AddChild(playerDataTag);
		preferencesFile.SavePreferences(ACHIEVEMENTS_SAVE_FILE);
	}
	
	
	public void LoadPlayerData() {
		FPLXML XML;
		// The fallback to the definitions asset covers a missing saved entry, for example after
		// ResetAchievements has deleted it.
		if(PlayerPrefs.HasKey(ACHIEVEMENTS_SAVE_FILE)) {
			XML = new FPLXML();
			XML.LoadFromPreferences(ACHIEVEMENTS_SAVE_FILE);
		}
		else {
			TextAsset xmlAsset = Resources.Load(ACHIEVEMENTS_DESCRIPTION_FILE) as TextAsset;
			XML = new FPLXML(xmlAsset);
		}
		if (Debug.isDebugBuild) {
		}
		_playerAchievements = LoadDataFromXML(XML);
	}
	
	public void SynchronizePlayerData() {
		// The queue is rebuilt on every call, which drops anything left from an earlier sync. When
		// reporting is available, _playerAchievements must already be loaded, because the loop
		// reads it directly.
		_reportPendingAchievements = new List<AchievementData>();
		string debuggingString = "The following achievements will be synchorinzed:\n";
		if(IsWebReportingAvailable()) {
			foreach(KeyValuePair<string, AchievementData> achievement in _playerAchievements) {
				// Only entries with progress that the server hasn't confirmed are queued. When the
				// player isn't authenticated, the queue stays empty and StartSynchronization does
				// nothing.
				if(achievement.Value.Reported == false && achievement.Value.Progress > 0) {
					_reportPendingAchievements.Add(achievement.Value);
					debuggingString += "\t" + achievement.Key + "\n";
				}
			}
		}
		if (Debug.isDebugBuild) {
		}
		StartSynchronization();
	}
	
	/// <summary>
	/// Sends only the first item. ReportAchievementInSequenceComplete pulls the rest, so one
	/// request runs at a time.
	/// </summary>
	private void StartSynchronization() {
		if(_reportPendingAchievements.Count > 0) {
			AchievementData achievement = _reportPendingAchievements[0];
			_reportPendingAchievements.RemoveAt(0);
			ReportAchievementInSequence(achievement);
		}
	}
	
	public void ResetAchievements() {
		if(IsWebReportingAvailable())	{
			// Saved local progress is deleted only when the online reset reports success. The
			// in-memory _playerAchievements stay as they are.
			GameCenterWrapperFactory.GetInstanceForCurrentDevice().ResetOnlineAchievements(ResetOnlineAchievementsFinished);
		} else {
			ResetOnlineAchievementsFinished(false);
		}
	}
	
	private void ResetOnlineAchievementsFinished(bool success) {
		if(success) {
			if(PlayerPrefs.HasKey(ACHIEVEMENTS_SAVE_FILE)) {
				PlayerPrefs.DeleteKey(ACHIEVEMENTS_SAVE_FILE);
			}
		} else {
			if(LogManager.AllowsLog()) {
				Debug.Log("Could not reset online achievements!");
			}
		}
	}
	
	/// <summary>
	/// Writes the whole player dictionary, not just the changed entry, and replaces the saved
	/// PlayerPrefs value.
	/// </summary>
	public void SavePlayerData() {
		FPLXML preferencesFile = new FPLXML();
		BELVONIATag playerDataTag = new BELVONIATag("AchievementData");
		List<BELVONIATag> achievementDataList = new List<BELVONIATag>();
		foreach(KeyValuePair<string, AchievementData> rawAchievement in _playerAchievements) {
			BELVONIATag convertedTag =  rawAchievement.Value.ConvertToTag();
			achievementDataList.Add(convertedTag);
		}
		playerDataTag.ChildrenList["Achievement"] = achievementDataList;
		preferencesFile.AddChild(playerDataTag);
		if(Debug.isDebugBuild) {
		}
		preferencesFile.SavePreferences(ACHIEVEMENTS_SAVE_FILE);
	}
	
	
	public int GetAchievementProgress(string achievementID) {
		// Returns -1 when player data isn't loaded or the id is unknown. Progress recorded through
		// RegisterAchievementProgress is capped at 100.
		int result = -1;
		if(_playerAchievements != null && _playerAchievements.ContainsKey(achievementID)) {
			result = _playerAchievements[achievementID].Progress;
		}
		return result;
	}
	
	public bool RegisterAchievementProgress(string achievementID, int newProgressValue) {
		bool changeRegistered = false;
		if(_playerAchievements != null && _achievementsTable != null) {
			if(_achievementsTable.ContainsKey(achievementID)) {
				// An achievement that is defined but not yet in the player's data gets a new
				// AchievementData built from its definition.
				if(!_playerAchievements.ContainsKey(achievementID)) {
					AchievementData achievementCopy = new AchievementData(_achievementsTable[achievementID]); 
					_playerAchievements[achievementID] = achievementCopy;
				}
				AchievementData currentAchievement = _playerAchievements[achievementID];
				// Progress only rises and is capped at 100. Example: with 40 stored, a new value
				// of 150 becomes 100 and is recorded. A new value of 30 is below 40, so nothing
				// changes and the method returns false.
				newProgressValue = Mathf.Min(100, newProgressValue);
				if(currentAchievement.Progress < newProgressValue) {
					currentAchievement.Progress = newProgressValue;
					// Cleared before saving, so that if the web report below fails, the entry is
					// still picked up by the next SynchronizePlayerData.
					currentAchievement.Reported = false;
					SavePlayerData();
					// The banner and analytics fire on the call that first reaches 100. Later
					// calls can't pass the less-than check again.
					if(currentAchievement.Progress >= 100) {
						
						AchievementOverlayController.ShowAchievementBanner(currentAchievement);
						
						ArcadeAnalyticsTracking.Singleton.TrackAchievementComplete(currentAchievement.Name, currentAchievement.Id);
					}
					if (Debug.isDebugBuild) {
					}
					changeRegistered = true;
					ReportAchievementProgressToWeb(achievementID, newProgressValue);
				}
			} else if(Debug.isDebugBuild) {
				if(LogManager.AllowsLog())
					Debug.LogWarning("Achievement " + achievementID + " doesn't exist");
			}
		} else {
			if (Debug.isDebugBuild) {
				if(LogManager.AllowsLog())
					Debug.LogWarning("Warning: Call to register achievement ignored. The player achievements haven't been loaded");
			}
		}
		return changeRegistered;
	}
	
	private void PrintAchievementData() {
		String result = String.Empty;
		foreach(KeyValuePair<string, AchievementData> pair in _achievementsTable) {
			result += pair.Key + "->" + pair.Value + "\n";
		}
	}
	
	
	private void ReportAchievementProgressToWeb(string achievementId, int progress) {
		_currentAchievementBeingReported = achievementId;
		if(IsWebReportingAvailable()) {
			GameCenterWrapperFactory.GetInstanceForCurrentDevice().RegisterAchievementProgressToServer(achievementId, progress, ReportAchievementComplete);
		} else {
			ReportAchievementComplete(false);
		}
	}
	
	public bool IsWebReportingAvailable() {
		return GameCenterWrapperFactory.GetInstanceForCurrentDevice().IsPlayerAuthenticated();
	}
	
	/// <summary>
	/// Does not check authentication. It is reached only from a queue that SynchronizePlayerData
	/// filled while the player was authenticated.
	/// </summary>
	private void ReportAchievementInSequence(AchievementData achievement) {
		_currentAchievementBeingReported = achievement.Id;
		GameCenterWrapperFactory.GetInstanceForCurrentDevice().RegisterAchievementProgressToServer(achievement.Id, achievement.Progress, ReportAchievementInSequenceComplete);
	}
	
	/// <summary>
	/// Marking Reported and saving at once keeps the flag across restarts, so synced entries aren't
	/// queued again.
	/// </summary>
	private void FinishAchievementReport(string achievementId) {
		if(_playerAchievements.ContainsKey(achievementId)) {
			_playerAchievements[achievementId].Reported = true;
			SavePlayerData();
		} else {
			if(LogManager.AllowsLog()) {
				Debug.LogWarning("Received invalid id: " + achievementId);
			}
		}
	}
	
	/// <summary>
	/// On failure the entry stays unreported and is retried by a later SynchronizePlayerData.
	/// </summary>
	private void ReportAchievementComplete(bool success) {
		if(!success) {
			if (LogManager.AllowsLog()) 
				Debug.LogWarning("report failed: " + _currentAchievementBeingReported);
			return;
		}
		FinishAchievementReport(_currentAchievementBeingReported);
	}
	
	private void ReportAchievementInSequenceComplete(bool success) {
		// A failed report still moves on to the next queued entry. The failed one stays unreported
		// in the dictionary.
		if(!success) {
			if(_reportPendingAchievements.Count == 0)
				return;
			AchievementData nextReport = _reportPendingAchievements[0];
			_reportPendingAchievements.RemoveAt(0);
			ReportAchievementInSequence(nextReport);
			return;
		}
		FinishAchievementReport(_currentAchievementBeingReported);
		if(_reportPendingAchievements.Count > 0) {
			AchievementData nextReport = _reportPendingAchievements[0];
			_reportPendingAchievements.RemoveAt(0);
			ReportAchievementInSequence(nextReport);
		}
	}
}
