using UnityEngine;
using System.Collections;

/// <summary>
///	The main points for showoff/picture during preroll are:
/// In controller:
/// StartFollow
/// PivotAnimationEnded
/// DidReachCameraDestination
/// 
/// In the ArcadeController:
/// Start
/// DoCameraZoomOut (setting is completly controlled by calls outside! (character eventhandler -> character action object -> arcade controller) 
/// </summary>

public class CameraController : MonoBehaviour 
{
		//Do not delete this pivot
		public Transform target;
		public Transform parentTransform;
		public Transform targetCameraTransform;		
		
		public Transform newParent;

		protected Character _mainCharacter;
	
		protected Camera _camera;
		
		protected float _afterShootCameraDistance = 20.0f; // Horizontal Follow Distance
		protected float _afterShootCameraHeight = 2.0f; // Vertical Follow Distance
		protected float _afterShootFieldOfView = 60.0f;
		protected float _afterShootCameraLookDistance = 30.0f; // Turn cam to look slightly towards Character in middle of this distance.
		
		protected float _beforeShootCameraDistance = 8.0f; // Horizontal Follow Distance
		protected float _beforeShootCameraHeight = 2.5f; // Vertical Follow Distance
		protected float _beforeShootFieldOfView = 60.0f;
		protected float _beforeShootCameraLookDistance = 30.0f; // Turn cam to look slightly towards Character in middle of this distance.
		
		protected float _maxCameraRotation = 20.0f;
	
		//The speed with which the camera will rotate and move to follow the target
		protected float _followSpeed = 3.0f;
	
		protected float _zoomSpeed = 0.5f;
	
		protected float _currentOffset;
		protected float _offset;
	
		protected bool _donePreparing;
	
		//Boolean to see if we should start following or not
		protected bool _start;
	
		protected bool _zoomOut;
	
		protected Vector3 _oldTargetPosition;
	
		public virtual void Start()
		{
				Initialize();
		}
	
		public Camera IngameCamera
		{
				get
				{
						return _camera;
				}
				set
				{
						_camera = value;
				}
		}
		
		public virtual void UpdateSettings()
		{
				
		}

	public virtual void Initialize()
	{
		// Needs an object tagged "Player" that has a Character component, or this throws.
		_mainCharacter = GameObject.FindGameObjectWithTag("Player").GetComponent<Character>();
		_camera = gameObject.GetComponent<Camera>();
		
		UpdateSettings();
	}
		
		public void Reset()
		{	
			 gameObject.GetComponent<ResetScript>().ResetObject();
			_start = false;
				_zoomOut = false;
		}
		
		/// <summary>
		/// The offset is max rotation times intensity, for example 20 * 0.5 = 10.
		/// </summary>
		public void SteerRight(float pIntensity)
		{
				_offset = _maxCameraRotation * pIntensity;
		}
		
		public void SteerLeft(float pIntensity)
		{
				_offset = -_maxCameraRotation * pIntensity;
		}
		
		public virtual void StartFollow(float pSpeed)
		{
				// Without a target, following never starts and _start stays false.
				if (target == null)
				{
						return;
				}
			
				_oldTargetPosition = target.position;
				_start = true;
		}
		
		public virtual void StopFollow()
		{
				_start = false;
				_zoomOut = false;
		}
		
		/// <summary>
		/// Changes the Y field of view of the camera.
		/// </summary>
		/// <param name="pFieldOfView">
		/// The new Y field of view.
		/// </param>
		public void ChangeCameraFielOfView(float pFieldOfView)
		{
			   GetComponent<Camera>().fieldOfView = pFieldOfView; 
		}
		
		public virtual void UpdateStartCameraPosition()
		{
				// This cast throws unless the main character is an ArcadeCharacter.
				ArcadeCharacter lArcadeCharacter = (ArcadeCharacter)_mainCharacter;
				_camera.fieldOfView = _beforeShootFieldOfView;
				_camera.transform.position = lArcadeCharacter.mainCameraStartLocalReference.position;
				_camera.transform.rotation = lArcadeCharacter.mainCameraStartLocalReference.rotation;
		}
		
		public Vector3 CameraSlingShotLookPoint()
		{
				return _mainCharacter.transform.position + _mainCharacter.transform.forward * _beforeShootCameraLookDistance;
		}
		
	
		public virtual Vector3 CameraSlingShotPosition()
		{
				return ((ArcadeCharacter)_mainCharacter).mainCameraStartLocalReference.position;
		}
		
	
		/// <summary>
		/// The tolerance is relative to pVec1's length, for example 0.1 precision with |pVec1| = 10
		/// allows a distance of 1. When pVec1 is zero, only an exact match counts as equal.
		/// </summary>
		public bool EqualVector(Vector3 pVec1, Vector3 pVec2, float pPrecision)
		{
			if ((pVec1 - pVec2).sqrMagnitude <= (pVec1 * pPrecision).sqrMagnitude)
			{
				return true;
			}
			return false;
		}
		
		public void NoSteer()
		{
			_offset = 0;
		}
		
		
		public void SetNormalFieldOfView(float fieldOfView)
		{
				_afterShootFieldOfView = fieldOfView;
		}
		
		/**
		* Prepares camera for following
		*/
		public virtual void PrepareFollow()
		{	
				//We calculate the vector:
				Vector3 lPosition = _mainCharacter.transform.position + (-_mainCharacter.transform.forward * _afterShootCameraDistance);

				//And to have it always at the same height we have to set _cameraHeight to our y
				lPosition.y = _afterShootCameraHeight;
			
				// The 0.01 s tween is close to a jump; PivotAnimationEnded runs when it completes.
				Hashtable lTable = iTween.Hash("x", lPosition.x, "y", lPosition.y, "z", lPosition.z, "time", 0.01f, "easetype", "linear", "oncomplete", "PivotAnimationEnded", "oncompletetarget", this.gameObject, "oncompleteparams", this);
			
				iTween.MoveTo(gameObject, lTable);
			
				Hashtable lFOPTable = iTween.Hash("from", gameObject.camera.fieldOfView, "to", _afterShootFieldOfView, "time", 0.01f, "easetype", "linear", "onupdate", "ChangeCameraFielOfView", "oncompletetarget", this.gameObject);
				iTween.ValueTo(gameObject, lFOPTable);
		}
		
		/**
		* Returns true if camera is done with preparing for following, thus we can start zoomout
		*/
		public virtual bool IsDonePreparing()
		{
				return _donePreparing;
		}
		
		public virtual void RestoreParent()
		{
				if (parentTransform)
				{
						transform.parent = parentTransform;
				}
		}
	
}
