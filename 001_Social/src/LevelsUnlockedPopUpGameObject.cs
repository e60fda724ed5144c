/*
 * Holds inspector-assigned references to the parts of the levels-unlocked prefab and exposes them
 * read-only. LevelsUnlockedPopUp drives AnimatedSprite and wires CloseButton and TitleText.
 */
using UnityEngine;

public class LevelsUnlockedPopUpGameObject : MonoBehaviour
{
    [SerializeField]
    private BELVONIAAnimatedSprite _animatedSprite;

    [SerializeField]
    private FPLUIAnimatedButton _closeButton;

    /// <summary>
    /// Exposed through LevelsUnlockedAnimation; LevelsUnlockedPopUp does not touch it.
    /// </summary>
    [SerializeField]
    private BELVONIAAnimatedSprite _levelsUnlockedAnimation;
    
    [SerializeField]
    private BELVONIAText _titleText;

    public BELVONIAAnimatedSprite AnimatedSprite
    {
        get
        {
            return _animatedSprite;
        }
    }

    public BELVONIAAnimatedSprite LevelsUnlockedAnimation
    {
        get
        {
            return _levelsUnlockedAnimation;
        }
    }

    public FPLUIAnimatedButton CloseButton
    {
        get
        {
            return _closeButton;
        }
    }

    public BELVONIAText TitleText
    {
        get
        {
            return _titleText;
        }
    }
}
