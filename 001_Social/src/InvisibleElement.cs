/*
 * Component holding one public flag, isInvisible, which defaults to true.
 */
using UnityEngine;

public class InvisibleElement : MonoBehaviour
{
    public bool isInvisible = true;
}
