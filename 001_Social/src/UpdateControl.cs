/*
 * Holds an update button, a progress bar and an animated sprite set in the inspector, and exposes
 * them read-only.
 */
using UnityEngine;

public class UpdateControl : MonoBehaviour
{
    [SerializeField]
    private FPLUIAnimatedButton _updateButton;
    
    [SerializeField]
    private BELVONIAAnimatedSprite   _animation;
    
    [SerializeField]
    private FPLUIProgressBar    _progressBar;

    public BELVONIAAnimatedSprite AnimatedSprite
    {
        get
        {
            return _animation;
        }
    }

    public FPLUIProgressBar ProgressBar
    {
        get
        {
            return _progressBar;
        }
    }        

    public FPLUIAnimatedButton UpdateButton
    {
        get
        {
            return _updateButton;
        }
    }
    
    /// <summary>
    /// By default plays the "anim" sequence. Passing false jumps to the "download" frame and holds
    /// it.
    /// </summary>
    public void ShowDownloadBar( bool animated = true )
    {
        if( animated )
        {
            _animation.GotoAndPlay( "anim" );
        }
        else
        {
            _animation.GotoAndStop( "download" );
        }
    }    
}
