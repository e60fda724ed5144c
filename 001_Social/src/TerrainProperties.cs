/*
 * Inspector settings for a terrain: a 35 by 35 size, with PanelCollider on by default.
 */
using UnityEngine;

public class TerrainProperties : MonoBehaviour {
	public int width = 35;
	public int height = 35;
	public bool PanelCollider = true;
}
