/*
 * Chooses a graphics quality tier at Start and rewrites material shaders to match it. Materials
 * come from the base asset bundle plus the inspector's materials array. The listed device model
 * strings get LOW and every other device gets MEDIUM. The three shader arrays are parallel, so
 * index i holds the same shader at each tier, and the ambient manager is then set up with a flag
 * that is true only for HIGH.
 */
using System.Collections.Generic;
using UnityEngine;

public class GraphicsManager : MonoBehaviour
{
	public enum CURRENT_QUALITY
	{
		HIGH,
		MEDIUM,
		LOW
	}

	private const CURRENT_QUALITY DEFAULT_QUALITY = CURRENT_QUALITY.MEDIUM;

	public Material[] materials;

	public Shader[] highQualityShaders;

	public Shader[] mediumQualityShaders;

	public Shader[] lowQualityShaders;

	public Shader transparentShader;

	[SerializeField]
	private AmbientManager ambientManager;

	/// <summary>
	/// Static and public, so other code reads the tier chosen here; it stays MEDIUM until Start
	/// runs.
	/// </summary>
	public static CURRENT_QUALITY currentQuality = CURRENT_QUALITY.MEDIUM;

	private List<Material> _allMaterials;

	private List<Shader> _selectedShaders;

	private static GraphicsManager _singleton;

	public static GraphicsManager Singleton
	{
		get
		{
			// Unity's bool check also treats a destroyed manager as missing, so the tagged object
			// is searched again; the property returns null if none is found.
			if (!_singleton)
			{
				GameObject gameObject = GameObject.FindGameObjectWithTag("GraphicsManager");
				if (gameObject && gameObject.GetComponent<GraphicsManager>())
				{
					_singleton = gameObject.GetComponent<GraphicsManager>();
				}
			}
			return _singleton;
		}
	}

	private void Start()
	{
		SetUpMaterials();
        string deviceModel = SystemInfo.deviceModel;
		if (deviceModel == "Amazon KFTT" || deviceModel == "Amazon KFOT" || deviceModel == "Amazon Kindle Fire")
		{
			currentQuality = CURRENT_QUALITY.LOW;
		}
		else
		{
			currentQuality = CURRENT_QUALITY.MEDIUM;
		}
		AssignShadersAccordingToQuality();
		CleanUp();
		if (ambientManager)
		{
			// Start only sets LOW or MEDIUM, so this flag is false on every path here.
			ambientManager.SetUp(BaseAssetsManager.Instance.BaseAssetsFactory, currentQuality == CURRENT_QUALITY.HIGH);
		}
	}

	private bool CurrentDeviceHaveLowQualityIPhoneGeneration()
	{
		return false;
	}

	private bool CurrentDeviceHaveMediumQualityIPhoneGeneration()
	{
		return false;
	}

	/// <summary>
	/// Each material is tried against both other tiers; for example, at LOW a material using
	/// mediumQualityShaders[2] gets lowQualityShaders[2].
	/// </summary>
	private void AssignShadersAccordingToQuality()
	{
		if (currentQuality == CURRENT_QUALITY.LOW)
		{
			foreach (Material material in _allMaterials)
			{
				ReplaceShaderForMaterial(material, highQualityShaders, lowQualityShaders);
				ReplaceShaderForMaterial(material, mediumQualityShaders, lowQualityShaders);
			}
		}
		else if (currentQuality == CURRENT_QUALITY.MEDIUM)
		{
			foreach (Material material in _allMaterials)
			{
				ReplaceShaderForMaterial(material, highQualityShaders, mediumQualityShaders);
				ReplaceShaderForMaterial(material, lowQualityShaders, mediumQualityShaders);
			}
		}
		else if (currentQuality == CURRENT_QUALITY.HIGH)
		{
			foreach (Material material in _allMaterials)
			{
				ReplaceShaderForMaterial(material, lowQualityShaders, highQualityShaders);
				ReplaceShaderForMaterial(material, mediumQualityShaders, highQualityShaders);
			}
		}
	}

	private void ReplaceShaderForMaterial(Material pMat, Shader[] pOldShader, Shader[] pNewShader)
	{
		for (int i = 0; i < pOldShader.Length; i++)
		{
			// Matches by shader name and stops at the first hit. The new shader is resolved with
			// Shader.Find, so it must be findable at runtime, and pNewShader must be at least as
			// long as pOldShader.
			if (pMat.shader.name == pOldShader[i].name)
			{
				pMat.shader = Shader.Find(pNewShader[i].name);
				break;
			}
		}
	}

	private void CleanUp()
	{
	}

	private void SetUpMaterials()
	{
		_allMaterials = FindMaterialsInBaseAssetBundle();
		foreach (Material item in materials)
		{
			_allMaterials.Add(item);
		}
	}

	private List<Material> FindMaterialsInBaseAssetBundle()
	{
		ResourceFactory baseAssetsFactory = BaseAssetsManager.Instance.BaseAssetsFactory;
		Object[] materialAssets = baseAssetsFactory.LoadAll(typeof(Material));
		List<Material> list = new List<Material>(materialAssets.Length);
		foreach (Object asset in materialAssets)
		{
			list.Add((Material)asset);
		}
		return list;
	}

	public AmbientManager GetAmbientManager()
	{
		return ambientManager;
	}
}
