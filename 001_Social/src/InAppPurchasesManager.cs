/*
 * Picks the store-specific purchases manager for the current build platform and exposes it as the
 * static Singleton. The first instance persists across scenes, instantiates the matching prefab,
 * takes its PurchasesManager component and parents it under itself, while any later instance
 * removes itself. Platforms without their own case get the dummy manager.
 */
using UnityEngine;

public class InAppPurchasesManager : PurchasesManager
{
	public GameObject iosPurchaseManager;

	public GameObject androidPurchaseManager;

	public GameObject dummyPurchaseManager;

	public GameObject googlePlayPurchaseManager;

	public GameObject amazonPurchasesManager;

	private static PurchasesManager _singleton;

	public override string StoreName()
	{
		// The check against this keeps StoreName from calling itself; with no chosen manager it
		// returns an empty string.
		return (_singleton != null && _singleton != this) ? _singleton.StoreName() : string.Empty;
	}

	public static PurchasesManager Singleton
	{
		get
		{
			return _singleton;
		}
	}

	private void Awake()
	{
		if (_singleton == null)
		{
			// Applied to this component, it keeps the whole GameObject across scene loads.
			Object.DontDestroyOnLoad(this);
			switch (BuildDefinitions.CurrentTargetPlatform)
			{
			case BuildDefinitions.TargetPlatform.iOS:
				_singleton = MakeIphonePurchaseManager();
				break;
			case BuildDefinitions.TargetPlatform.Amazon:
				_singleton = MakeAmazonPurchaseManager();
				break;
			case BuildDefinitions.TargetPlatform.ValdeFen:
				_singleton = MakeAndroidPurchaseManager();
				break;
			case BuildDefinitions.TargetPlatform.GooglePlay:
				_singleton = MakeGooglePlayPurchaseManager();
				break;
			default:
				_singleton = MakeDummyPurchaseManager();
				break;
			}
			// As a child of the persistent object, the chosen manager survives scene loads too.
			_singleton.transform.parent = base.transform;
		}
		else
		{
			// Removes only this component, leaving its GameObject in place.
			Object.Destroy(this);
		}
	}

	private PurchasesManager MakeIphonePurchaseManager()
	{
		if (LogManager.AllowsLog())
		{
			Debug.Log("MakeIphonePurchaseManager");
		}
		// Each prefab must carry the named component; a null result would fail at the parenting
		// step in Awake.
		GameObject gameObject = (GameObject)Object.Instantiate(iosPurchaseManager);
		PurchasesManager result = gameObject.GetComponent<IphoneInAppPurchasesManager>();
		return result;
	}

	private PurchasesManager MakeAndroidPurchaseManager()
	{
		if (LogManager.AllowsLog())
		{
			Debug.Log("MakeAndroidPurchaseManager");
		}
		GameObject gameObject = (GameObject)Object.Instantiate(androidPurchaseManager);
		PurchasesManager result = gameObject.GetComponent<WTInAppPurchasesManager>();
		return result;
	}

	private PurchasesManager MakeAmazonPurchaseManager()
	{
		if (LogManager.AllowsLog())
		{
			Debug.Log("MakeAmazonPurchaseManager");
		}
		GameObject gameObject = (GameObject)Object.Instantiate(amazonPurchasesManager);
		PurchasesManager result = gameObject.GetComponent<AmazonInAppPurchasesManager>();
		return result;
	}

	private PurchasesManager MakeGooglePlayPurchaseManager()
	{
		if (LogManager.AllowsLog())
		{
			Debug.Log("MakeGooglePlayPurchaseManager");
		}
		GameObject gameObject = (GameObject)Object.Instantiate(googlePlayPurchaseManager);
		PurchasesManager result = gameObject.GetComponent<GooglePlayAppPurchasesManager>();
		return result;
	}

	private PurchasesManager MakeDummyPurchaseManager()
	{
		GameObject gameObject = (GameObject)Object.Instantiate(dummyPurchaseManager);
		PurchasesManager result = gameObject.GetComponent<DummyInAppPurchasesManager>();
		return result;
	}
}
