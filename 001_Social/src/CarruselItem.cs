using UnityEngine;

// An object of the main menu carousel, set in BearMainMenuSceneMovement's inspector list; it has no behaviour of its own.
public class CarruselItem : MonoBehaviour
{
}
