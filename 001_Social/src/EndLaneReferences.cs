/*
 * Holds two Inspector-assigned transforms, a start and an end reference.
 */
using UnityEngine;

public class EndLaneReferences : MonoBehaviour
{
    public Transform startReference;
    public Transform endReference;
}
