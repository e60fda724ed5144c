/*
 * Stages and plays a cutscene of bear, tube, snowmobile, chain and penguin models, choosing clips
 * by the selected boost and by whether the shot dropped any pins. Start reads per-boost good, idle
 * and bad clip lists from an XML resource into an array indexed by boost value, then subscribes to
 * game events. LoadModels instantiates the models for the current boost under the bear object.
 * StartCutScene then picks clips and runs PlayAnimations, which plays the chosen clip and
 * crossfades everything to idle. When a new shot is about to start, the models and any complement
 * props are destroyed after a short wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

using static Character;

public class ReturnBearArcade : MonoBehaviour {
	private const string BEARS_PATH = "prefabs/character_and_tubes/bears/";
	private const string MOBILES_PATH = "prefabs/character_and_tubes/snow_mobile/";
	private const string PENGUINS_PATH = "prefabs/character_and_tubes/penguins/";
	private const string EXTRA_OBJECT_PATH = "prefabs/cut_scene/";

	private const string SPECIAL_ANIMATION = "SPECIAL_ANIMATION";
	private const string IDLE_ANIMATION = "IDLE_ANIMATION";
	private const string BAD_ANIMATION = "BAD_ANIMATION";

	private const float WAIT_TIME_BEFORE_DESTROY = 0.3f;

	private const string BAD = "bad";
	private const string GOOD = "good";
	private const string IDLE = "idle";

	private const string RETURN_ANIMATION_DATA = "Xmls/return_animations";

	public string[] bearNames;
	public string[] penguinsNames;
	public string[] mobilesNames;

	public GameObject bear;
	public GameObject bearPosition;
	public GameObject snowMobilePoint;
	public GameObject penguinPoint;

	private GameObject _bearControllerObject;
	private GameObject _snowMobile;
	private GameObject _penguin;
	private GameObject _chain;

	/// <summary>
	/// Every complement prop instantiated for a cutscene is kept here so DestroyOldModels can
	/// remove them all.
	/// </summary>
	private List<GameObject> _animationComplements;

	private POWERUPS_TYPE currentPower;

	private ReturnBearAnimations[] animations;

	private PlayerStats _currentPlayerStats;

	private int _currentAnimationIndex = 0;

	/// <summary>
	/// Round-robin counters for bad and good clips. Each advances only when its kind is picked, and
	/// both persist across shots.
	/// </summary>
	private int _currentBadAnimationIndex = 0;
	private int _currentGoodAnimationIndex = 0;

	private int _selectedAnimation;

	// Use this for initialization
	void Start() {
		_animationComplements = new List<GameObject>();
		// One slot per POWERUPS_TYPE name, so a boost's integer value indexes the array directly.
		// A boost with no Tube entry in the XML leaves its slot null.
		Array bosstEnum = Enum.GetNames(typeof(POWERUPS_TYPE));
		animations = new ReturnBearAnimations[bosstEnum.Length];
		this.LoadAnimationsFromXML();
		// Removed again in OnDestroy, so the observable keeps no handler for a destroyed
		// component.
		GameEventObservable.Instance.AddObserver(this.OnEvent);
	}

	void OnDestroy() {
		GameEventObservable.Instance.RemoveObserver(this.OnEvent);
	}

	void OnEvent(GameEventObservable.GAME_EVENTS pEventId) {
		if (pEventId == GameEventObservable.GAME_EVENTS.PLAYER_SHOOT_JUST_FINISHED) {
			this.DestroyOldModels();
			// StartCutScene reads these stats through
			// DidPlayerHadABadPerformanceOnThePreviousShot, so this event must arrive before the
			// cutscene starts.
			_currentPlayerStats = ArcadeBowlingLevelController.GetInstance().CurrentPlayerStats;
		} else if (pEventId == GameEventObservable.GAME_EVENTS.NEW_PLAYER_SHOOT_WILL_START ||
					pEventId == GameEventObservable.GAME_EVENTS.FIRST_PLAYER_SHOOT_WILL_START) {
			// Cleanup waits WAIT_TIME_BEFORE_DESTROY, 0.3 s, before removing the previous
			// cutscene's objects.
			StartCoroutine(this.DestroyOldModels());
		}
	}

	/// <summary>
	/// Removes whichever cutscene objects exist and forgets the complements. The closing
	/// StopAllCoroutines also halts any PlayAnimations still running on this component, which would
	/// otherwise touch destroyed objects.
	/// </summary>
	IEnumerator DestroyOldModels() {
		yield return new WaitForSeconds(WAIT_TIME_BEFORE_DESTROY);
		if (_bearControllerObject != null) {
			DestroyImmediate(_bearControllerObject);
		}

		if (_snowMobile != null) {
			DestroyImmediate(_snowMobile);
		}

		if (_penguin != null) {
			DestroyImmediate(_penguin);
		}

		if (_chain != null) {
			DestroyImmediate(_chain);
		}

		foreach (GameObject animationComplement in _animationComplements) {
			DestroyImmediate(animationComplement);
		}

		_animationComplements.Clear();
		StopAllCoroutines();
	}

	/// <summary>
	/// This calls only if we need to Load models again and again
	/// </summary>
	public void LoadModels() {
		// The boost value indexes bearNames and penguinsNames, so each array needs an entry per
		// boost. The snowmobile always uses mobilesNames[0], and the chain uses a fixed prefab
		// name.
		this.currentPower = BoostManager.Singleton.SelectedBoostId;
		
		// Bear instantiation
		_bearControllerObject = (GameObject)GameObject.Instantiate(
			PrefabsManager.LoadAsset(this.bearNames[(int)this.currentPower], BEARS_PATH),
			transform.position,
			Quaternion.identity);
		// Parented to the bear object, then placed at bearPosition in world space with no local
		// rotation. The chain and penguin follow the same pattern.
		_bearControllerObject.transform.parent = this.bear.transform;
		_bearControllerObject.transform.localRotation = Quaternion.identity;
		_bearControllerObject.transform.position = bearPosition.transform.position;
		// Turns off every child tagged SpecialEffect before the
		// cutscene props are shown again.
		HideSpecialEfects(_bearControllerObject);
		ShowCutsceneProps(_bearControllerObject);
		// Layer 29 is applied to every descendant except those tagged SpecialEffect.
		SetLayerRecursively(_bearControllerObject, 29);

		// Snow Mobile Skidoo instantiation
		_snowMobile = (GameObject)GameObject.Instantiate(
			PrefabsManager.LoadAsset(this.mobilesNames[0], MOBILES_PATH),
			transform.position,
			Quaternion.identity);
		_snowMobile.transform.parent = bear.transform;
		_snowMobile.transform.position = snowMobilePoint.transform.position;
		_snowMobile.transform.localRotation = snowMobilePoint.transform.localRotation;
		SetLayerRecursively(_snowMobile, 29);

		// Chain instantiation
		_chain = (GameObject)GameObject.Instantiate(
			PrefabsManager.LoadAsset("arctic_snowmobile_chain_pf", MOBILES_PATH),
			transform.position,
			Quaternion.identity);
		_chain.transform.parent = bear.transform;
		_chain.transform.position = bearPosition.transform.position;
		_chain.transform.localRotation = Quaternion.identity;
		SetLayerRecursively(_chain, 29);

		// Penguin instantiation
		_penguin = (GameObject)GameObject.Instantiate(
			PrefabsManager.LoadAsset(this.penguinsNames[(int)this.currentPower], PENGUINS_PATH),
			transform.position,
			Quaternion.identity);
		_penguin.transform.parent = bear.transform;
		_penguin.transform.position = bearPosition.transform.position;
		_penguin.transform.localRotation = Quaternion.identity;
		SetLayerRecursively(_penguin, 29);
	}

	/// <summary>
	/// This calls only when the needed event is broadcasted to the observer
	/// </summary>
	public void StartCutScene() {

		POWERUPS_TYPE currentPower = BoostManager.Singleton.SelectedBoostId;
		// Also cancels a DestroyOldModels still in its 0.3 s wait, so the models just loaded are
		// not removed mid-cutscene.
		StopAllCoroutines();

		// PlayAnimations times the switch to idle from the first entry's clip, so the bear's own
		// Animation stays first. These objects come from LoadModels, which must have run.
		IEnumerable<Animation> all = new Animation[] {
			this._bearControllerObject.GetComponent<BearProperties>().bear.animation, 
			this._bearControllerObject.GetComponent<BearProperties>().tube.animation,
		  	this._snowMobile.animation, 
		  	this._chain.animation
		};
		// Kept apart because the penguin starts the selected clip at once, without the idle
		// lead-in the others may get.
		Animation[] penguin = new Animation[] { this._penguin.animation };

		ReturnBearAnimations currentBearAnimation = this.animations[(int)currentPower];
		// All three lists go through PickFromRange, but only the list matching this shot's outcome
		// advances its counter. The other list and the idle list return their first entry.
		AnimationAndComplement badAnimation = PickFromRange(BAD, currentBearAnimation.bad);
		AnimationAndComplement goodAnimation = PickFromRange(GOOD, currentBearAnimation.good);
		AnimationAndComplement idleAnimation = PickFromRange(IDLE, currentBearAnimation.idle);

		_currentAnimationIndex++;

		bool dropsPinsOnPreviousShot = DidPlayerHadABadPerformanceOnThePreviousShot();

		// A shot that dropped no pins gets the bad clip, and any other shot gets the good one. The
		// chosen clip's own sync flag then decides the timing.
		AnimationAndComplement selectedAnimation = dropsPinsOnPreviousShot ? badAnimation : goodAnimation;

		StartCoroutine(PlayAnimations(all, penguin, selectedAnimation, idleAnimation, selectedAnimation.synchronize));
	}

	/// <summary>
	/// Picks the next clip in turn for the outcome that applies, otherwise index 0, so the list
	/// must not be empty. Example: after a no-pin shot with three bad clips and the bad counter at
	/// 4, it returns clips[1] and the counter becomes 5.
	/// </summary>
	T PickFromRange<T>(string type, params T[] clips) {
		int possibilities = clips.Length;

		bool dropsPinsOnPreviousShot = DidPlayerHadABadPerformanceOnThePreviousShot();
		if (dropsPinsOnPreviousShot && type == BAD) {
			_selectedAnimation = _currentBadAnimationIndex % possibilities;
			_currentBadAnimationIndex++;
		} else if (!dropsPinsOnPreviousShot && type == GOOD) {
			_selectedAnimation = _currentGoodAnimationIndex % possibilities;
			_currentGoodAnimationIndex++;
		} else {
			_selectedAnimation = 0;
		}

		return clips[_selectedAnimation];
	}

	/// <summary>
	/// When the clip names a complement, instantiates that prefab from EXTRA_OBJECT_PATH under the
	/// bear at bearPosition, records it for DestroyOldModels and returns its Animation. With no
	/// complement it returns null.
	/// </summary>
	Animation LoadAnimationComplement(AnimationAndComplement animation) {
		if (animation.complement != null) {
			GameObject animationComplement = (GameObject)Resources.Load(EXTRA_OBJECT_PATH + animation.complement);
			GameObject animationComplementInstance = (GameObject)GameObject.Instantiate(animationComplement,
				transform.position,
				Quaternion.identity);
			animationComplementInstance.transform.parent = bear.transform;
			animationComplementInstance.transform.position = bearPosition.transform.position;
			animationComplementInstance.transform.localRotation = Quaternion.identity;
			_animationComplements.Add(animationComplementInstance);
			return animationComplementInstance.animation;
		}
		return null;
	}

	IEnumerator PlayAnimations(IEnumerable<Animation> all, IEnumerable<Animation> penguin, AnimationAndComplement selectedAnim, AnimationAndComplement idleAnim, bool sync) {
		// Disables autoplay, so only the explicit Play and CrossFade calls below drive the clips.
		foreach (Animation an in all.Concat(penguin)) {
			an.playAutomatically = false;
		}

		foreach (Animation an in penguin) {
			an.Stop();
			an.Play(selectedAnim.animation);
		}

		// Without sync, the other models play idle for a 0.5 s lead-in before the selected clip.
		// With sync, they start it together with the penguin.
		if (!sync) {
			foreach (Animation an in all) {
				an.Stop();
				an.Play(idleAnim.animation);
			}
		}

		// The prop is held stopped until the others crossfade into the selected clip.
		Animation complement = LoadAnimationComplement(selectedAnim);
		if (complement != null) {
			complement.Stop();
		}

		if (!sync) {
			yield return new WaitForSeconds(0.5f);
		}

		foreach (Animation an in all) {
			an.CrossFade(selectedAnim.animation);
			if (complement != null) {
				complement.Play(selectedAnim.animation);
			}
		}

		// Waits the length of the selected clip on the first model. If that model lacks the clip
		// there is no wait, and idle follows at once.
		Animation first = all.First();
		if (first.GetClip(selectedAnim.animation) != null) {
			yield return new WaitForSeconds(first.GetClip(selectedAnim.animation).length);
		}

		// The idle clip may bring its own complement, a second instance that is also tracked for
		// cleanup.
		complement = LoadAnimationComplement(idleAnim);
		if (complement != null) {
			complement.Stop();	
			complement.Play(idleAnim.animation);
		}

		foreach (Animation an in all.Concat(penguin)) {
			an.CrossFade(idleAnim.animation);
		}
	}

	/// <summary>
	/// Passing true includes the root and inactive children, so the layer reaches hidden objects
	/// too. Objects tagged SpecialEffect keep their own layer.
	/// </summary>
	public static void SetLayerRecursively(GameObject go, int layerNumber) {
		foreach (Transform trans in go.GetComponentsInChildren<Transform>(true)) {
			if (trans.tag != "SpecialEffect") {
				trans.gameObject.layer = layerNumber;
			}
		}
	}

	/// <summary>
	/// Deactivates each SpecialEffect-tagged descendant, inactive ones included, along with its
	/// children.
	/// </summary>
	public static void HideSpecialEfects(GameObject go) {
		foreach (Transform trans in go.GetComponentsInChildren<Transform>(true)) {
			if (trans.tag == "SpecialEffect") {
				trans.gameObject.SetActiveRecursively(false);
			}
		}
	}

	/// <summary>
	/// Turns on the propRenderer of every CutsceneProp-tagged descendant, inactive ones included.
	/// Those transforms need a CutsceneProp component.
	/// </summary>
	public void ShowCutsceneProps(GameObject go) {
		List<GameObject> elements = new List<GameObject>();
		foreach (Transform trans in go.GetComponentsInChildren<Transform>(true)) {
			if (trans.tag == "CutsceneProp") {
				trans.GetComponent<CutsceneProp>().propRenderer.enabled = true;
				elements.Add(trans.gameObject);
			}
		}
	}

	// Performance on the previous shot
	private bool DidPlayerHadABadPerformanceOnThePreviousShot() {
		// Using the dropped pins count in this shot instead of the previous shot
		return _currentPlayerStats.DroppedPinsOnCurrentShot <= 0;
	}

	/// <summary>
	/// Each Tube element's name, upper-cased, must parse as a POWERUPS_TYPE name or Enum.Parse
	/// throws. A repeated name overwrites the earlier slot.
	/// </summary>
	private void LoadAnimationsFromXML() {
		TextAsset xmlData = Resources.Load(RETURN_ANIMATION_DATA) as TextAsset;
		FPLXML xml = new FPLXML(xmlData);
		List<BELVONIATag> tubes = xml.Children["ReturnAnimations"].ChildrenList["Tube"];

		foreach (BELVONIATag tube in tubes) {
			ReturnBearAnimations animationsPerBoost = new ReturnBearAnimations();
			string name = tube.GetStringAttribute("name");
			// specialAnims feed the good list, which is used after a shot that dropped at least
			// one pin.
			List<BELVONIATag> good = tube.Children["specialAnims"].ChildrenList["anim"];
			List<BELVONIATag> idle = tube.Children["idleAnims"].ChildrenList["anim"];
			List<BELVONIATag> bad = tube.Children["badAnims"].ChildrenList["anim"];
			animationsPerBoost.good = this.LoadAnimationFromTags(good);
			animationsPerBoost.idle = this.LoadAnimationFromTags(idle);
			animationsPerBoost.bad = this.LoadAnimationFromTags(bad);
			POWERUPS_TYPE power = (POWERUPS_TYPE)Enum.Parse(typeof(POWERUPS_TYPE), name.ToUpper());
			animations[(int)power] = animationsPerBoost;
		}
	}

	/// <summary>
	/// Keeps the XML order, which is the rotation order PickFromRange walks. A missing extra gives
	/// a null complement, and a missing sync gives false.
	/// </summary>
	private AnimationAndComplement[] LoadAnimationFromTags(List<BELVONIATag> tags) {
		AnimationAndComplement[] anims = new AnimationAndComplement[tags.Count];

		for (int i = 0; i < tags.Count; i++) {
			BELVONIATag animationTag = tags[i];
			string animationName = animationTag.GetStringAttribute("name");
			string extra = animationTag.GetStringAttribute("extra", null);
			bool synchronize = animationTag.GetBoolAttribute("sync", false);
			var animationObj = new AnimationAndComplement() {
				animation = animationName,
				complement = extra,
				synchronize = synchronize
			};
			anims[i] = animationObj;
		}
		return anims;
	}
}
