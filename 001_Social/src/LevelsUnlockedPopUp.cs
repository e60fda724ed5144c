/*
 * Builds the levels-unlocked popup from its Resources prefab. It takes the animation, close button
 * and title text from a LevelsUnlockedPopUpGameObject component instead of looking children up by
 * path. Only the main text is shown; the constructor accepts additional text but it is never
 * displayed.
 */
using UnityEngine;

public class LevelsUnlockedPopUp : GenericPopUp
{
    private const string DEFAULT_POPUP_ANIMATION_PATH
        = "prefabs/arcade/pb_generic_popup_levelsunlocked_animation_pf";

    private const string BACK_BUTTON_CHILD = "back_button";
    private const string POP_UP_CHILD = "pop_up";
    private const string POP_UP_ANIMATION_CHILD = "levelsunlocked_anim";
    private const string TEXT_CONTAINER_CHILD = "text_ref";
    private const string TEXT_CHILD = "text";

    private const string INTRO_LABEL = "start";
    private const string IDLE_LABEL = "idle";
    private const string OUTRO_LABEL = "end_start";

    private LevelsUnlockedPopUpGameObject _popUpObject;
    private Vector3 _startPosition = new Vector3(0f, 0f, -5f);

    public LevelsUnlockedPopUp(string popupText, string additionalText = null)
        : base(popupText, additionalText)
    {
        // Warns, when logging is allowed, because SetUpGameObject never writes the additional text
        // anywhere.
        if (!string.IsNullOrEmpty(additionalText) && LogManager.AllowsLog())
        {
            Debug.LogWarning("Levels unlocked popup does not support additional text.");
        }
    }

    public override string IntroLabel()
    {
        return INTRO_LABEL;
    }

    public override string IdleLabel()
    {
        return IDLE_LABEL;
    }

    public override string OutroLabel()
    {
        return OUTRO_LABEL;
    }

    /// <summary>
    /// No action is taken when the idle label is reached.
    /// </summary>
    public override void IdleStateStarted(GenericPopUpController pSender)
    {

    }

    protected override GameObject SetUpGameObject()
    {
        var popUpCashedObj = Resources.Load(DEFAULT_POPUP_ANIMATION_PATH) as GameObject;
        // Placed at z = -5, like AlertPopup.
        var popUpInstantiatedObj = Object.Instantiate(
            popUpCashedObj, _startPosition, Quaternion.identity) as GameObject;

        if (popUpInstantiatedObj)
        {
            popUpInstantiatedObj.name = "pb_levels_unlocked_popup";
            // The prefab root must carry LevelsUnlockedPopUpGameObject, since its AnimatedSprite
            // is read on the next line without a check.
            _popUpObject = popUpInstantiatedObj.GetComponent<LevelsUnlockedPopUpGameObject>();
            _popupAnimation = _popUpObject.AnimatedSprite;
            // Starts hidden; nothing in this class shows it.
            _popupAnimation.IsVisible = false;

            if (_popUpObject.CloseButton)
            {
                // Replaces any existing click handler with OnCloseClick.
                _popUpObject.CloseButton.OnClick = OnCloseClick;
            }
            else if (LogManager.AllowsLog())
            {
                Debug.LogWarning("Couldn't find close button on NeedMoreStarsPopUp");
            }

            if (_popUpObject.TitleText)
            {
                _popUpObject.TitleText.Text = _popupText;
            }
            else if (LogManager.AllowsLog())
            {
                Debug.LogWarning("Couldn't find text on NeedMoreStarsPopUp");
            }
        }
        return popUpInstantiatedObj;
    }
}
