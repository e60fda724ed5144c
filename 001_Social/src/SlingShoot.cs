using UnityEngine;

/// <summary>
/// Holds references to the ball and spring joints. The type has no behaviour of its own.
/// </summary>
public class SlingShoot : MonoBehaviour {

    /// Joint of attached ball
    public Transform ballJoint;

    /// Joint attached to laod key
    public Transform springJoint;
}
