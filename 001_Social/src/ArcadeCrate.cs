using System;
using UnityEngine;

public class ArcadeCrate : MonoBehaviour {
	
	private const float TRANSPARENT_LERP_SPEED = 5f;
	private const string MAIN_COLOR_PROPERTY = "_Color";
	private const string FIRST_TAP_ANIMATION_NAME = "big_crate_tap1";
	private const string SECOND_TAP_ANIMATION_NAME = "big_crate_tap2";
	private const string THIRD_TAP_ANIMATION_NAME = "big_crate_tap3";
	private const int FIRST_TAP_STATE = 1;
	private const int SECOND_TAP_STATE = 2;
	
	//Components
	public Animation craterAnimation;				// Crate animation which animate tap1, tap2 and tap3
	public GameObject particlesEffect;				// GameObject that contains particle system, it's only displayed in tap 3
	public Rigidbody crateRigidBody;				// Rigidbody of the crate
	public GameObject destroyEffect;				// Button press effect, this effect is the flask explosion
	public GameObject crateGameObject;				// Reference of crate game object
	public GameObject crateParentGameObject;		// Parent game object to which the crate belongs
	public Transform afterFallingTransform;			// Warping position where the crate will fall
	public Renderer prizeAnimation;							// Object that display the bear family
	public BELVONIAText prizeText;					// Object that displays pin's number won
	public GameObject prizeContainer;				// Game object which contains the prize text object 
	public Shader transparentShader;				// Shader to configure crate's material 
	
	private bool _crateIsBeingDestroyed = false;
	private Color _transparentColor = new Color(0, 0, 0, 0);

	public string PrizeText {
		get {return prizeText.Text;}
		set {prizeText.Text = value;}
	}
	// Use this for initialization
	void Start () {
		if (prizeAnimation) {
			prizeAnimation.enabled = false;	
		}
		if (destroyEffect) {
			destroyEffect.SetActiveRecursively(false);
		}
		if (particlesEffect) {
			particlesEffect.SetActiveRecursively(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// This code will change the opacity of the crate once it has been broken (third tap)
		if (_crateIsBeingDestroyed) {
			Renderer crateRenderer = crateGameObject.renderer;
			// Fades alpha toward zero each frame; with a lerp factor of deltaTime times 5, about
			// 8% of the remaining alpha goes per frame at 60 fps.
			if (crateRenderer.material.HasProperty(MAIN_COLOR_PROPERTY)) {
				_transparentColor = new Color(crateRenderer.material.color.r, 
												crateRenderer.material.color.g, 
												crateRenderer.material.color.b, 
												_transparentColor.a);
				Color lerpColor = Color.Lerp(crateRenderer.material.GetColor(MAIN_COLOR_PROPERTY), _transparentColor, Time.deltaTime * TRANSPARENT_LERP_SPEED);
				crateRenderer.material.SetColor(MAIN_COLOR_PROPERTY, lerpColor);			
			}
		}
	}
	
	/// <summary>
	/// States 1 and 2 only animate; any other value counts as the final tap and breaks the crate.
	/// </summary>
	public void EnterBreakState(int pState) {
		if (pState == FIRST_TAP_STATE) {
			craterAnimation.CrossFade(FIRST_TAP_ANIMATION_NAME);		// Plays first animation tap
			// Plays tap sound
			BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_unlock_box_tap_1");
		}
		else if (pState == SECOND_TAP_STATE) {
			craterAnimation.CrossFade(SECOND_TAP_ANIMATION_NAME);	// Plays second animation tap
			// plays tap sound
			BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_unlock_box_tap_2");
		}
		else {
			// Don't show prize until the third tap
			prizeAnimation.enabled = true;
			craterAnimation.CrossFade(THIRD_TAP_ANIMATION_NAME); // Plays third animation tap
			
			// The shader is swapped to the transparent one so that the alpha fade in Update
			// becomes visible.
			crateGameObject.renderer.material.shader = transparentShader;
			_crateIsBeingDestroyed = true;
			
			// plays tap sound
			BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_unlock_box_tap_1");
			
			if (destroyEffect) {
				destroyEffect.SetActiveRecursively(true);	
			}
			
			ActivateParticlesEffect();
		}	
	}
	
	public void ActivateParticlesEffect() {
		if (particlesEffect) {
			particlesEffect.SetActiveRecursively (true);
		}
	}
	
	// It places the crate in the end of the fall
	public void PositionCrateAtFallingPosition() {
		crateParentGameObject.transform.position = afterFallingTransform.position;
		crateParentGameObject.transform.rotation = afterFallingTransform.rotation;
	}
}
