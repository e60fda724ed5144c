/*
 * Groups the ArcadePin children of one object into a set and tracks the set as its pins fall.
 * Start collects the child pins and subscribes PinIsDown to PinObservable, which delivers every
 * falling pin. The set reacts only to its own pins, notifying PinSetObservable on each hit and
 * once when none remain. The central-pin, targeted and melted queries look only at pins still in
 * the list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ArcadePinSet : MonoBehaviour
{	
	/// <summary>
	/// Filled in Start; fallen pins are removed, so after Start it holds the pins not yet reported
	/// down.
	/// </summary>
	public List<ArcadePin> _pins= new List<ArcadePin>();
	private int _pinsDown = 0;
	private bool _setDownReported = false;
	private bool _affectedByPower;

    public List<ArcadePin> Pins
    {
        get { return _pins; }
        set { _pins = value; }
    }

    public bool AffectedByPower
    {
    	get { return _affectedByPower; }	
    }

    /// <summary>
    /// Collects direct children only; deeper descendants are not searched.
    /// </summary>
    void Start()
    {
        PinObservable.Instance.AddObserver(PinIsDown);

        foreach(Transform child in gameObject.transform)
        {
            GameObject childGO = child.gameObject;
            ArcadePin pinComponent = childGO.GetComponent<ArcadePin>();
            if(pinComponent)
            {
                _pins.Add(pinComponent);
            }
        }		
    }

    void OnDrawGizmos()
    {
        if (HasTargetedPins())
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(GetCentroid(), 5f);
        }
    }

    /// <summary>
    /// Fallen pins are removed from the list while _pinsDown grows. IsComplete reports the set
    /// complete once every pin has left the list. The flag keeps the report to one.
    /// </summary>
    public void PinIsDown(ArcadePin pPin)
    {
    	// PinObservable delivers every pin, so pins from other sets fail this test and change
    	// nothing here.
    	if (_pins.Contains(pPin))
    	{
    		_pinsDown++;
    		if (pPin.AffectedByPower)
    		{
    			_affectedByPower = true;
    		}
    		_pins.Remove(pPin);	
            PinSetObservable.Instance.NotifyObserversThatPinSetWasHit(this);
    	};
    	
    	// This check runs for foreign pins too, so a set that started with no pins reports itself
    	// down on the first notification it receives.
    	if (IsComplete() && !_setDownReported)
    	{
            PinSetObservable.Instance.NotifyObserversThatPinSetIsDown(this);    		
    		_setDownReported = true;
    	}
    }
    
    /// <summary>
    /// Averages the positions of all child transforms, fallen and non-pin children included;
    /// children at x 0, 2 and 4 give x 2. With no children it returns the origin.
    /// </summary>
    public Vector3 GetCentroid()
    {
        Vector3 result = Vector3.zero;
        
        if (transform.childCount == 0)
        {
        	return result;	
        }
        
        foreach(Transform child in transform)
        {
            result += child.position;
        }

        return result / transform.childCount;
    }
    
	/// <summary>
	/// Returns the remaining pin nearest the centroid, skipping destroyed entries, or null when
	/// none remain.
	/// </summary>
	public ArcadePin GetCentralPin()
    {
        Vector3 centroid = GetCentroid();
        float min = float.MaxValue;
        ArcadePin result = null;
        foreach (ArcadePin pin in _pins)
        {
        	if (pin)
        	{
	            float currentDistance = Vector3.Distance(pin.transform.position, centroid);
	            if (currentDistance < min)
	            {
	                min = currentDistance;
	                result = pin; 
	            }
	        }
        }
        
        return result;
    }
    
	public bool IsComplete()
	{
		return _pins.Count == 0;
	}

    public bool HasTargetedPins()
    {
        bool result = false;
        foreach (ArcadePin pin in _pins)
        {
            if (pin.TargetedByProjectile)
            {
                result = true;
                break;
            }
        }
        
        return result;
    }
    
    public bool HasMeltedPins()
    {
        bool result = false;
        foreach (ArcadePin pin in _pins)
        {
            if (pin.Melted)
            {
                result = true;
                break;
            }
        }
        
        return result;
    }
    
    /// <summary>
    /// Returns -1 when the object has no GroupProperties.
    /// </summary>
    public int GetGroupId()
    {
    	int result = -1;
        GroupProperties properties = gameObject.GetComponent<GroupProperties>();
        if(properties)
        {
            result = properties.GroupId;
        }
        
        return result;
    }

    /// <summary>
    /// Hashes by object name, logging and returning 0 when the object is gone.
    /// </summary>
    public override int GetHashCode()
    {
    	if (gameObject)
    	{
    		return gameObject.name.GetHashCode();
    	}
    	
    	if (LogManager.AllowsLog())
    	{
            Debug.LogError("Error accesing has");
        }
       	
        return 0;
    }

    /// <summary>
    /// Sets are equal when their group ids match, so two sets without GroupProperties both give -1
    /// and compare equal.
    /// </summary>
    public override bool Equals(object o)
    {
        bool result = false;
        ArcadePinSet pinSet = o as ArcadePinSet;
        
        if (pinSet && GetGroupId() == pinSet.GetGroupId())
        {
        	result = true;
        }
        
        return result;
    }
}
