/*
 * Moves its object along a spline of move points while facing a matching spline of look points,
 * driving a 0 to 1 percentage with an iTween value tween and applying it each frame. moveToEnd and
 * moveToBeginning slide the percentage to 1 or 0 after an optional delay, and subclasses decide
 * what follows in OnCompleteSlide. A static updatePath flag lets any path freeze placement for all
 * instances.
 */
using UnityEngine;
using System;

public class SinglePath : MonoBehaviour
{
	public Transform[] lookPath;
	public Transform[] movePath;
	
	public Transform lookTarget;
	[HideInInspector]
	public bool paused = true;
	[HideInInspector]
	public bool finished;
	
	/// <summary>
	/// Position along the path, from 0 at the first point to 1 at the last.
	/// </summary>
	public float percentage;
	public float time;
	public float waitingTimeBeginning;
	public float waitingTimeEnd;
	
	public iTween.EaseType easeType;
	/// <summary>
	/// Defaults to loop, so the slide tween restarts unless changed.
	/// </summary>
	protected iTween.LoopType _loopType = iTween.LoopType.loop;
	
	// Callback Delegate
	public event Action OnPathComplete;
	
	public iTween.LoopType LoopType
	{
		get {return _loopType;}
		set {_loopType = value;}
	}
	
	// Target message data
	public GameObject target;
	public string targetFunction;
	
	//Used when adding a new point
	public GameObject lastLookPoint;
	public GameObject lastMovePoint;
	
	// External Reference Point (usually the camera follow target)
	public Transform referenceLookPoint;
	
	// Starting points
	public Transform firstLookPoint;
	public Transform firstMovePoint;
	
	
	protected bool _stopPath;	
	protected bool _returnToMainPath;
	protected bool _showHud;
	
	public bool ShowHud
	{
		get{return _showHud;}
		set{_showHud = value;}
	}
	
	//We us path here to stop updating the path in the Observer of Arcade Camera
	public static bool updatePath = true;
	
	// MAIN PATH POINTS: Usually left out of inspector
	protected Transform[] mainLookPath;
	protected Transform[] mainMovePath;
	
	/// <summary>
	/// Sums segment lengths from the last move point back to the first; points at (0,0,0), (3,4,0),
	/// (3,4,12) give 5 + 12 = 17.
	/// </summary>
	public float CalculateDistance()
	{
		float distance = 0;
		
		for(int i = movePath.Length-1; i != 0; i--)
		{
			distance += Vector3.Distance(movePath[i].position, movePath[i-1].position);
		}
		
		return distance;
	}
	
	// Use this for initialization
	void Start ()
	{
		// Inspector paths are kept as the main paths so a subclass can swap in a temporary path.
		mainLookPath = lookPath;
		mainMovePath = movePath;
		
		moveToEnd();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(paused)
			return;
		
		// While updatePath is false no instance is repositioned, even if unpaused.
		if(updatePath)
		{
			if(movePath != null && movePath.Length > 0)
			{
				iTween.PutOnPath(gameObject, movePath, percentage);
				
				if(lookPath.Length > 0)
				{
					if(lookTarget)
					{
						iTween.PutOnPath(lookTarget, lookPath, percentage);					
					}
					// Facing samples the look path at the same percentage, keeping both paths in
					// step.
					transform.LookAt(iTween.PointOnPath(lookPath, percentage));
				}
			}
		}
	}	
	
	public void reset(){
		percentage = 0;
		finished = false;
		iTween.PutOnPath(gameObject, movePath, 0);
	}
	
	void OnDrawGizmos()
	{
		iTween.DrawPath(movePath, Color.magenta);
		if(lookPath.Length > 0)
		{
			iTween.DrawPath(lookPath, Color.cyan);
			Gizmos.color = Color.black;
			if(lookTarget)
			{
				Gizmos.DrawLine(transform.position, lookTarget.position);
			}
		}
		Gizmos.color = Color.red;
		Vector3 direction = transform.TransformDirection(Vector3.forward) * 1000;
		Gizmos.DrawRay(transform.position, direction);
	}
	
	private void SlideTo(float position){
		iTween.Stop(gameObject);
		// The tween reports each value through SlidePercentage and calls OnCompleteSlide on this
		// object when done; time is the duration in seconds.
		iTween.ValueTo(gameObject, iTween.Hash("from", percentage, "to", position, "time", time, "easetype", easeType, "looptype", _loopType, "onupdate", "SlidePercentage", "oncomplete","OnCompleteSlide", "oncompletetarget", gameObject));
	}

	void SlidePercentage(float p){
		percentage = p;
	}
	
	protected virtual void OnCompleteSlide()
	{
	}
	
	protected void CallDelegate()
	{
		if (OnPathComplete != null)
		{
			OnPathComplete();
		}
	}
	
	public void moveToBeginning()
	{
		percentage = 1;
		finished = false;
		if(waitingTimeBeginning == 0)
			goBeginning();
		else
			Invoke("goBeginning", waitingTimeBeginning);
	}
	
	public void moveToEnd(){
		percentage = 0;
		finished = false;
		if(waitingTimeBeginning == 0)
			goEnd();
		else
			Invoke("goEnd", waitingTimeBeginning);
	}
	
	public void goEnd(){
		SlideTo(1);
		paused = false;
	}
	
	void goBeginning(){
		SlideTo(0);
		paused = false;
	}
	
	protected void sendMessage(){
		// Sent only to an existing, active target with a non-empty function name.
		if(target && target.active && targetFunction != string.Empty)
		{	
			target.SendMessage(targetFunction);
		}
	}	
	
	public void CopyComponent(SinglePath pCopy)
	{
		// Arrays are shared by reference; events, waits, loop type and the protected flags are not
		// copied.
		movePath = pCopy.movePath;
		lookPath = pCopy.lookPath;
		lookTarget = pCopy.lookTarget;
		paused = pCopy.paused;
		finished = pCopy.finished;
		percentage = pCopy.percentage;
		time = pCopy.time;
		easeType = pCopy.easeType;				
		target = pCopy.target;
		targetFunction = pCopy.targetFunction;				
	}
	
	public void SetInitialLocation(Vector3 pPosition){
		movePath[0].position = pPosition;		
	}	
	
	public void Stop()
	{
		_stopPath = true;
		_returnToMainPath = false;
		finished = true;
		iTween.Stop();
		updatePath = false;
	}	
	
	public virtual void AddNewPoint()
	{		
	}
}
