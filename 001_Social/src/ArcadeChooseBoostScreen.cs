/*
 * Boost choice screen with one wired button, no-boost. It sets ArcadeSinglePath's start flag and
 * starts the arcade level controller it found by tag.
 */
using UnityEngine;

public class ArcadeChooseBoostScreen : PolarBowlerMenuScreen {
	private const string LEVEL_CONTROLLER = "ArcadeLevelController";
	
	public FPLUIButton noBoostButton;
	
	private ArcadeBowlingLevelController _levelController;
	
	/// <summary>
	/// The scene needs an object tagged ArcadeLevelController that carries that component.
	/// </summary>
	public override void Start() {
		_levelController = GameObject.FindGameObjectWithTag(LEVEL_CONTROLLER).GetComponent<ArcadeBowlingLevelController>();
		CreateButtons();
	}
	
	private void CreateButtons() {
		noBoostButton.OnClick += StartGame;
	}
	
	private void StartGame(FPLUIButton sender) {
		ArcadeSinglePath.startGame = true;
		_levelController.StartGame();
	}
}
