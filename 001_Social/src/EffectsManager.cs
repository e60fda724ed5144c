using System.Collections.Generic;
using UnityEngine;

public class EffectsManager : MonoBehaviour 
{
	/// <summary>
	/// Each value is used as an index into _effectsNames, so the inspector array must follow this
	/// order and have at least as many entries.
	/// </summary>
	public enum EffectType
	{
		TESLA_DESTROY_EFFECT = 0,
		SUPERSUIT_METAL_CUT,
		IGLOO_DESTROY_EFFECT,
		SNOWBALLGUN_SHOOT_EFFECT,
		HORSE_SHOE_HIT_EFFECT,
		LAB_VIALS_SMOKE_EFFECT
	}
	
	private static EffectsManager _singleton;
	
	public string[] _effectsNames;

	private Dictionary<string, GameObject> _effects = new Dictionary<string, GameObject>();
	private List<EffectType> _waitingList = new List<EffectType>();
	private List<Vector3> _createPositions = new List<Vector3>();
	private List<Quaternion> _createRotations = new List<Quaternion>();
	private int _createdCounter;
	/// <summary>
	/// At most 5 queued effects are created per window; the counter resets once 0.1 s passes with
	/// nothing created.
	/// </summary>
	private int _limitPerTime = 5;
	private float _startTime;
	private float _resetTime = 0.1f;
	
	/// <summary>
	/// Singleton of effects manager class.
	/// It's null if there is no effect manager machine in the scene.
	/// </summary>
	public static EffectsManager Singleton
	{
		get
		{
			// Searches by tag on every access; if no tagged object is found, the last cached
			// manager is returned, and that may be a destroyed one.
			GameObject root = GameObject.FindGameObjectWithTag("EffectsManager");
						
			if( root && root.GetComponent<EffectsManager>() != null )
				_singleton = root.GetComponent<EffectsManager>();
			
			return _singleton;
		}
	}
	
	/// <summary>
	/// Adds the special effect.
	/// </summary>
	/// <returns>If the effect was inmediate it will return the added effect.</returns>
	/// <param name="pEffect">This is the effect.</param>
	/// <param name="pPosition">This is the actual position.</param>
	/// <param name="pInmediate">if set to <c>true</c> will be created at once.</param>
	public static GameObject AddSpecialEffect(EffectType pEffect, Vector3 pPosition, bool pInmediate)
	{
		return AddSpecialEffect(pEffect, pPosition, Quaternion.identity, pInmediate);
	}
	
	/// <summary>
	/// Adds the special effect.
	/// </summary>
	/// <returns>If the effect was inmediate it will return the added effect.</returns>
	/// <param name="pEffect">Effect.</param>
	/// <param name="pPosition">Position.</param>
	/// <param name="pRotation">Rotation.</param>
	/// <param name="pInmediate">If set to <c>true</c> p inmediate.</param>
	public static GameObject AddSpecialEffect(EffectType pEffect, Vector3 pPosition, Quaternion pRotation, bool pInmediate)
	{
		if(Singleton)
		{
			if(pInmediate)
			{
				// Immediate effects skip the queue but still add to _createdCounter, which reduces
				// how many queued effects the next FixedUpdate can create.
				return _singleton.AddEffectInmediate(pEffect, pPosition, pRotation);
			}
			else
			{
				_singleton.AddEffect(pEffect, pPosition, pRotation);
				return null;
			}
		}
		else
		{
			if( LogManager.AllowsLog() )
				Debug.LogWarning("No effect manager on the scene");
			return null;
		}
	}

	public static GameObject AddSpecialEffect(EffectType pEffect, Vector3 pPosition)
	{
		return AddSpecialEffect(pEffect, pPosition, false);
	}
	
	public static GameObject AddSpecialEffect(EffectType pEffect, Vector3 pPosition, Quaternion pRotation)
	{
		return AddSpecialEffect(pEffect, pPosition, pRotation, false);
	}
	
	void Start()
	{
		_startTime = Time.time;
	}
	
	/// <summary>
	/// The three lists are parallel and are always added to and removed from together, so index 0
	/// in each belongs to the same request.
	/// </summary>
	void FixedUpdate()
	{
		while(_waitingList.Count > 0 && _createdCounter < _limitPerTime)
		{
			AddEffectInmediate(_waitingList[0], _createPositions[0], _createRotations[0]);
			_waitingList.RemoveAt(0);
			_createPositions.RemoveAt(0);
			_createRotations.RemoveAt(0);
			// Each creation restarts the window, so under steady load the counter resets only
			// after a 0.1 s gap.
			_startTime = Time.time;
		}
		
		if(Time.time - _startTime > _resetTime)
		{
			_createdCounter = 0;
			_startTime = Time.time;
		}
	}
	
	public GameObject AddEffectInmediate(EffectType pEffect, Vector3 pPosition)
	{
		return AddEffectInmediate(pEffect, pPosition, Quaternion.identity);
	}
	
	public GameObject AddEffectInmediate(EffectType pEffect, Vector3 pPosition, Quaternion pRotation)
	{
		// Prefabs are loaded once and cached by name; a missing prefab is retried on every call
		// and returns null.
		if(!_effects.ContainsKey(_effectsNames[(int)pEffect]))
		{
			GameObject temp = (GameObject)Resources.Load("prefabs/graphic_effects/" + _effectsNames[(int)pEffect]);
			if(temp != null)
			{
				_effects.Add(_effectsNames[(int)pEffect], temp);
			}
		}
		if(_effects.ContainsKey(_effectsNames[(int)pEffect]))
		{
			_createdCounter++;
			return (GameObject)GameObject.Instantiate(_effects[_effectsNames[(int)pEffect]], pPosition, pRotation);
		}
		return null;
	}
	
	public void AddEffect(EffectType pEffect, Vector3 pPosition, Quaternion pRotation)
	{
		_waitingList.Add(pEffect);
		_createPositions.Add(pPosition);
		_createRotations.Add(pRotation);
	}

	public void AddEffect(EffectType pEffect, Vector3 pPosition)
	{
		AddEffect(pEffect, pPosition, Quaternion.identity);
	}
}
