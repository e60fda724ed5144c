using UnityEngine;

public class AchievementTest : MonoBehaviour 
{
	private int counter;

	// Use this for initialization
	void Start () 
	{
	 
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnGUI()
	{
		if (GUI.Button(new Rect(50, 10, 150, 100), "I am a button")) 
		{
			print("You clicked the button!");
			// Each click queues a banner with a new name, "ach 0", "ach 1", and so on, to check
			// the queued display order.
			AchievementOverlayController.ShowAchievementBanner(new AchievementData("ach " + counter));
			counter++;
		}
	}
}
