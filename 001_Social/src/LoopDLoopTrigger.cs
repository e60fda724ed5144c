using UnityEngine;

/// <summary>
/// This class notifies the triggered events to the parent
/// </summary>
public class LoopDLoopTrigger : MonoBehaviour
{
    /// <summary>
    /// Must be assigned; a null parent throws on the first trigger.
    /// </summary>
    public LoopDLoopBehaviour loopParent;

    public void OnTriggerEnter(Collider other)
    {
        // Passes its own object as sender so the parent can tell which entrance fired.
        loopParent.GameObjectDidEnterLoop(other.gameObject, this.gameObject);
    }
}
