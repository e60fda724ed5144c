/*
 * Click-area action that reads "target_url" from its JSON data and opens it with
 * Application.OpenURL when performed.
 */
using UnityEngine;

public class OpenURLAction : ClickAreaAction
{
	private string _targetURL;
	public OpenURLAction (string pData) : base(pData,ClickAreaAction.ActionType.ActionTypeOpenUrl)
	{
        var action = FPLMiniJsonExtensions.hashtableFromJson(pData);
		string url = action["target_url"] as string;
		_targetURL = url;
		
	}
	
	/// <summary>
	/// Gets the target URL.
	/// </summary>
	/// <value>
	/// The target URL.
	/// </value>
	public string TargetURL
	{
		get
		{
			return _targetURL;
		}
	}
	
	public override void PerformAction ()
	{
		// The URL is opened before base.PerformAction runs.
		Application.OpenURL(_targetURL);
		base.PerformAction ();
	}
}
