/*
 * Moves this object to the world point under each finger press while enabled.
 */
using UnityEngine;

public class MoveToFinger : MonoBehaviour
{
    void OnEnable()
    {
        FingerGestures.OnFingerDown += OnFingerDown;
    }

    void OnDisable()
    {
        FingerGestures.OnFingerDown -= OnFingerDown;
    }

    void OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        transform.position = GetWorldPos(fingerPos);
    }

    Vector3 GetWorldPos(Vector2 screenPos)
    {
        Camera cam = Camera.main;
        // Uses the object's z distance to the main camera as depth, keeping its z for a camera
        // looking along z.
        return cam.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, Mathf.Abs(transform.position.z - cam.transform.position.z)));
    }
}
