/*
 * Tracks the player's coin balance and per-power-up counts, loads the store configuration, and
 * saves balances through PersistenceManager. Awake registers the singleton and subscribes to game
 * events; when MESSAGES_LOADED arrives, Initialize picks the localized boost XML, loads boost and
 * coin purchase data, creates a zeroed count for each configured boost, registers SyncInventory
 * with the persistence layer and then fires InventoryReady. SyncInventory reads the saved coins
 * and boost XML, either adding them to or replacing the local values depending on its flag. Every
 * write through CoinBalance raises coinBalanceChanged and uploads; boost changes rewrite the whole
 * boost XML under "tube-balance" and raise boostAmountChanged.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class InventoryManager : MonoBehaviour
{
	// Singleton
	private static InventoryManager _singleton;
	
	// Claves para PlayPrefs
	private const string NO_BOOST = "no_boost";
	private const string BOOST_DATA = "Xmls/Boost_store_data"; // en Inglés
	private const string BOOST_DATA_SPANISH = "Xmls/Boost_store_data_SPN"; // en Español
	private const string BOOST_DATA_FRENCH = "Xmls/Boost_store_data_FRN"; // en Frances
	private const string BOOST_DATA_ITALIAN = "Xmls/Boost_store_data_ITA"; // en italiano
	private const string BOOST_DATA_GERMAN = "Xmls/Boost_store_data_GRN"; // en Aleman
	private const string BOOST_DATA_CHINISE = "Xmls/Boost_store_data_CHS"; // en Chino
	private const string BOOST_DATA_KOREAN = "Xmls/Boost_store_data_KON"; // en Korean
	private const string BOOST_DATA_JAPANESE = "Xmls/Boost_store_data_JPN"; // en Japones
	
	private const string TIER_DATA = "Xmls/Tiers_data";
	
	private const string COINS_DATA = "Xmls/Coins_data";
	
	private const string COIN_BALANCE_VALUE = "coin-balance";
	
	private const string TUBE_BALANCE_VALUE = "tube-balance";
	
	private const int MAP_EDITOR_COINS = 9999;
	
	// Datos generales
	public OneTimeEvent InventoryReady = new OneTimeEvent();
	
	//monedas del jugador
	private int _currentCoinsBalance;
	
	// Diccionario de boost del jugador
	// Mantiene una lista local de boost
	// Esta lista es guardada luego de cada compra o cada vez que el jugador usa un boost
	private Dictionary<Character.POWERUPS_TYPE, InventoryBoostAmount> playerBoosts = new Dictionary<Character.POWERUPS_TYPE, InventoryBoostAmount>();
	
	// Lista de items de BoostStore
	private List<BoostStoreData> _boostInfo;
	
	// Lista de Tiers
	private Dictionary<String, BoostTier> _tierData;

	private Dictionary<PurchasesEnum, CoinPurchaseData> _purchases = new Dictionary<PurchasesEnum, CoinPurchaseData>();

	//Path de xml data de boosts
	private string _boostData = BOOST_DATA;

	/// <summary>
	/// Splits one power-up's count into tutorial-granted and inventory units; the property setters
	/// clamp at zero, while AddBoost adds to the fields directly.
	/// </summary>
	public class InventoryBoostAmount
	{
		private int _inventoryAmount;
		private int _tutorialAmount;
		
		public InventoryBoostAmount()
		{
			_inventoryAmount = 0;
			_tutorialAmount = 0;
		}
		
		public int TutorialAmount
		{
			get { return _tutorialAmount; }
			set { _tutorialAmount = Mathf.Max(0, value); }
		}
		
		public int InventoryAmount
		{
			get { return _inventoryAmount; }
			set { _inventoryAmount = Mathf.Max(0, value); }
		}
		
		public int TotalAmount
		{
			get { return _inventoryAmount + _tutorialAmount; }
		}
		
		public void AddBoost(int pAmount, bool pTutorial)
		{
			if(pTutorial)
			{
				_tutorialAmount += pAmount;
			}
			else
			{
				_inventoryAmount += pAmount;
			}
		}
		
		/// <summary>
		/// Spends tutorial units before inventory ones. Example: tutorial 2, inventory 5,
		/// UseBoost(3) leaves pAmount 1, tutorial 0, inventory 4; UseBoost(1) from tutorial 2 just
		/// leaves tutorial 1.
		/// </summary>
		public void UseBoost(int pAmount)
		{
			if(pAmount > _tutorialAmount)
			{
				pAmount -= _tutorialAmount;
				_tutorialAmount = 0;
				_inventoryAmount = Mathf.Max(0, _inventoryAmount - pAmount);
			}
			else
			{
				_tutorialAmount -= pAmount;
			}
		}
	}
	

	public static InventoryManager Singleton
	{
		get
		{
			return _singleton;
		}
	}
	
    /// <summary>
    /// Zeroes only the tutorial part of each count, keeping bought units, then saves the new
    /// totals.
    /// </summary>
    public void ClearBoosts()
    {
        var coins = playerBoosts.Keys.ToList();
        foreach (var key in coins)
        {
            playerBoosts[key].TutorialAmount = 0;
        }

        NewSavePlayerBoost();
    }

    /// <summary>
    /// Subtracts at most the current balance, so the result never goes below zero: balance 30 with
    /// coins 50 removes 30 and leaves 0. The setter raises the change event and uploads.
    /// </summary>
    public void ClearInitialCoins(int coins)
    {   
	    CoinBalance -= Mathf.Min(CoinBalance, coins);
    }

	// propiedad para obtener la lista de tiers
	private Dictionary<String, BoostTier> TierData
	{
		// Tier data is built on first access and cached in _tierData from then on.
		get
		{
			ReadTierData(); // chequea primero si es nulo antes de leer

			return _tierData;
		}
	}

	// lee la data de tiers
	private void ReadTierData()
	{
		if(_tierData == null)
		{
			_tierData = LoadTierDataFromTierReader();
		}
	}
	
	
	/* Notificaciones de refresco del store */
	public event System.Action boostAmountChanged; // Llamado cada vez que el player obtiene o gasta un boost
	public event System.Action coinBalanceChanged; // Llamado cuando el player obtiene o gasta una moneda

	/// <summary>
	/// Subscribing here means MESSAGES_LOADED reaches GameEventOcurred, which is what runs
	/// Initialize.
	/// </summary>
	void Awake()
	{
		_singleton = this;
		GameEventObservable.Instance.AddObserver(_singleton.GameEventOcurred); // Suscripción a los eventos del juego
	}

	/// <summary>
	/// The order matters: the language path must be set before the boost XML is read, and
	/// playerBoosts must hold an entry per boost before SyncInventory indexes them. With the
	/// PlayerPrefs store, the listener runs at once with false, so saved values are in place before
	/// InventoryReady fires.
	/// </summary>
	void Initialize()
	{	
		GetBoostDataLanguague ();
		_boostInfo = LoadBoostDataFromXML(); // Inlcuimos la información que tenemos del XML
		_purchases = LoadCoinDataFromXML();

		InitializeBoosts();
		PersistenceManager.Instance.AddInventoryUpdateListener(SyncInventory);

		InventoryReady.Fire();
	}

	/// <summary>
	/// With firstUpdate true, saved values are added to the local ones and written back; with
	/// false, saved values replace the local ones.
	/// </summary>
	void SyncInventory( bool firstUpdate )
	{
		LoadPlayerCoinBalance( firstUpdate );
		LoadPlayerBoostBalance( firstUpdate );
	}

	/// <summary>
	/// Every id in the boost config gets a zeroed count; later indexing of playerBoosts relies on
	/// these entries and throws KeyNotFoundException for ids without one.
	/// </summary>
	private void InitializeBoosts()
	{
		foreach(BoostStoreData lData in _boostInfo)
		{
			playerBoosts[lData.id] = new InventoryBoostAmount();
		}
	}
	
	/*
		GETTERS
	 */
	//Retorna Cantidad de monedas
	public float GetPlayerCoins()
	{
		return CoinBalance;
	}
	
	/// <summary>
	/// Routed through CoinBalance so the change is announced and uploaded.
	/// </summary>
	public void AddCoins(int pAmount)
	{
		CoinBalance = CoinBalance + pAmount;
	}
	
	//Cantidad total de un boost por ID
	public int GetBoostAmount(Character.POWERUPS_TYPE pBoostId)
	{
		// Returns tutorial plus inventory units; an id missing from the config throws
		// KeyNotFoundException.
		return playerBoosts[pBoostId].TotalAmount;
	}
	
	//SETTERS
	public void NewSavePlayerBoost(bool pFirstTime = false)
	{
		// Produces XML such as <PlayerBoosts><Boost name="X" amount="3"
		// tutorialAmount="1"/></PlayerBoosts>, with one Boost per configured boost in _boostInfo
		// order. The name is the enum's ToString, which LoadPlayerBoostBalance parses back with
		// Enum.Parse.
		XmlDocument lBoostsDocument = new XmlDocument();
		XmlElement lBoostsNode = (XmlElement)lBoostsDocument.AppendChild(lBoostsDocument.CreateElement("PlayerBoosts"));
		
		foreach(BoostStoreData lData in _boostInfo)
		{
			XmlElement lBoostNode = (XmlElement)lBoostsNode.AppendChild(lBoostsDocument.CreateElement("Boost"));
			XmlAttribute idAttribute = lBoostsDocument.CreateAttribute("name");
			XmlAttribute amountAttribute = lBoostsDocument.CreateAttribute("amount");			
			XmlAttribute tutorialAmountAttribute = lBoostsDocument.CreateAttribute("tutorialAmount");
			
			idAttribute.Value = lData.id.ToString();
			
			//Verificamos que el tag haya sido inicializado antes de asignar su valor de boost a amount
			if(pFirstTime)
			{
				// Only the first-time save fills in missing or null entries; otherwise each
				// configured id must already have a count.
				if(!playerBoosts.ContainsKey(lData.id) || playerBoosts[lData.id] == null)
				{
					playerBoosts[lData.id] = new InventoryBoostAmount();
				}
			}
			
			amountAttribute.Value = playerBoosts[lData.id].InventoryAmount.ToString();
			tutorialAmountAttribute.Value = playerBoosts[lData.id].TutorialAmount.ToString();
			
			lBoostNode.SetAttributeNode(idAttribute);
			lBoostNode.SetAttributeNode(amountAttribute);
			lBoostNode.SetAttributeNode(tutorialAmountAttribute);			
		}
		
		if(LogManager.AllowsLog())
			Debug.Log("Saving boost data: " + lBoostsDocument.OuterXml);
		
		// The whole document replaces the previously saved string on each call.
		PersistenceManager.Instance.SetStringValue(TUBE_BALANCE_VALUE, lBoostsDocument.OuterXml);
	}
	
	/// <summary>
	/// Reads the saved boost XML and applies each Boost element to playerBoosts. Every saved name
	/// must parse to a POWERUPS_TYPE that already has an entry. This path raises no
	/// boostAmountChanged.
	/// </summary>
	private void LoadPlayerBoostBalance( bool firstUpdate )
	{
		if(LogManager.AllowsLog())
			Debug.Log("GB:NewLoadPlayerBoost");

		PersistenceManager.Instance.GetStringValue( TUBE_BALANCE_VALUE, string.Empty, boostsXML =>
		{
			// An empty string means nothing was saved, and the current counts stay as they are.
			if(boostsXML != string.Empty)
			{
				FPLXML boostsData = new FPLXML(boostsXML);
				BELVONIATag boostsTag = boostsData.Children["PlayerBoosts"];
				
				List<BELVONIATag> boosts = boostsTag.ChildrenList["Boost"];
				
				foreach(BELVONIATag boost in boosts)
				{
					string boostName = boost.GetStringAttribute("name");
					int amount = boost.GetIntAttribute("amount");
					int tutorialAmount = boost.GetIntAttribute("tutorialAmount");
					
					Character.POWERUPS_TYPE lPowerUpId = (Character.POWERUPS_TYPE) Enum.Parse(typeof(Character.POWERUPS_TYPE), boostName);
					
					// Example: local inventory 2 and saved 3 give 5 on a first update and 3
					// otherwise.
					if( firstUpdate )
					{
						playerBoosts[lPowerUpId].InventoryAmount += amount;
						playerBoosts[lPowerUpId].TutorialAmount += tutorialAmount;
					}
					else
					{
						playerBoosts[lPowerUpId].InventoryAmount = amount;
						playerBoosts[lPowerUpId].TutorialAmount = tutorialAmount;
					}
				}
				
				if(LogManager.AllowsLog())
					Debug.Log ("GB: playerBoostsLoaded");
				
				// A merged result is saved back so the stored XML matches the summed counts.
				if( firstUpdate )
				{
					NewSavePlayerBoost( true );
				}
			}
		} );
	}
	
	// Compra de tiro extra
	public bool BuyExtraShot(int pShotPrice)
	{
		// A price equal to the balance is accepted and leaves the balance at 0.
		if(pShotPrice <= CoinBalance)
		{
			CoinBalance -= pShotPrice;
			return true;
		}
		
		return false;
	}
	
    // Compra de nivel semanal
    public bool BuyWeeklyLevel(int levelPrice)
    {
        // Same check and deduction as BuyExtraShot, with the setter announcing and uploading the
        // new balance.
        if (levelPrice <= CoinBalance)
        {
            CoinBalance -= levelPrice;
            return true;
        }

        return false;
    }
	
	/* Getters y setters para las monedas del jugador */
	
	private int CoinBalance
	{
		get
		{
			return _currentCoinsBalance;
		}
		
		// Applies no clamping; each assignment notifies listeners first and then uploads.
		set
		{
			_currentCoinsBalance = value;

			if(coinBalanceChanged != null)
			{
				coinBalanceChanged();
			}

			UploadCoinBalance();
		}
	}

	//Create a valid JSON string with a key and a dynamic value
	private string toJson(string key, object val)
    {
        return string.Format("{{\"{0}\":\"{1}\"}}", key, val);
    }
	
	private void UploadCoinBalance()
	{
        // When comeFromEditor is set, the balance changes in memory but is not written to storage.
        if (!MenuManager.comeFromEditor)
        {
            PersistenceManager.Instance.SetIntValue( COIN_BALANCE_VALUE, CoinBalance );
        }
	}

	/// <summary>
	/// Writes the backing field directly, so in the replace case no upload happens. With
	/// firstUpdate true, the saved amount is added and the sum stored explicitly: local 100 plus
	/// saved 40 stores 140.
	/// </summary>
	private void LoadPlayerCoinBalance(bool firstUpdate)
	{
		if(LogManager.AllowsLog())
			Debug.Log("GB:InitiCoinBalance");
		
		PersistenceManager.Instance.GetIntValue( COIN_BALANCE_VALUE, 0, numCoins =>
		{
			if( firstUpdate )
			{
				_currentCoinsBalance += numCoins;
				PersistenceManager.Instance.SetIntValue(COIN_BALANCE_VALUE, _currentCoinsBalance);
			}
			else
			{
				_currentCoinsBalance = numCoins;
			}

			if(coinBalanceChanged != null)
			{
				coinBalanceChanged();
			}
			
			if(LogManager.AllowsLog())
				Debug.Log("GB:Loaded Coin Balance: " + numCoins);
		} );
	}
	
	/// <summary>
	/// Adds the units to the tutorial or inventory bucket, saves all boosts, then notifies
	/// listeners.
	/// </summary>
	public void GiveBoost(Character.POWERUPS_TYPE pBoostId, int pAmount, bool pTutorial)
	{
		Debug.Log("GIVING BOOST: " + pBoostId + " " + pAmount + " " + pTutorial);

		playerBoosts[pBoostId].AddBoost(pAmount, pTutorial);
		
		NewSavePlayerBoost();
		
		if(boostAmountChanged != null)
		{
			boostAmountChanged();
		}
	}
	
	/// <summary>
	/// Coins are deducted before the boost is granted. A false result leaves both the coins and the
	/// boosts unchanged.
	/// </summary>
	public bool NewBuyBoost(Character.POWERUPS_TYPE pBoostId, int pAmount, int pBoostPrice, bool pTutorial)
	{
		if(pBoostPrice <= CoinBalance)
		{
			CoinBalance -= pBoostPrice;
			GiveBoost(pBoostId, pAmount, pTutorial );
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// NONE is ignored. Otherwise one unit is consumed, tutorial first, then the boosts are saved,
	/// listeners are notified and the use is tracked in analytics.
	/// </summary>
	public void UseBoost(Character.POWERUPS_TYPE pBoostId)
	{
		if(pBoostId != Character.POWERUPS_TYPE.NONE)
		{
			playerBoosts[pBoostId].UseBoost(1);				

			NewSavePlayerBoost();
			if (boostAmountChanged != null)
			    boostAmountChanged();
            ArcadeAnalyticsTracking.Singleton.TrackTubeUsed(pBoostId);
		}
	}
	
	
	// Obtengo un item  de BoostStore mediante el id
	public BoostStoreData GetBoost(Character.POWERUPS_TYPE pId)
	{
		// Linear search over the loaded config; returns null when no entry has the id.
		foreach (BoostStoreData lData in _boostInfo)
		{
			if (lData.id == pId)
			{
				return lData;
			}
		}
		
		return null;
	}

	public List<BoostStoreData> BoostsInfo
	{
		get { return _boostInfo;}
	}

	// metodo que por demanda lee la info de boosts
	public void LoadTierInformation()
	{
		ReadTierData();
	}

	// obtengo informacion de un Tier de boosts
	public BoostTier GetBoostTier(string pTierName)
	{
		// The dictionary is keyed by each name in a tier's BoostsInTier, not by the tier itself,
		// and an unknown key throws KeyNotFoundException.
		BoostTier lTier = TierData[pTierName];
		
		return lTier;
	}

	public CoinPurchaseData GetCoinPurchaseData(PurchasesEnum pStoreId) 
	{
		CoinPurchaseData lCoinPurchase = _purchases[pStoreId];
		
		return lCoinPurchase;
	}

	/// <summary>
	/// Returns the first entry whose productSKU equals sku; with no match, or no purchase data, the
	/// result is CratePurchaseA.
	/// </summary>
	public PurchasesEnum GetCoinPurchaseIdBySKU(string sku)
	{
		PurchasesEnum lPurchaseId = PurchasesEnum.CratePurchaseA;
		
		if(_purchases != null) 
		{
			foreach(KeyValuePair<PurchasesEnum, CoinPurchaseData> item in _purchases)
			{
				string itemSku = item.Value.productSKU;
				if (itemSku.Equals(sku))
				{
					lPurchaseId = item.Key;
					break;
				}
			}
		}

		return lPurchaseId;
	}

	public List<CoinPurchaseData> GetAllPurchases()
	{
		return new List<CoinPurchaseData>(_purchases.Values);
	}

	// metodo que retorna la data de monedas parseada
	private Dictionary<PurchasesEnum, CoinPurchaseData> LoadCoinDataFromXML()
	{

		Dictionary<PurchasesEnum, CoinPurchaseData> lCoinsData = new Dictionary<PurchasesEnum, CoinPurchaseData>();

        // The purchase data comes from a JSON string in PlayerPrefs under "CoinsDatav2", which
        // must contain a "PURCHASES" object with one object per purchase.
        string jsonStr = PlayerPrefs.GetString("CoinsDatav2");

		Hashtable lJsonHash = jsonStr.hashtableFromJson();

		Hashtable lPurchasesHash = lJsonHash.GetHashtable("PURCHASES");

		Debug.LogWarning("JSON STR: " + jsonStr);

		foreach( string key in lPurchasesHash.Keys )
		{
			Hashtable lCoinPurchaseHash = lPurchasesHash.GetHashtable(key);
			CoinPurchaseData lCoinPurchase = CoinPurchaseData.CreateWithHash(key, lCoinPurchaseHash);
			
			if(lCoinPurchase != null)
			{
				// Entries for which CreateWithHash returns null are skipped; entries parsing to
				// the same storeId overwrite earlier ones.
				PurchasesEnum lCoinPurchaseId = PBUtils.ParseEnum<PurchasesEnum> ( lCoinPurchase.storeId );

				lCoinsData[lCoinPurchaseId] = lCoinPurchase;
			}
		}

		return lCoinsData;
	}

	// metodo que retorna la data de tiers parseada
	private Dictionary<String, BoostTier> LoadTierDataFromTierReader() 
	{
		Dictionary<String,BoostTier> lTiersData = new Dictionary<string, BoostTier> ();

		List<BoostTier> lTiers = BoostTierReader.ReadMostRecentBoostTierInfo();

		foreach(BoostTier lTier in lTiers)
		{
			foreach(string key in lTier.BoostsInTier)
			{
				// A boost listed in several tiers ends up mapped to the last of them.
				lTiersData[key] = lTier;
			}	
		}

		return lTiersData;
	}
	
	//Read XML config
	private List<BoostStoreData> LoadBoostDataFromXML()
	{
		List<BoostStoreData> lBoostData = new List<BoostStoreData>();
		// The path from GetBoostDataLanguague is resolved under Resources; entries that
		// CreateWithTag rejects are dropped, and the list order drives both initialization and
		// save order.
		TextAsset lBoostDataXml = Resources.Load(_boostData) as TextAsset; //Cargo el documento XML segun el idioma (Resources/Xmls/Boost_store_data...)
		FPLXML lBoostStoreDataXml = new FPLXML(lBoostDataXml); //Copia del documento XML (acceso a etiquetas y atributos dentro del XML)
		List<BELVONIATag> lBoosts = lBoostStoreDataXml.Children["BoostStoreData"].ChildrenList["Boost"];
		
		foreach(BELVONIATag lTag in lBoosts)
		{
			BoostStoreData lBoostStoreData = BoostStoreData.CreateWithTag(lTag);
			
			if(lBoostStoreData != null)
			{
				lBoostData.Add(lBoostStoreData);
			}
		}
		
		return lBoostData;
	}
	
	/// <summary>
	/// Sets an absolute balance through the setter, so listeners and storage both see it.
	/// </summary>
	public void SetCoins( int amount )
	{
		CoinBalance = amount;
	}

	/// <summary>
	/// Replaces only the inventory part (clamped at 0); tutorial units are kept.
	/// </summary>
	public void SetBoostAmount(Character.POWERUPS_TYPE pBoostId, int pAmount)
	{
		playerBoosts[pBoostId].InventoryAmount = pAmount;
		
		NewSavePlayerBoost();
		
		if(boostAmountChanged != null) {
			boostAmountChanged();
		}
	}
	
	
	//Recibidor de mensajes
	public void GameEventOcurred(GameEventObservable.GAME_EVENTS pEventId) 
	{
		BoostManager lBoostManager = BoostManager.Singleton;
		
		// Each MESSAGES_LOADED runs a full Initialize.
		if(pEventId == GameEventObservable.GAME_EVENTS.MESSAGES_LOADED)
		{
			Initialize();
		}
		
		else if(pEventId == GameEventObservable.GAME_EVENTS.POWERUP_WAS_USED && lBoostManager.IsBoostSelected)
		{
			// A power-up use consumes a unit only when BoostManager reports a selected boost.
			UseBoost(lBoostManager.SelectedBoostId);
		}
	}


	/// <summary>
	/// Maps GameController.language to a localized resource path; any other value falls back to the
	/// English file.
	/// </summary>
	private void GetBoostDataLanguague()
	{
		switch (GameController.language) {
		case "English":
			_boostData = BOOST_DATA;
			break;
		case "Spanish":
			_boostData = BOOST_DATA_SPANISH;
			break;
		case "French":
			_boostData = BOOST_DATA_FRENCH;
			break;
		case "Italian":
			_boostData = BOOST_DATA_ITALIAN;
			break;
		case "German":
			_boostData = BOOST_DATA_GERMAN;
			break;
		case "Chinese":
			_boostData = BOOST_DATA_CHINISE;
			break;
		case "Korean":
			_boostData = BOOST_DATA_KOREAN;
			break;
		case "Japanese":
			_boostData = BOOST_DATA_JAPANESE;
			break;
		default:
			_boostData = BOOST_DATA;
			break;
		}
	}
	
}
