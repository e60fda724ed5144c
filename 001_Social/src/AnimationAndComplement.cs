/// <summary>
/// Pairs an animation clip name with an optional complement prefab name and a playback sync flag.
/// </summary>
public class AnimationAndComplement
{
    public string animation;
    public string complement;
    public bool synchronize;
}
