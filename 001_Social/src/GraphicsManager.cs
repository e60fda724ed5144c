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

	public static CURRENT_QUALITY currentQuality = CURRENT_QUALITY.MEDIUM;

	private List<Material> _allMaterials;

	private List<Shader> _selectedShaders;

	private static GraphicsManager _singleton;

	public static GraphicsManager Singleton
	{
		get
		{
			if (!_singleton)
			{
				GameObject gameObject = GameObject.FindGameObjectWithTag("GraphicsManager");
				if ((bool)gameObject && (bool)gameObject.GetComponent<GraphicsManager>())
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
        bool flag = deviceModel == "Amazon KFTT" || deviceModel == "Amazon KFOT" || deviceModel == "Amazon Kindle Fire";
		if (flag)
		{
			currentQuality = CURRENT_QUALITY.LOW;
		}
		else
		{
			currentQuality = CURRENT_QUALITY.MEDIUM;
		}
		AssignShadersAccordingToQuality();
		CleanUp();
		if ((bool)ambientManager)
		{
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

	private void AssignShadersAccordingToQuality()
	{
		if (currentQuality == CURRENT_QUALITY.LOW)
		{
			foreach (Material _allMaterial in _allMaterials)
			{
				ReplaceShaderForMaterial(_allMaterial, highQualityShaders, lowQualityShaders);
				ReplaceShaderForMaterial(_allMaterial, mediumQualityShaders, lowQualityShaders);
			}
		}
		else if (currentQuality == CURRENT_QUALITY.MEDIUM)
		{
			foreach (Material _allMaterial2 in _allMaterials)
			{
				ReplaceShaderForMaterial(_allMaterial2, highQualityShaders, mediumQualityShaders);
				ReplaceShaderForMaterial(_allMaterial2, lowQualityShaders, mediumQualityShaders);
			}
		}
		else if (currentQuality == CURRENT_QUALITY.HIGH)
		{
			foreach (Material _allMaterial3 in _allMaterials)
			{
				ReplaceShaderForMaterial(_allMaterial3, lowQualityShaders, highQualityShaders);
				ReplaceShaderForMaterial(_allMaterial3, mediumQualityShaders, highQualityShaders);
			}
		}
	}

	private void ReplaceShaderForMaterial(Material pMat, Shader[] pOldShader, Shader[] pNewShader)
	{
		for (int i = 0; i < pOldShader.Length; i++)
		{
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
		Material[] array = materials;
		foreach (Material item in array)
		{
			_allMaterials.Add(item);
		}
	}

	private List<Material> FindMaterialsInBaseAssetBundle()
	{
		ResourceFactory baseAssetsFactory = BaseAssetsManager.Instance.BaseAssetsFactory;
		Object[] array = baseAssetsFactory.LoadAll(typeof(Material));
		List<Material> list = new List<Material>(array.Length);
		Object[] array2 = array;
		foreach (Object @object in array2)
		{
			list.Add((Material)@object);
		}
		return list;
	}

	public AmbientManager GetAmbientManager()
	{
		return ambientManager;
	}
}
