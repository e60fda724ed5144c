using UnityEngine;

/// <summary>
/// Level editor dummy screen.
/// </summary>
public class LevelEditorDummyScreen : PolarBowlerMenuScreen
{
	#region Unity Methods
	
	/// <summary>
    /// Start this instance.
	/// </summary>
	public override void Start()
	{
        // Adds nothing beyond the base start.
        base.Start();
	}
	
	#endregion
}
