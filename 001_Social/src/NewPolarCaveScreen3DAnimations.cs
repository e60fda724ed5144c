/*
 * Shows the 3D bear, penguin and tube for the selected boost in the store, with a short particle
 * transition on every selection. Awake maps each powerup type to a set of prefabs assigned in the
 * inspector. OnTubeSelected comes by SendMessage from the store screen. It always plays the
 * transition, and when the boost has changed it asks TubeTexturesManager for that boost's
 * textures. When the manager reports that the selected type is loaded, the old instances are
 * destroyed and fresh copies are placed under the anchor transforms. The penguin's animation then
 * starts, and Update keeps the tube turning.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

/// <summary>
/// Holds either the prefab set assigned in the inspector or, in _currentModel, the live instances
/// built from it.
/// </summary>
[System.Serializable]
public class BoostGraphics
{
	public GameObject bearModel;
	public GameObject penguinModel;
	public GameObject tubeModel;
}

public class NewPolarCaveScreen3DAnimations : MonoBehaviour
{
	/// <summary>
	/// Anchors for the live instances; the models are added to them at the local origin.
	/// </summary>
	public 	Transform BearPosition;
	public 	Transform PenguinPosition;
	public 	Transform TubePosition;
	
	public BoostGraphics circus = new BoostGraphics();
	public BoostGraphics cowboy = new BoostGraphics();
	public BoostGraphics jetpack = new BoostGraphics();
	public BoostGraphics magnet = new BoostGraphics();
	public BoostGraphics snowball = new BoostGraphics();
	public BoostGraphics tesla = new BoostGraphics();
	public BoostGraphics unicorn = new BoostGraphics();
	public BoostGraphics vials = new BoostGraphics();
	public BoostGraphics wings = new BoostGraphics();
	public BoostGraphics laser = new BoostGraphics();

	private BoostGraphics _currentModel;
	/// <summary>
	/// Filled in Awake; a boost type that is not mapped here throws at the lookup in
	/// OnTexturesLoaded.
	/// </summary>
	private Dictionary<Character.POWERUPS_TYPE, BoostGraphics> _boostGraphics = new Dictionary<Character.POWERUPS_TYPE, BoostGraphics>();

	/// <summary>
	/// The boost whose textures were requested last; OnTexturesLoaded ignores callbacks for any
	/// other type.
	/// </summary>
	private Character.POWERUPS_TYPE _selectedBoost;

	public ParticleSystem penguinTransitionParticles;
	public ParticleSystem tubeTransitionParticles;
	public ParticleSystem bearTransitionParticles;

	public Animation bearRingsParticles;
	public Animation bearPipeParticles;
	public Animation penguinRingsParticles;
	public Animation penguinPipeParticles;
	public Animation tubeRingsParticles;
	public Animation tubePipeParticles;
	
	public ParticleSystem penguinFlareParticles;
	public ParticleSystem bearFlareParticles;
	public ParticleSystem tubeFlareParticles;

	/// <summary>
	/// Extra systems started and stopped together with the transition effect.
	/// </summary>
	public ParticleSystem[] particles;
	
	private void Awake()
	{
		_boostGraphics[Character.POWERUPS_TYPE.CIRCUS] = circus;
		_boostGraphics[Character.POWERUPS_TYPE.HORSE_SHOE] = cowboy;
		_boostGraphics[Character.POWERUPS_TYPE.SPEED_POWERUP] = jetpack;
		_boostGraphics[Character.POWERUPS_TYPE.MAGNET] = magnet;
		_boostGraphics[Character.POWERUPS_TYPE.SNOWBALL_GUN] = snowball;
		_boostGraphics[Character.POWERUPS_TYPE.TESLA] = tesla;
		_boostGraphics[Character.POWERUPS_TYPE.UNICORN] = unicorn;
		_boostGraphics[Character.POWERUPS_TYPE.LAB_VIALS] = vials;
		_boostGraphics[Character.POWERUPS_TYPE.WINGS] = wings;
		_boostGraphics[Character.POWERUPS_TYPE.SUPER_SUIT] = laser;
		
		// Effects are switched off before the first frame, and Start does it again.
		CancelParticleEmitions();
	}
	
	private void Start()
	{
		CancelParticleEmitions();
	}
	
	private void Update()
	{
		if (_currentModel != null)
		{
			// Turns the tube 10 degrees per second about its local up axis whatever the frame
			// rate; at 60 fps that is about 0.17 degrees a frame.
			_currentModel.tubeModel.transform.Rotate(Vector3.up, 10.0f * Time.deltaTime, Space.Self);
		}
	}
	
	public void OnTubeSelected(Character.POWERUPS_TYPE pBoostId)
	{
		// The transition plays even when the same boost is chosen again; only the model reload is
		// skipped.
		PlayChangeCostumeAnimation();
		
		if (_selectedBoost != pBoostId)
		{
			LoadCurrentBoostAnimations(pBoostId);
		}
	}
	
	private void LoadCurrentBoostAnimations(Character.POWERUPS_TYPE pBoostId) 
	{
		_selectedBoost = pBoostId;
		
		// One subscription however many loads are pending, so the newest boost's models are built
		// once; the handler unsubscribes itself on that boost's callback.
		TubeTexturesManager.Instance.OnTexturesLoaded -= OnTexturesLoaded;
		TubeTexturesManager.Instance.OnTexturesLoaded += OnTexturesLoaded;
		TubeTexturesManager.Instance.LoadTexturesOfType(pBoostId);		
	}
	
	private void OnTexturesLoaded(TubeTexturesManager pSender, Character.POWERUPS_TYPE pPower) 
	{
		// Stale loads are ignored: if the player goes from magnet to tesla quickly, the magnet
		// callback does nothing and the handler stays subscribed until tesla's arrives.
		if (pPower == _selectedBoost) {
			TubeTexturesManager.Instance.OnTexturesLoaded -= OnTexturesLoaded;
			// Old instances are destroyed before new ones are built, so only one set is ever under
			// the anchors.
			if (_currentModel != null) {
				Destroy(_currentModel.bearModel);
				Destroy(_currentModel.penguinModel);
				Destroy(_currentModel.tubeModel);
				_currentModel = null;
			}
			
			// Textures of every other boost are freed, leaving only the one on show.
			TubeTexturesManager.Instance.UnloadAllTexturesExcept(pPower);
			BoostGraphics graphics = _boostGraphics[_selectedBoost];
			_currentModel = new BoostGraphics();
			
			_currentModel.bearModel = Instantiate(graphics.bearModel) as GameObject;
			_currentModel.penguinModel = Instantiate(graphics.penguinModel) as GameObject;
			_currentModel.tubeModel = Instantiate(graphics.tubeModel) as GameObject;
			
			UIUtils.AddChildAtOrigin(BearPosition, _currentModel.bearModel.transform);
			UIUtils.AddChildAtOrigin(PenguinPosition, _currentModel.penguinModel.transform);
			UIUtils.AddChildAtOrigin(TubePosition, _currentModel.tubeModel.transform);
			
			UIUtils.SetLayerRecursive(_currentModel.bearModel, LayerMask.NameToLayer("LookPoint"));
			UIUtils.SetLayerRecursive(_currentModel.penguinModel, LayerMask.NameToLayer("LookPoint"));
			UIUtils.SetLayerRecursive(_currentModel.tubeModel, LayerMask.NameToLayer("LookPoint"));
			
			// The penguin prefab must carry a PolarCavePenguinAnimation, otherwise this line
			// throws.
			_currentModel.penguinModel.GetComponent<PolarCavePenguinAnimation>().PlayPolarCaveAnimations();
		}
	}
	
	public void PlayChangeCostumeAnimation()
	{
		// Clears any effect still running from a previous selection before the new one starts.
		CancelParticleEmitions();
		
		StopCoroutine("TurnOffFX");
		
		bearFlareParticles.enableEmission = true;
		bearTransitionParticles.enableEmission = true;
		// Simulate moves each transition system 5 seconds ahead at once, so the burst shows fully
		// formed from the first frame.
		bearTransitionParticles.Simulate(5.0f);
		
		penguinFlareParticles.enableEmission = true;
		penguinTransitionParticles.enableEmission = true;
		penguinTransitionParticles.Simulate(5.0f);
		
		tubeFlareParticles.enableEmission = true;
		tubeTransitionParticles.enableEmission = true;
		tubeTransitionParticles.Simulate(5.0f);

		// The Animation components are enabled first, so the Play calls below take effect.
		bearRingsParticles.enabled = true;
		bearPipeParticles.enabled = true;
		penguinRingsParticles.enabled = true;
		penguinPipeParticles.enabled = true;
		tubeRingsParticles.enabled = true;
		tubePipeParticles.enabled = true;
		
		bearRingsParticles.Play();
		bearPipeParticles.Play();
		penguinRingsParticles.Play();
		penguinPipeParticles.Play();
		tubeRingsParticles.Play();
		tubePipeParticles.Play();
		
		EnableParticles();
		
		// Emission is switched off again after 0.5 seconds by TurnOffFX.
		StartCoroutine(TurnOffFX());
	}
	
	/// <summary>
	/// Stops the shared particles and the three flare emitters.
	/// </summary>
	private void CancelParticleEmitions()
	{
		DisableParticles();
		
		bearFlareParticles.enableEmission = false;
		penguinFlareParticles.enableEmission = false;
		tubeFlareParticles.enableEmission = false;
	}
	
	private void EnableParticles() {
		foreach (ParticleSystem particle in particles) {
			particle.Play();
		}
	}
	
	private void DisableParticles() {
		foreach (ParticleSystem particle in particles) {
			particle.Stop();
		}
	}
	
	private IEnumerator TurnOffFX()
	{
		yield return new WaitForSeconds(0.5f);
		CancelParticleEmitions();
	}
}
