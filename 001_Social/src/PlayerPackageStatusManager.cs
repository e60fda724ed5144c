/*
 * Hands out one PlayerPackageStatus per package id through a lazily created shared Instance,
 * creating and caching each status on first request so later lookups for that id return the same
 * object.
 */
using System.Collections.Generic;
using UnityEngine;


public class PlayerPackageStatusManager {
	private PlayerPackageStatusManager() {}
	static PlayerPackageStatusManager	_instance = null;
	public static PlayerPackageStatusManager	Instance {
		get {
			if (_instance == null) {
				_instance = new PlayerPackageStatusManager();
			}

			return _instance;
		}
	}


	/// <summary>
	/// Keyed by package id; nothing shown here removes entries.
	/// </summary>
	Dictionary<string,PlayerPackageStatus>	_packagesStatus = new Dictionary<string, PlayerPackageStatus>();


	public PlayerPackageStatus	PlayerPackageStatusForPackageWithId(string pId) {
		PlayerPackageStatus result = null;

		// A null id gets no entry and returns null.
		if (pId != null) {
			if (_packagesStatus.ContainsKey(pId) == true) {
				result = _packagesStatus[pId];
			}
			else {
				result = new PlayerPackageStatus(pId);
				_packagesStatus.Add(pId, result);
			}
		}
		else if (LogManager.AllowsLog() == true) {
			Debug.LogError("Received null id in PlayerPackageStatusForPackageWithId. Returning null...");
		}

		return result;
	}

}
