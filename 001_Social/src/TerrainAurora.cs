/*
 * On start, destroys the assigned aurora object, if one is set.
 */
using UnityEngine;

public class TerrainAurora : MonoBehaviour
{
    public bool enabled;
	public GameObject aurora;
	
	public void Start()
	{
		if (aurora != null)
        {
            Destroy(aurora);
        }
	}
}
