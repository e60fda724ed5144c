/*
 * Builds the need-more-stars popup: it loads the prefab from Resources, places it at z = -5.5 and
 * hides its animation. It then finds the back button, header text and subtitle text by walking
 * named children one level at a time. The close button gets OnCloseClick, the header shows the
 * main text, and the subtitle shows the additional text when one was given.
 */
using UnityEngine;

public class NeedMoreStarsPopUp : GenericPopUp
{
    private const string DEFAULT_POPUP_ANIMATION_PATH
        = "prefabs/arcade/pb_generic_popup_morestars_animation_pf";

    private const string BACK_BUTTON_CHILD = "back_button";
    private const string POP_UP_CHILD = "pop_up";
    private const string HEADER_TEXT_CHILD = "header_text_ref";
    private const string SUBTITLE_TEXT_CHILD = "subtitle_text_ref";
    private const string TEXT_CHILD = "text";

    private const string INTRO_LABEL = "start";
    private const string IDLE_LABEL = "idle";
    private const string OUTRO_LABEL = "end_start";

    /// <summary>
    /// Sits half a unit further along z than AlertPopup, which loads the same prefab.
    /// </summary>
    private Vector3 _startPosition = new Vector3(0f, 0f, -5.5f);

    public NeedMoreStarsPopUp(string popupText, string additionalText = null)
        : base(popupText, additionalText)
    {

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
        var popUpInstantiatedObj = Object.Instantiate(
            popUpCashedObj, _startPosition, Quaternion.identity) as GameObject;

        if (popUpInstantiatedObj)
        {
            // Named differently from AlertPopup's instance of the same prefab.
            popUpInstantiatedObj.name = "pb_popup";
            _popupAnimation = popUpInstantiatedObj.GetComponent<BELVONIAAnimatedSprite>();
            // Starts hidden; this class never shows it.
            _popupAnimation.IsVisible = false;

            var closeButtonObj = popUpInstantiatedObj.transform.FindChild(
                BACK_BUTTON_CHILD).gameObject;
            // Each FindChild step goes one level down: pop_up, then header_text_ref or
            // subtitle_text_ref, then text. These are the same targets AlertPopup reaches with
            // slash paths.
            var headerTextObject = popUpInstantiatedObj.transform.FindChild(POP_UP_CHILD)
                .FindChild(HEADER_TEXT_CHILD).FindChild(TEXT_CHILD).gameObject;
            var subtitleTextObject = popUpInstantiatedObj.transform.FindChild(POP_UP_CHILD)
                .FindChild(SUBTITLE_TEXT_CHILD).FindChild(TEXT_CHILD).gameObject;

            if (closeButtonObj)
            {
                var closeButton = closeButtonObj.GetComponent<FPLUIAnimatedButton>();

                if (closeButton)
                {
                    // Assignment replaces any existing click handler.
                    closeButton.OnClick = OnCloseClick;
                }
            }
            else if (LogManager.AllowsLog())
            {
                Debug.LogWarning("Couldn't find close button on NeedMoreStarsPopUp");
            }

            if (headerTextObject)
            {
                var popUpTextObject = headerTextObject.GetComponent<BELVONIAText>();
                popUpTextObject.Text = _popupText;
            }
            else if (LogManager.AllowsLog())
            {
                Debug.LogWarning("Couldn't find text on NeedMoreStarsPopUp");
            }

            // Without additional text, the subtitle keeps the prefab's own text.
            if (subtitleTextObject && _additionalText != null)
            {
                var additionalTextObject = subtitleTextObject.GetComponent<BELVONIAText>();
                additionalTextObject.Text = _additionalText;
            }
        }

        return popUpInstantiatedObj;
    }
}
