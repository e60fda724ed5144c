/*
 * Declares an empty component; it has no fields or methods.
 */
using UnityEngine;

public class ClearBadgeCount : MonoBehaviour
{
}
