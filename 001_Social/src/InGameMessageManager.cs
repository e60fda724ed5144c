/*
 * Abstract base for in-game message managers, reached through a lazily created singleton. The
 * first access to Instance builds a GameObject that survives scene loads and attaches either the
 * dummy or the real implementation, chosen by GameBoostDefinitions.IngameMessagingActive. Later
 * accesses return that same component.
 */
using UnityEngine;
using System;

public abstract class InGameMessageManager : MonoBehaviour
{
	static InGameMessageManager instance;

	public static InGameMessageManager Instance
	{
		get
		{
			if(instance == null)
			{
				GameObject go = new GameObject("InGameMessageHelper");

				if(ShouldCreateDummy())
				{
					Debug.Log("CREATING DUMMY");
					instance = go.AddComponent<DummyInGameMessageManager>();
				}
				else
				{
					Debug.Log("CREATING REAL");
					instance = go.AddComponent<RealInGameMessageManager>();
				}
				DontDestroyOnLoad(go);
			}
			return instance;
		}
	}

	private static bool ShouldCreateDummy()
	{
		return !GameBoostDefinitions.IngameMessagingActive;
	}

	/// <summary>
	/// Instance does not call this, so callers must run it themselves; the real implementation
	/// creates its handler table here.
	/// </summary>
	public abstract void Initialize();

	public abstract void NotifyEvent(InGameEvents pEvent, Action OnMsgClosed, params string[] args);
	public abstract void NotifyEvent(string eventId, Action OnMsgClosed, params string[] args);

	public abstract void SetActionHandler(string pAction, Action<string> pHandler);
	public abstract void RemoveActionHandler(string pAction);
}
