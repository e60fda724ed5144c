/*
 * Forwards game events to the in-game messaging helper and controls the UI while a message may
 * appear. NotifyEvent disables the UI, fills PARAMn placeholders in the event id and sends it. The
 * WaitForPopup coroutine re-enables the UI and fires the close callback if no message has appeared
 * one frame later. After that, helper events drive the flow: OnMessageDisplayed, OnMessageClosed,
 * and OnActionSelected, which dispatches to handlers registered by action name. The handlers lead
 * to CallMsgClosedCallback, either directly or after a popup or store screen closes, which clears
 * _handlingEvent so the next event can be processed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using ValdeFen.GameBoost;

public class RealInGameMessageManager : InGameMessageManager
{
	private const float WAIT_FOR_POPUP_TIME = 0.05f;

	/// <summary>
	/// If the screen has changed by the time the message displays, the message is dismissed.
	/// </summary>
	private Screens _screenInWhichEventWasFired;
	private Action _onMsgClosed;
	
	/// <summary>
	/// This flag is set when WaitForPopup gives up. A message that displays later is then closed
	/// without firing the callback a second time.
	/// </summary>
	private bool _timeOut;
	private bool _messageDisplayed;
	/// <summary>
	/// This stays true from NotifyEvent until CallMsgClosedCallback. While it is set, new events
	/// are skipped and their callbacks run at once.
	/// </summary>
	private bool _handlingEvent;

	static InGameMessageManager instance;
	private InGameMessageHelper inGameMessageHelper;

	private Dictionary<string, Action<string>> handlers;

	private bool _savedComponentsDisabledState;
	/// <summary>
	/// This guards EnableUI, so the single Disable made per event is matched by only one Enable,
	/// even though several paths call EnableUI.
	/// </summary>
	private bool _uiReenabled;

	public override void Initialize()
	{
		handlers = new Dictionary<string, Action<string>>();
		// An existing helper on the same object is reused, or a new one is added. Each call to
		// Initialize adds another subscription to the helper's events.
		inGameMessageHelper = gameObject.GetComponent<InGameMessageHelper> () ?? gameObject.AddComponent<InGameMessageHelper> ();
		inGameMessageHelper.MessageDisplayed += OnMessageDisplayed;
		inGameMessageHelper.MessageClosed += OnMessageClosed;
		inGameMessageHelper.ActionSelected += OnActionSelected;

		// This is a console test hook. The second parameter is the action name and the optional
		// third is its data, and both are passed straight to OnActionSelected.
		ConsoleCommands.AddCommand ("send_message", TestSendMessage, "send_message [MESSAGE_NAME]");

		SetActionHandler("IAP", HandleIAP);
		SetActionHandler("GIFT", HandleGift);
		SetActionHandler("GOTOURL", HandleGotoURL);
		SetActionHandler("SHOP", HandleShop);
		SetActionHandler("CLOSE", CloseMessage);
	}

	public override void SetActionHandler(string pAction, Action<string> pHandler)
	{
		// The indexer replaces any handler already registered for the same action instead of
		// throwing.
		handlers[pAction] = pHandler;
	}

	public override void RemoveActionHandler (string pAction)
	{
		handlers.Remove(pAction);
	}

	public override void NotifyEvent(string eventId, Action OnMsgClosed, params string[] args)
	{
		// Events are skipped while another is being handled or while the game is paused (timeScale
		// near zero). The caller's callback still runs so it is never left waiting.
		if(_handlingEvent == false && Time.timeScale > 0.001f)
		{
			_handlingEvent = true;
			
			_screenInWhichEventWasFired = MenuManager.ScreenBeingDisplayed;
			_onMsgClosed = OnMsgClosed;

			_timeOut = false;
			_messageDisplayed = false;

			DisableUI();
			
			// The coroutine runs up to its first yield now and resumes one frame later to check
			// whether a message appeared.
			StartCoroutine(WaitForPopup());
			
			string eventStr = eventId;
			for(int i = 0; i < args.Length; i++)
			{
				// PARAMn is replaced by args[n-1]; for example, "WON_PARAM1" with args {"3"}
				// becomes "WON_3".
				eventStr = eventStr.Replace("PARAM" + (i + 1), args[i]);
			}
			// Spaces become underscores, so "A PARAM1" with "big win" becomes "A_big_win".
			eventStr = eventStr.Replace(" ", "_");
			
			inGameMessageHelper.NotifyEventOccurred(eventStr);
			
			Debug.Log("IGM: SENDING IN GAME MESSAGE EVENT: " + eventStr);
		}
		else if(OnMsgClosed != null)
		{
			OnMsgClosed();
		}
	}

	public override void NotifyEvent (InGameEvents pEvent, Action OnMsgClosed, params string[] args)
	{
		// The enum member's name is used as the event id.
		var eventStr = pEvent.ToString();
		NotifyEvent (eventStr, OnMsgClosed, args);
	}
	
	private IEnumerator WaitForPopup()
	{
		// Wait for the IGM popup to show
		yield return null;

		// No message appeared within a frame, so the UI is released and the event ends. _timeOut
		// tells a late OnMessageDisplayed to close the message without a second callback.
		if(!_messageDisplayed)
		{
			EnableUI();
			_timeOut = true;
			CallMsgClosedCallback();
		}
	}
	
	private void DisableUI()
	{
		_uiReenabled = false;
		ComponentsDisableUtility.Disable ();
	}
	
	private void EnableUI()
	{
		if(_uiReenabled == false)
		{
			ComponentsDisableUtility.Enable();
			_uiReenabled = true;
		}
	}

	private void OnMessageDisplayed()
	{
		_messageDisplayed = true;
		// A message that shows after the player has left the firing screen, or after the timeout,
		// is closed at once. The callback fires here only if the timeout has not already fired it.
		if(MenuManager.ScreenBeingDisplayed != _screenInWhichEventWasFired || _timeOut)
		{
			OnMessageClosed();
			if(!_timeOut)
			{
				CallMsgClosedCallback();
			}
		}
	}

	private void OnMessageClosed()
	{
		EnableUI ();
		// This runs for helper close events and from this class's own code, so the helper is asked
		// to close only while it is still showing a message.
		if (inGameMessageHelper.IsShowingMessage())
		{
			inGameMessageHelper.CloseMessage();
		}
	}
	
	private void CallMsgClosedCallback()
	{
		EnableUI ();

		// Clearing the busy flag lets the next NotifyEvent be handled.
		_handlingEvent = false;
		if(_onMsgClosed != null)
		{
			_onMsgClosed();
			// Setting this to null stops later paths, such as the EnableUI and close calls after a
			// handler, from repeating the callback.
			_onMsgClosed = null;
		}
	}

	private void TestSendMessage(string[] parameters)
	{
		string data = string.Empty;
		// The data is taken from the third parameter when present and is otherwise empty.
		if(parameters.Length > 2)
		{
			data = parameters[2];
		}
		OnActionSelected(parameters[1], data);
	}
	
	private void OnActionSelected(string action, string data)
	{
		// Unknown actions are only logged. In both cases the message is closed afterwards.
		if(handlers.ContainsKey(action))
		{
			var handler = handlers[action];
			handler(data);
		}
		else
		{
			Debug.Log("No handler for: " + action);

		}

		OnMessageClosed ();
	}

	private void HandleIAP(string pJson)
	{
		Debug.Log("IGM: Handle IAP");
		try
		{
			Hashtable msgData = FPLMiniJsonExtensions.hashtableFromJson(pJson);
			string purchaseIdAsString = (string)msgData["product_id"];
			// product_id must match a PurchasesEnum member name exactly. A missing key or an
			// unknown name throws, and the catch ends the event.
			var purchaseId = (PurchasesEnum)Enum.Parse(typeof(PurchasesEnum), purchaseIdAsString);

			MakePurchase (purchaseId);
		}
		catch
		{
			CallMsgClosedCallback();

			Debug.LogError("IGM: Bad data in IAP message");
		}
	}

	private void MakePurchase(PurchasesEnum purchaseId)
	{
		PurchaseCallbacks purchaseCallbacks = new PurchaseCallbacks()
		{
			ShowWaitAnimation = true,
			OnPurchaseAvailable = () =>
			{
				// The UI is disabled while the purchase proceeds, and the Enable in the success or
				// failure callback balances it.
				ComponentsDisableUtility.Disable();
			},
			OnPurchaseSuccess = (CoinPurchaseData data) =>
			{
				// ShowPopupCoroutine calls CallMsgClosedCallback after the popup finishes, which
				// ends the event on the purchase path.
				StartCoroutine(ShowPopupCoroutine(BELVONIALocalizer.LocalizeText("Txt_142"), true));
				ComponentsDisableUtility.Enable();
			},
			OnPurchaseFailed = (CoinPurchaseData data) => 
			{
				StartCoroutine(ShowPopupCoroutine(BELVONIALocalizer.LocalizeText("Txt_144"), false));
				ComponentsDisableUtility.Enable();
			}
		};

		InAppPurchasesManager.Singleton.Purchase (purchaseId, purchaseCallbacks);
	}

	private IEnumerator PurchaseCoroutine(Purchase purchase)
	{
		yield return purchase.Execute();

		if(purchase.Success)
		{
			StartCoroutine(ShowPopupCoroutine(BELVONIALocalizer.LocalizeText("Txt_142"), true));
			Debug.Log("IGM: Purchase success");
		}
		else
		{
			StartCoroutine(ShowPopupCoroutine(BELVONIALocalizer.LocalizeText("Txt_144"), false));
			Debug.Log("IGM: Purchase failure");
		}
	}
	
	private void HandleGift(string pJson)
	{
		Debug.Log("HandleGift");
		try
		{
			Hashtable msgData = FPLMiniJsonExtensions.hashtableFromJson(pJson);
			string giftType = (string) msgData["type"];
			// A "tube" gift grants one boost of the named POWERUPS_TYPE, and "coins" adds the
			// parsed amount. Any other type ends the event with no reward.
			if (giftType == "tube")
			{
				string tubeIdStr = (string) msgData["id"];
				
				var tubeId = (Character.POWERUPS_TYPE) Enum.Parse(typeof(Character.POWERUPS_TYPE), tubeIdStr);
				InventoryManager.Singleton.GiveBoost(tubeId, 1, false);
				StartCoroutine(ShowPopupCoroutine(BELVONIALocalizer.LocalizeText("Txt_212"), true));
			}
			else if (giftType == "coins")
			{
				// The value is cast to string before parsing, so a non-string value throws and the
				// catch ends the event.
				int numCoins = Int32.Parse((string) msgData["amount"]);
				InventoryManager.Singleton.AddCoins(numCoins);
				StartCoroutine(ShowPopupCoroutine(BELVONIALocalizer.LocalizeText("Txt_213")+ " " + numCoins + " " + BELVONIALocalizer.LocalizeText("Txt_18"), true));
			}
			else
			{
				CallMsgClosedCallback();
			}
			
		}
		catch
		{
			CallMsgClosedCallback();
			
			Debug.LogError("Bad Data in Gift message");
		}
	}
	
	private void HandleGotoURL(string pJson)
	{
		Debug.Log("HandleGotoURL");
		try
		{
			Hashtable msgData = FPLMiniJsonExtensions.hashtableFromJson(pJson);
			string url = (string) msgData["url"];
			// The event ends right after the URL is opened; nothing waits for the player to
			// return.
			Application.OpenURL(url);
			EnableUI();
			CallMsgClosedCallback();
		}
		catch
		{
			CallMsgClosedCallback();
			
			Debug.LogError("Bad Data in GotoURL message");
		}
	}

	private void HandleShop(string pJson)
	{
		Debug.Log("Handle shop");
		try
		{
			Hashtable msgData = FPLMiniJsonExtensions.hashtableFromJson(pJson);
			string shopType = (string) msgData["type"];
			if (shopType == "tubes")
			{
				// The id is optional. Without it, the tube store opens with no boost preselected.
				string id = null;
				if(msgData.ContainsKey("id"))
				{
					id = (string) msgData["id"];
				}
				OpenTubeStorePopup(id);
			}
			else if (shopType == "coins")
			{
				OpenCoinStorePopup();
			}
			else
			{
				CallMsgClosedCallback();
			}
		}
		catch(Exception e)
		{
			CallMsgClosedCallback();
			
			Debug.LogError("Bad Data in SHOP message\n" + e.Message + "\n" + e.StackTrace);
		}
	}

	private void OpenTubeStorePopup(string id)
	{
		Debug.Log("Open tube store");

		// The menu screen is hidden and the main camera moves to x=100, where the popup is placed.
		// The Closed handler restores both and ends the event.
		MenuManager menuManager = GameObject.FindGameObjectWithTag("MenuController").GetComponent<MenuManager>();
		menuManager.DisableScreen();
		
		Camera mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		mainCamera.transform.position = new Vector3(100.0f, 0.0f, -10.0f);
		
		var prefab = Resources.Load("prefabs/ui/popups/polar_cave_popup_animation");
		var polarCaveScreen = ((GameObject)(Instantiate(prefab))).GetComponent<NewPolarCaveScreenPopup>();
		polarCaveScreen.transform.position = new Vector3(100.0f, 0.0f, 0.0f);
		polarCaveScreen.Enter();
		if(id != null)
		{
			try
			{
				var tubeId = (Character.POWERUPS_TYPE)Enum.Parse(typeof(Character.POWERUPS_TYPE), id);
				polarCaveScreen.PreselectBoost(tubeId);	
			}
			catch
			{
				Debug.LogError("Bad data in SHOP message");
			}
		}
		// Components are re-enabled while the store is open, and the event stays open until Closed
		// fires.
		EnableUI();
		polarCaveScreen.Closed += () =>
		{
			menuManager.EnableScreen();
			mainCamera.transform.position = new Vector3(0.0f, 0.0f, -10.0f);
			CallMsgClosedCallback();
		};
	}

	private void OpenCoinStorePopup()
	{
		Debug.Log("Open coin store");

		MenuManager menuManager = GameObject.FindGameObjectWithTag("MenuController").GetComponent<MenuManager>();
		menuManager.DisableScreen();
		
		Camera mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		// The camera offset and restore work the same as for the tube store, with the event ending
		// on Exited.
		mainCamera.transform.position = new Vector3(100.0f, 0.0f, -10.0f);
		
		var prefab = Resources.Load("prefabs/ui/popups/pb_coin_store_screen_popup_animation");
		var coinStoreScreen = ((GameObject)(Instantiate(prefab))).GetComponent<CoinsScreen>();
		coinStoreScreen.transform.position = new Vector3(100.0f, 0.0f, 0.0f);
		coinStoreScreen.Enter();
		EnableUI();
		coinStoreScreen.Exited += () =>
		{
			menuManager.EnableScreen();
			mainCamera.transform.position = new Vector3(0.0f, 0.0f, -10.0f);
			CallMsgClosedCallback();
		};
	}

	private void CloseMessage(string pJson)
	{
		// After CallMsgClosedCallback, _uiReenabled is already set, so the EnableUI call that
		// follows does nothing.
		inGameMessageHelper.CloseMessage ();
		CallMsgClosedCallback();
		EnableUI();
	}

	private IEnumerator ShowPopupCoroutine(string message, bool success, Action onMsgClosed = null)
	{
		var prefab = PrefabsManager.LoadInstantiate("prefabs/ui/popups/pb_generic_popup_animation");
		var popup = prefab.GetComponent<MessagePopup>();

		// Make sure popups are in the right place
		UIUtils.AddChildAtOrigin(transform, popup.transform);
		popup.transform.position += Vector3.forward * -3.0f;

		// This waits for the popup to finish, then runs the optional handler and ends the event.
		yield return popup.ShowMessage(message, success, 0.0f);

		// Call custom handlers
		if(onMsgClosed != null)
		{
			onMsgClosed();
		}

		// Call InGameMessageManager handler
		CallMsgClosedCallback();
	}
}
