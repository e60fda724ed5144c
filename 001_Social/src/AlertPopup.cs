/*
 * Builds an alert popup by loading a prefab from Resources and instantiating it at a fixed start
 * position. It then wires the popup's close button and fills its header text and, when given, its
 * subtitle text. The intro, idle and outro methods return the animation labels for the popup's
 * start, idle and end phases. GenericPopUpController compares the popup's current animation label
 * against the idle label.
 */
using UnityEngine;

public class AlertPopup : GenericPopUp
{
    private const string DEFAULT_POPUP_ANIMATION_PATH = "prefabs/arcade/pb_generic_popup_morestars_animation_pf";
    private const string INTRO_LABEL = "start";
    private const string IDLE_LABEL = "idle";
    private const string OUTRO_LABEL = "end_start";
    private const string CLOSE_BUTTON_CHILD = "back_button";
    private const string HEADER_TEXT_CHILD = "pop_up/header_text_ref/text";
    private const string SUBTITLE_TEXT_CHILD = "pop_up/subtitle_text_ref/text";

    /// <summary>
    /// Spawn point for the instantiated prefab, at z = -5 with no rotation.
    /// </summary>
    private Vector3 _startPosition = new Vector3(0f, 0f, -5f);

    public AlertPopup(string popupText, string additionalText = null)
        : base(popupText, additionalText)
    {
    }

    public override string IntroLabel()
    {
        return INTRO_LABEL;
    }

    public override string OutroLabel()
    {
        return OUTRO_LABEL;
    }

    public override string IdleLabel()
    {
        return IDLE_LABEL;
    }


    /// <summary>
    /// Nothing happens when the idle label is reached; GenericPopUpController calls this at most
    /// once per controller.
    /// </summary>
    public override void IdleStateStarted(GenericPopUpController pSender)
    {

    }

    protected override GameObject SetUpGameObject()
    {
        // Uses the same prefab path as NeedMoreStarsPopUp, so both popups share one layout of
        // children.
        var popUpCashedObj = Resources.Load(DEFAULT_POPUP_ANIMATION_PATH) as GameObject;
        
        var popUpInstantiatedObj = Object.Instantiate(
            popUpCashedObj, _startPosition, Quaternion.identity) as GameObject;

        if (popUpInstantiatedObj)
        {
            popUpInstantiatedObj.name = "pb_alert_popup";
            _popupAnimation = popUpInstantiatedObj.GetComponent<BELVONIAAnimatedSprite>();
            // The animation starts hidden, and nothing in this class makes it visible.
            _popupAnimation.IsVisible = false;

            // Find takes slash-separated paths, so the two text lookups reach children nested
            // under pop_up.
            var closeButtonObj = popUpInstantiatedObj.transform.Find(CLOSE_BUTTON_CHILD).gameObject;
            var headerTextObject = popUpInstantiatedObj.transform.Find(HEADER_TEXT_CHILD).gameObject;
            var subtitleTextObject = popUpInstantiatedObj.transform.Find(SUBTITLE_TEXT_CHILD).gameObject;

            if (closeButtonObj)
            {
               var closeButton = closeButtonObj.GetComponent<FPLUIAnimatedButton>();

                if (closeButton)
                {
                    // Assignment replaces any handler already on OnClick rather than adding to it.
                    closeButton.OnClick = OnCloseClick;
                }
            }
            else if (LogManager.AllowsLog())
            {
                Debug.LogWarning("Couldn't find close button on AlertPopup");
            }

            if (headerTextObject)
            {
                var popUpTextObject = headerTextObject.GetComponent<BELVONIAText>();
                popUpTextObject.Text = _popupText;
            }
            else if (LogManager.AllowsLog())
            {
                Debug.LogWarning("Couldn't find text on AlertPopup");
            }

            // With no additional text, the subtitle keeps whatever text the prefab already holds.
            if (subtitleTextObject && _additionalText != null)
            {
                var additionalTextObject = subtitleTextObject.GetComponent<BELVONIAText>();
                additionalTextObject.Text = _additionalText;
            }
        }

        return popUpInstantiatedObj;
    }
}
