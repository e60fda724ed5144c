/*
 * Builds loader components for a named loading event, each on its own new GameObject, and
 * registers them with one shared manager that is found by tag or created on demand. App start gets
 * a sequential chain of secure-config, location and message loaders, plus a GameCenterLoader and
 * an in-game prefs loader running alongside it. In-game loading gets a message loader only.
 */
using System.Collections.Generic;
using UnityEngine;

public class PBConnectionComponentFactory
{
	public const string APP_START_EVENT = "AppStart";
	public const string INGAME_LOADING_EVENT = "IngameLoading";

	public const string GAME_CENTER_LOADER_NAME = "GameCenterLoader";
	public const string MESSAGE_LOADER_NAME		= "MessageLoader";
	public const string LOCATION_LOADER_NAME	= "LocationLoader";

	public const string SEQUENTIAL_LOADER_NAME	= "SequentialLoader";
	public const string SECURE_CONFIG_LOADER_NAME = "EmptyLoader";
    public const string INGAME_PLAYER_PREFS_LOADER_NAME = "IngamePrefs";


	private static PBConnectionComponentManager _loadingElementsManager;

	/// <summary>
	/// Unknown event ids add nothing and just return the manager. Each call for a known id adds a
	/// fresh set of components, so the manager's total count grows with every call.
	/// </summary>
	public static PBConnectionComponentManager GetConnectionManagerForEvent(string eventId)
	{
		switch (eventId)
		{
			case APP_START_EVENT:
				CreateComponentsForAppStartEvent();
				break;

			case INGAME_LOADING_EVENT:
				CreateComponentsForIngameLoadingEvent();
				break;
		}

		return GetConnectionComponentManager();
	}

	static List<PBConnectionComponent> CreateComponentsForAppStartEvent()
	{
		List<PBConnectionComponent> components = new List<PBConnectionComponent>();

		// The three loaders run in the order they are added to the chain. Only the chain itself is
		// registered with the manager, not the loaders inside it.
		PBSequentialConnectionComponent sequentialComponent = CreateLoader<PBSequentialConnectionComponent>(SEQUENTIAL_LOADER_NAME);
		sequentialComponent.AddComponent(CreateLoader<SecureConfigConnectionComponent>(SECURE_CONFIG_LOADER_NAME));
		sequentialComponent.AddComponent(CreateLoader<LocationConnectionComponent>(LOCATION_LOADER_NAME));
		sequentialComponent.AddComponent(CreateLoader<MessageSystemLoader>(MESSAGE_LOADER_NAME));
		// Called after the last AddComponent so the chain's timeout is the sum of all three child
		// timeouts. Loaders set their timeout in Awake, which Unity runs during AddComponent
		// inside CreateLoader, so the values are already in place here.
		sequentialComponent.AllComponentsWereAdded();

		components.Add(sequentialComponent);
		components.Add(CreateLoader<GameCenterLoader>(GAME_CENTER_LOADER_NAME));
        components.Add(CreateLoader<PBIngamePlayerPrefsConnectionComponent>(INGAME_PLAYER_PREFS_LOADER_NAME));

		foreach (var component in components)
		{
			GetConnectionComponentManager().AddActiveComponent(component);
		}

		return components;
	}

	static List<PBConnectionComponent> CreateComponentsForIngameLoadingEvent()
	{
		var components = new List<PBConnectionComponent>();

		components.Add(CreateLoader<MessageSystemLoader>(MESSAGE_LOADER_NAME));

		foreach (var component in components)
		{
			GetConnectionComponentManager().AddActiveComponent(component);
		}

		return components;
	}
	
	static T CreateLoader<T>(string name) where T : Component
	{
		GameObject container = new GameObject(name);
		T loader = container.AddComponent<T>();

		return loader;
	}

	/// <summary>
	/// Caches the manager statically. A tagged object without the component is ignored, and a new
	/// tagged object is created beside it.
	/// </summary>
	public static PBConnectionComponentManager GetConnectionComponentManager()
	{
		if (_loadingElementsManager == null)
		{
			bool shouldCreateNewManager = true;

			GameObject globalLoaderManager = GameObject.FindGameObjectWithTag("ConnectionComponentManager");

			if (globalLoaderManager != null)
			{
				_loadingElementsManager = globalLoaderManager.GetComponent<PBConnectionComponentManager>();

				if (_loadingElementsManager)
					shouldCreateNewManager = false;
			}

			if (shouldCreateNewManager)
			{
				globalLoaderManager = new GameObject("ConnectionComponentManager");
				globalLoaderManager.tag = "ConnectionComponentManager";
				_loadingElementsManager = globalLoaderManager.AddComponent<PBConnectionComponentManager>();
			}
		}

		return _loadingElementsManager;
	}
}
