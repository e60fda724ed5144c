using UnityEngine;

public class LevelManager : MonoBehaviour {

	/// <summary>
	/// Static and shared by all scenes. It is not set here.
	/// </summary>
	public static LevelData currentLevel;
	public static  string currentLevelFilePath;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
