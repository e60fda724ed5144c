/*
 * Holds one skinned mesh renderer, set from the inspector, for other scripts.
 */
using UnityEngine;

public class CutsceneProp : MonoBehaviour
{
    #region Variables Declaration
    public SkinnedMeshRenderer propRenderer;
    #endregion
}
