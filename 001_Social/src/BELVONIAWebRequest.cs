using UnityEngine;

/// <summary>
/// One request run by BELVONIAWebRequestManager: the WWW and the caller's tag, handed to the
/// callback when the download is done.
/// </summary>
public class BELVONIAWebRequest {
	#region Private Fields
	private WWW _wwwRequest;
	#endregion

	public object customTag;

	#region Constructor
	public BELVONIAWebRequest(WWW pWWWRequest, object pCustomTag) {
		_wwwRequest = pWWWRequest;
		customTag = pCustomTag;
	}
	#endregion

	#region Public Methods and Accessors
	public WWW WWWRequest {
		get { return _wwwRequest; }
	}

	public bool IsSuccessful {
		get { return _wwwRequest.isDone && string.IsNullOrEmpty(_wwwRequest.error); }
	}
	#endregion
}
