/*
 * Standalone chooser whose back button loads "pb_main_menu_scene" and whose ten-pin button loads
 * the "InGame" scene, both by name.
 */
using UnityEngine;

public class TenPinPlayerChooseScreen : MonoBehaviour {
	
	public FPLUIAnimatedButton backButton;
	public FPLUIAnimatedButton tenPinGameButton;
	
	public GameObject boostScreenPrefab;
	
	private void Start()
	{
		CreateButtons();	
	}
	
	private void Update()
	{
		
	}
	
	private void CreateButtons()
	{
		// Handlers are added with +=, so any handlers already on the buttons also run.
		backButton.OnClick += LoadEpisodesScence;
		tenPinGameButton.OnClick += LoadTenPinGame;
	}
	
	
	private void LoadEpisodesScence(FPLUIAnimatedButton sender)
	{
		Application.LoadLevel("pb_main_menu_scene");
	}
	
	private void LoadTenPinGame(FPLUIAnimatedButton sender)
	{
		Application.LoadLevel("InGame");
	}
}
