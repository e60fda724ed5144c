/// <summary>
/// A timeline command run when playback reaches a frame: stop, or jump to goToFrame and play or
/// stop.
/// </summary>
public sealed class BELVONIAKeyFrameAction
{
    public enum ActionTypes
    {
        Stop,
        GotoAndPlay,
        GotoAndStop
    }

    public BELVONIAKeyFrameAction.ActionTypes type;
    public int goToFrame;

    public BELVONIAKeyFrameAction(BELVONIAKeyFrameAction.ActionTypes type, int goToFrame)
    {
        this.type = type;
        this.goToFrame = goToFrame;
    }
}
