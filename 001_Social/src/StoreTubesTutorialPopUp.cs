/*
 * Builds the store popup that explains tubes. It loads a prefab from Resources, instantiates it at
 * a fixed position, and connects its back button to the base popup's close handler. The base
 * GenericPopUp drives the animation using the intro, idle and outro labels returned here. The
 * constructor passes empty strings to the base class.
 */
using UnityEngine;

/**
 * This popup is just used in the store to explain the tubes
 **/
public class StoreTubesTutorialPopUp : GenericPopUp 
{
    private const string DEFAULT_POPUP_ANIMATION_PATH = "prefabs/arcade/pb_storemessage_popup_animation_pf";
    private const string BACK_BUTTON_CHILD            = "back_button";
    private const string POP_UP_CHILD                 = "pop_up";
    private const string HEADER_TEXT_CHILD            = "header_text_ref";
    private const string SUBTITLE_TEXT_CHILD          = "subtitle_text_ref";
    private const string TEXT_CHILD                   = "text";

    private const string INTRO_LABEL = "start";
    private const string IDLE_LABEL  = "idle";
    private const string OUTRO_LABEL = "end_start";
    
    /// <summary>
    /// The negative z value places the popup nearer the camera along the z axis than objects at z
    /// 0.
    /// </summary>
    private Vector3 _startPosition   = new Vector3(0F, 0F, -5.5F);
    
    public StoreTubesTutorialPopUp() : base(string.Empty, string.Empty)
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
    /// Overridden empty, so reaching the idle state starts no extra behaviour.
    /// </summary>
    public override void IdleStateStarted(GenericPopUpController pSender) { }

    /// <summary>
    /// Returns null if the prefab could not be instantiated. When it exists, the animated sprite is
    /// stored in _popupAnimation for the base class's label-driven animation.
    /// </summary>
    protected override GameObject SetUpGameObject()
    {
        GameObject template            = Resources.Load(DEFAULT_POPUP_ANIMATION_PATH) as GameObject;
        GameObject defaultPopUp        = GameObject.Instantiate(template, _startPosition, Quaternion.identity) as GameObject;

        if (defaultPopUp)
        {
            defaultPopUp.name          = "tubes_tutorial_popup";
            _popupAnimation            = defaultPopUp.GetComponent<BELVONIAAnimatedSprite>();

            GameObject backButton      = defaultPopUp.transform.FindChild(BACK_BUTTON_CHILD).gameObject;
            
            if (backButton)
            {
                FPLUIAnimatedButton back = backButton.GetComponent<FPLUIAnimatedButton>();
                
                if (back)
                {
                    // Plain assignment replaces any handler already set on the button, so closing
                    // calls only OnCloseClick.
                    back.OnClick       = OnCloseClick;
                }
                else if (LogManager.AllowsLog()) Debug.LogError("NO CLOSE!");
            }
            else if (LogManager.AllowsLog()) Debug.LogWarning("Couldn't find close button on StoreTubesTutorialPopUp");
        }
        
        return defaultPopUp;
    }
}
