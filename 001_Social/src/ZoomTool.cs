/*
 * Zooms the orthographic 3D editor camera and skips input while a window is open. Mode 0 zooms by
 * scroll wheel and also toggles the Spotlight layer with the zoom level. Any other mode zooms in
 * on a click that hits a collider and out on an Alt-click, ignoring clicks over UI. All changes
 * stay within size 2 to 400.
 */
using UnityEngine;

public class ZoomTool : Tool   {

	private const int orthographicSizeMin = 2;
	private const int orthographicSizeMax = 400;
	private const int PIN_VISUAL_CUE_CAMERA_RANGE = 30;
	
	int _zoomControlMode;
	bool _windowOpen;
	/// <summary>
	/// Step in orthographic size units; a smaller size shows less of the scene, so subtracting
	/// zooms in.
	/// </summary>
	int _zoomForze = 4;
	
	
	public int ZoomControlMode 
	{
		
		get { return _zoomControlMode; }
		set { _zoomControlMode = value; }
	
	}
	
	public override void Update()
	{
		if(!_windowOpen)
		{
			if(_zoomControlMode == 0)
			{
				if(Input.GetAxis("Mouse ScrollWheel") > 0)
				{
		    		LevelEditor._camera3d.orthographicSize = LevelEditor._camera3d.orthographicSize - _zoomForze; 
				}	
				if(Input.GetAxis("Mouse ScrollWheel") < 0 )
				{
		    		LevelEditor._camera3d.orthographicSize = LevelEditor._camera3d.orthographicSize + _zoomForze;
				}
				
				// The cue check runs before clamping, so it sees the unclamped size.
				ManagePinVisualCue();
				
				LevelEditor._camera3d.orthographicSize = Mathf.Clamp(LevelEditor._camera3d.orthographicSize, orthographicSizeMin, orthographicSizeMax);
			}
			else
			{	
				if(Input.GetMouseButtonDown(0)  && !CollidingWithUIRay())
				{
		
					if(Input.GetKey (KeyCode.LeftAlt) || Input.GetKey (KeyCode.RightAlt))
					{
						// Click-zoom changes are clamped to the same range as scroll zoom.
						LevelEditor._camera3d.orthographicSize = Mathf.Clamp(LevelEditor._camera3d.orthographicSize + _zoomForze, orthographicSizeMin, orthographicSizeMax);
					}
					
					else
					{
						Ray ray = LevelEditor._camera3d.ScreenPointToRay(Input.mousePosition);
						Debug.DrawRay(ray.origin, ray.direction * 1000, Color.white);
						
						RaycastHit hit;
						if (Physics.Raycast(ray, out hit, 10000.0f))
						{
							LevelEditor._camera3d.orthographicSize = Mathf.Clamp(LevelEditor._camera3d.orthographicSize - _zoomForze, orthographicSizeMin, orthographicSizeMax);
						}	
					}
					
				}
			}
		}
	}
	
	private void ManagePinVisualCue()
	{
		// Above size 30 the Spotlight layer is added to the culling mask, and at 30 or below it is
		// removed. Masking the index with 31 keeps the shift inside an int's 32 bits.
		if(LevelEditor._camera3d.orthographicSize > PIN_VISUAL_CUE_CAMERA_RANGE)
		{
			LevelEditor._camera3d.cullingMask = LevelEditor._camera3d.cullingMask | (1 << (LayerMask.NameToLayer("Spotlight") & 31));
		}
		else
		{
			LevelEditor._camera3d.cullingMask = LevelEditor._camera3d.cullingMask & ~(1 << (LayerMask.NameToLayer("Spotlight") & 31));
		}
	}
	
	private bool CollidingWithUIRay()
	{
		bool result = false;
		

		Ray ray = LevelEditor._cameraUI.ScreenPointToRay(Input.mousePosition);
		Debug.DrawRay(ray.origin, ray.direction * 1000, Color.white);
		
		RaycastHit hit;

		if (Physics.Raycast(ray, out hit, 10000.0f,  1 << LayerMask.NameToLayer("UI")  ))
		{
	    	result = true;
		}
		else
		{
	    	result = false;
		}
		
		return result;
	}
	
	public void DisableTool( bool pOpen) 
	{
		_windowOpen = pOpen;
	}
	
}
