/*
 * Describes a terrain patch's surface type and movement settings, and lets stored player
 * preferences replace its friction. UpdateFriction does nothing when the patch uses custom
 * friction. Otherwise it reads the preference key matching the type and overwrites friction only
 * if that key exists; without it, the inspector value is kept.
 */
using UnityEngine;

public class FrictionTerrain : MonoBehaviour
{
	public enum TerrainType
	{
		PURE_ICE = 0,
		CRACKED_ICE = 1,
		SNOW = 2,
		DIRTY_SNOW = 3,
		SNOWY_ROCKS = 4,
	};
	
	public TerrainType type;
	public float friction;
	public int priority;
	public bool isCustomFriction;
	public bool rotatePlayer;
	public bool allowStearing = true;
	public float cameraFieldOfView = 48;

	
	public void UpdateFriction()
	{
		if (!isCustomFriction)
		{
			// Each of the five terrain types has a case; the key name is the enum member's text
			// from ToString.
			switch(type)
			{
			case TerrainType.CRACKED_ICE:
				if(PlayerPrefs.HasKey(DebugPanel.PREF_KEY.CRACKED_ICE_KEY.ToString())){
					friction = PlayerPrefs.GetFloat(DebugPanel.PREF_KEY.CRACKED_ICE_KEY.ToString());
				}
				break;
			case TerrainType.DIRTY_SNOW:
				if(PlayerPrefs.HasKey(DebugPanel.PREF_KEY.DIRTY_SNOW_KEY.ToString())){
					friction = PlayerPrefs.GetFloat(DebugPanel.PREF_KEY.DIRTY_SNOW_KEY.ToString());
				}
				break;
				case TerrainType.PURE_ICE:
				if(PlayerPrefs.HasKey(DebugPanel.PREF_KEY.PURE_ICE_KEY.ToString())){
					friction = PlayerPrefs.GetFloat(DebugPanel.PREF_KEY.PURE_ICE_KEY.ToString());
				}
				break;
				case TerrainType.SNOW:
				if(PlayerPrefs.HasKey(DebugPanel.PREF_KEY.SNOW_KEY.ToString())){
					friction = PlayerPrefs.GetFloat(DebugPanel.PREF_KEY.SNOW_KEY.ToString());
				}
				break;
				case TerrainType.SNOWY_ROCKS:
				if(PlayerPrefs.HasKey(DebugPanel.PREF_KEY.SNOWY_ROCKS_KEY.ToString())){
					friction = PlayerPrefs.GetFloat(DebugPanel.PREF_KEY.SNOWY_ROCKS_KEY.ToString());
				}
				break;
			}
		}
	}
}
