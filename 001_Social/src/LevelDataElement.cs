/*
 * Plain holder for one level's listing entry: its name, creator, id and an IsMyLevel flag. Setters
 * store values unchecked, so null strings pass through.
 */
using UnityEngine;

public class LevelDataElement
{
	string level_name;
	string creator;
	string level_id;
	bool isMyLevel;

	public string Creator {
		get {
			return creator;
		}
		set {
			creator = value;
		}
	}

	public bool IsMyLevel {
		get {
			return isMyLevel;
		}
		set {
			isMyLevel = value;
		}
	}

	public string LevelId {
			get {
					return level_id;
			}
			set {
					level_id = value;
			}
	}

	public string LevelName {
			get {
					return level_name;
			}
			set {
					level_name = value;
			}
	}
}
