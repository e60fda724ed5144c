/*
 * Destroys this object when something hits it with a relative speed above 10.
 */
using UnityEngine;

public class DestroyableObjects : MonoBehaviour {
	float _forcePower = 10;
	
	void OnCollisionEnter (Collision pCol)
    {
        if(pCol.relativeVelocity.magnitude > _forcePower)
        {
			Destroy(gameObject);
        }
    }
}
