/*
 * Subscribes to a GestureRecognizer's state changes while the component is enabled and
 * unsubscribes when disabled.
 */
using UnityEngine;

public class GestureStateTracker : MonoBehaviour
{
    public GestureRecognizer gesture = null;

    void Awake()
    {
        // If none is assigned in the Inspector, uses one on the same GameObject.
        if (!gesture)
            gesture = GetComponent<GestureRecognizer>();
    }

    void OnEnable()
    {
        if (gesture)
            gesture.OnStateChanged += gesture_OnStateChanged;
    }

    void OnDisable()
    {
        if (gesture)
            gesture.OnStateChanged -= gesture_OnStateChanged;
    }

    void gesture_OnStateChanged(GestureRecognizer source)
    {
    }
}
