/*
 * Component that stores a serialized group id, editable in the Inspector.
 */
using UnityEngine;

public class GroupProperties : MonoBehaviour {
	[SerializeField]private int _groupId;
	public int GroupId {
		get {
			return _groupId;
		}
		set {
			_groupId = value;
		}
	}
	
}
