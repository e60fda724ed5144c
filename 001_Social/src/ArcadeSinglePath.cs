/*
 * Extends the path follower with a near-instant slide from the slingshot camera view to the
 * object's current pose, plus start-of-game handling when a slide finishes.
 */
using UnityEngine;

public class ArcadeSinglePath : SinglePath {

	public ArcadeSinglePath()
	{
	}
	
	/// <summary>
	/// Static and shared by all instances: a finished slide runs the start-game steps only while
	/// this is true, and the first such slide clears it.
	/// </summary>
	public static bool startGame = false;
	
	protected override void OnCompleteSlide()
	{		
		finished = true;
		if(startGame)
		{			
			if(_stopPath)
			{
				// stop updating position coming from the path
				iTween.Stop();
				SinglePath.updatePath = false;
			}
			// Execute the apropriate delegate
			CallDelegate();
			// With no end wait, observers and the target message fire at once; otherwise
			// NotifyCharacterOfStartGame runs after waitingTimeEnd seconds via Invoke.
			if(waitingTimeEnd == 0)
			{	
				GameEventObservable.Instance.NotifyObserversThatCameraPathToSlingshotDidEnd();
				sendMessage();				
			}else
			{			
				Invoke("NotifyCharacterOfStartGame", waitingTimeEnd);	
			}
			
			startGame = false;
		}
				
	}
	
	public override void AddNewPoint()
	{
		GameEventObservable.Instance.NotifyObserversThatCameraPathToSlingshotWillStart();
		
		// The current paths are kept as the main paths before being replaced by a two-point path.
		mainLookPath = lookPath;
		mainMovePath = movePath;
		
		Transform[] moveT = new Transform[2];
		Transform[] lookT = new Transform[2];	
		iTween.Stop();
			
		//aqui obtengo la camara del slingshot
		ArcadeCameraController cameraController = gameObject.GetComponent<ArcadeCameraController>();
		
		GameObject firstLook = GameObject.Instantiate(lastLookPoint) as GameObject;
		firstLook.name = "BearLookPoint";
		GameObject firstMove = GameObject.Instantiate(lastMovePoint)as GameObject;
		firstMove.name = "BearMovePoint";
		
		
		firstLook.transform.parent = transform.parent;
		firstMove.transform.parent = transform.parent;
		
		
		if(cameraController)
		{	
			firstMove.transform.position = cameraController.CameraSlingShotPosition();
			firstLook.transform.position = cameraController.CameraSlingShotLookPoint();			
		}		
		
		moveT[0] = firstMove.transform;
		lookT[0] = firstLook.transform;
		
		GameObject currentMove = GameObject.Instantiate(lastMovePoint) as GameObject;
		GameObject currentLook = GameObject.Instantiate(lastLookPoint) as GameObject;
		
		currentMove.name = "CurrentMovePoint";
		currentLook.name = "CurrentLookPoint";
		
		currentMove.transform.parent = transform.parent;
		currentLook.transform.parent = transform.parent;
		
		currentMove.transform.position = gameObject.transform.position;
		// Forward scaled by 100 is used directly as a world position.
		currentLook.transform.position = gameObject.transform.forward*100;
		
		moveT[1] = currentMove.transform;
		lookT[1] = currentLook.transform;
		
		movePath = moveT;
		lookPath = lookT;
		// moveToBeginning sets percentage to 1 and slides to 0 over 0.01 seconds, so the object
		// jumps almost at once to the slingshot point at index 0.
		time = 0.01f;
		moveToBeginning();
		_stopPath = true;
		_returnToMainPath = false;
		_showHud = true;
				
	}	
}
