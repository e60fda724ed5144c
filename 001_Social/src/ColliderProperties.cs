/*
 * Unity component that holds one PanelCollider flag, true by default.
 */
using UnityEngine;

public class ColliderProperties : MonoBehaviour
{
	public bool PanelCollider = true;
}
