/*
 * Switches the scene's look between four ambients, each bundling a skydome material, an ambient
 * light color and an Ambients value. The state is static: the first AmbientManager to wake builds
 * the shared array from its own inspector fields and picks a random starting index, and later
 * instances reuse it. SetUp loads the skydome materials from a ResourceFactory before any change
 * is made. If any material is missing, that instance turns changes into no-ops. Each change sets
 * RenderSettings, swaps the material on a skydome created on first use, and raises
 * EnvironmentChanged.
 */
using UnityEngine;

[System.Serializable]
public class AmbientAssets {
	public string skydomeMaterialName;
	public string materialName;
	public Color color;
	
	public AmbientAssets(Ambients pAmbient) {
		ambient = pAmbient;
		materialName = string.Empty;
		skydomeMaterialName = string.Empty;
		color = Color.white;
	}
	
	public Ambients ambient { get; private set; }
	public Material AmbientMaterial { get; set; }
	public Material SkyDomeMaterial { get; set; }
}



public class AmbientManager : MonoBehaviour {
	const int NUM_LEVELS_TO_CHANGE_SKYBOX = 5;
	const int LEVELS_PER_AMBIENT = 5;
	
	const Ambients AMBIENT_FOR_TUTORIAL = Ambients.CLOUDS;
	
	public string cubemapName;
	public GameObject SkyDomePrefab;
	private GameObject _skyDome;
	
	private bool _disableFunctionality;
	private static int _currentAmbientIndex = 0;
	private static bool _initialized;
	private static Cubemap _cubemap;
	private static AmbientAssets[] ambients;
	
	public event System.Action<Ambients> EnvironmentChanged;
	public AmbientAssets clouds = new AmbientAssets(Ambients.CLOUDS);
	public AmbientAssets night = new AmbientAssets(Ambients.NIGHT);
	public AmbientAssets green = new AmbientAssets(Ambients.GREEN);
	public AmbientAssets dawn = new AmbientAssets(Ambients.DAWN);

	
	void Awake() {
		if (!_initialized) {
			_initialized = true;
			// This order fixes the indices: 0 night, 1 dawn, 2 green, 3 clouds. Random.Range with
			// int arguments excludes its upper bound, so the starting index is 0, 1 or 2.
			ambients = new AmbientAssets[] { night, dawn, green, clouds};
			_currentAmbientIndex = Random.Range(0, ambients.Length - 1);
		}
	}
	

	public void SetUp(ResourceFactory pFactory, bool pLoadCubeMap) {
		foreach (AmbientAssets ambient in ambients) {
			if (pFactory.HasResource(ambient.skydomeMaterialName)) {
				ambient.SkyDomeMaterial = pFactory.ResourceWithId(ambient.skydomeMaterialName) as Material;
			} else {
				_disableFunctionality = true;
				if (LogManager.AllowsLog()) 
					Debug.LogWarning("Ambient manager not set up correctly...disabling functionality");
			}
		}
		// The cubemap loads only when requested and only if every skydome material was found.
		if (pLoadCubeMap && !_disableFunctionality && pFactory.HasResource(cubemapName)) {
			_cubemap = pFactory.ResourceWithId(cubemapName) as Cubemap;
		}
	}
	
	public void ChangeEnviromentTo(Ambients pAmbient) {
		ChangeEnviroment(IndexOfAmbient(pAmbient));
	}
	
	public void ChangeEnviromentForLevel(LevelData pLevelData) {
		if (pLevelData.IsTutorialLevel) {
			ChangeEnviromentTo(AMBIENT_FOR_TUTORIAL);
		} else if (ambients != null && ambients.Length > 0) {
			// Each ambient covers five levels in a row, and the cycle repeats. Example with four
			// ambients: VisualIndex 7 gives (6 % 20) / 5 = 1, dawn. VisualIndex 23 gives 2 / 5 =
			// 0, night.
			ChangeEnviroment((pLevelData.VisualIndex-1) % (LEVELS_PER_AMBIENT * ambients.Length) / LEVELS_PER_AMBIENT);
		} else {
			ChangeEnviroment(0);
		}
	}
	
	void NextEnviroment() {
		ChangeEnviroment(_currentAmbientIndex + 1);
	}
	
	private int IndexOfAmbient(Ambients pAmbient) {
		if (!_disableFunctionality) {
			for(int i = 0; i < ambients.Length; i++) {
				if(ambients[i].ambient == pAmbient) {
					return i;
				}
			}
		}
		// Also returns 0 when the ambient isn't found or functionality is disabled, which selects
		// night.
		return 0;
	}
	
	private void ChangeEnviroment(int pAmbientIndex) {
		if (!_disableFunctionality) {
			// The modulo wraps the index, so NextEnviroment goes from the last ambient back to the
			// first.
			_currentAmbientIndex = pAmbientIndex % ambients.Length;
			AmbientAssets assetsForCurrent = ambients[_currentAmbientIndex];
			RenderSettings.ambientLight = assetsForCurrent.color;
			// The skybox is cleared and the sky is drawn by the skydome instance instead.
			RenderSettings.skybox = null;
			ChangeSkyDome(assetsForCurrent);
			
			if(EnvironmentChanged != null) {
				EnvironmentChanged(assetsForCurrent.ambient);
			}
		}
	}
	
	private void ChangeSkyDome(AmbientAssets ambientAssets) {
		if(_skyDome == null) {
			_skyDome = Instantiate(SkyDomePrefab) as GameObject;
		}
		_skyDome.renderer.material = ambientAssets.SkyDomeMaterial;
	}

	
	public static Ambients CurrentAmbient() {
		return ambients[_currentAmbientIndex % ambients.Length].ambient;
	}
	
	public static Cubemap GetCurrentCubeMap() {
		return _cubemap;
	}
	
	 
	
}
