using UnityEngine;

public class LoadingManager : MonoBehaviour 
{
	#region Variables
	
	/// <summary>
	/// Must be set before this scene starts, because Start reads it once.
	/// </summary>
	public static string nextScreen;	
	
	#endregion
	
	#region Unity Methods
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
		// The AsyncOperation is not kept, so the switch happens whenever Unity finishes loading.
		Application.LoadLevelAsync(nextScreen);
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
		
	}
	#endregion

}
