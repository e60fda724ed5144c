/*
 * Each frame turns this object about its own up axis so its forward direction faces the target
 * horizontally, and logs a warning every frame while no target is set.
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{
    public Transform target;

    void Update()
    {
        if (target)
        {
            Vector3 relativePos = transform.InverseTransformPoint(target.position);
            float angle = Mathf.Atan2(relativePos.x, relativePos.z) * Mathf.Rad2Deg;
            transform.Rotate(0.0f, angle, 0.0f);
        }
        else
        {
            if (LogManager.AllowsLog()) Debug.LogWarning("Game Object " + gameObject.name + " has the LookAt scipt and does not have a look target assigned");
        }
    }
}
