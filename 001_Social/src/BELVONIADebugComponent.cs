using UnityEngine;

/// <summary>
/// This is a specialized monobehaviour that provides several extra features for debug.
/// </summary>
/// 
[ExecuteInEditMode]
public class BELVONIADebugComponent : MonoBehaviour
{
	public bool dontDestroyOnLoad = false;

	/// <summary>
	/// For subclasses override you always must call base.Awake()
	/// </summary>
	protected virtual void Awake()
	{	       	
		// Must happen in Awake, before any scene change, to keep the object alive across loads.
		if(dontDestroyOnLoad)
		{
			DontDestroyOnLoad(gameObject);
		}
		
		CheckForDebugMode();
	}
	
		/// <summary>
	/// For subclasses override you always must call base.OnEnable()
	/// </summary>
	protected virtual void OnEnable ()
	{       
		CheckForDebugMode();
	}
	
	private void CheckForDebugMode()
	{
	}	
}
