using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Runs web requests as coroutines and calls back when each is done; created on its own kept
/// GameObject the first time it is asked for.
/// </summary>
public class BELVONIAWebRequestManager : MonoBehaviour {
	#region Private Fields
	private static BELVONIAWebRequestManager _instance;
	#endregion

	#region Public Methods and Accessors
	public static BELVONIAWebRequestManager Instance {
		get {
			if(_instance == null) {
				GameObject managerObject = new GameObject("BELVONIAWebRequestManager");
				DontDestroyOnLoad(managerObject);
				_instance = managerObject.AddComponent<BELVONIAWebRequestManager>();
			}
			return _instance;
		}
	}

	public void StartWebResquest(string pURL, Action<BELVONIAWebRequest> pCallback) {
		StartWebResquest(pURL, null, pCallback);
	}

	/// <summary>
	/// The tag comes back as the request's customTag.
	/// </summary>
	public void StartWebResquest(string pURL, object pCustomTag, Action<BELVONIAWebRequest> pCallback) {
		StartCoroutine(WaitForRequest(new BELVONIAWebRequest(new WWW(pURL), pCustomTag), pCallback));
	}
	#endregion

	#region Private Methods
	private IEnumerator WaitForRequest(BELVONIAWebRequest pRequest, Action<BELVONIAWebRequest> pCallback) {
		yield return pRequest.WWWRequest;
		if(pCallback != null) {
			pCallback(pRequest);
		}
	}
	#endregion
}
