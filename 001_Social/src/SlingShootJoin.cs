/*
 * Exposes the velocity of this object's Rigidbody, found in Start, through GetForce.
 */
using UnityEngine;

public class SlingShootJoin : MonoBehaviour {

    private Rigidbody _rigidBody;
    public bool startPrinting;

    void Start()
    {
        _rigidBody = gameObject.GetComponent<Rigidbody>();
    }

    public Vector3 GetForce()
    {
        return _rigidBody.velocity;
    }
}
