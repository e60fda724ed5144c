/// <summary>
/// Receives four directional move calls from a top-view controls source.
/// </summary>
public interface ITopViewControlsObserver
{
    void MoveLeft();
    void MoveRight();
    void MoveDown();
    void MoveUp();
}
