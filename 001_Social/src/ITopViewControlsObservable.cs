/// <summary>
/// Subject that registers and unregisters top-view observers and reports orientation as a float.
/// </summary>
public interface ITopViewControlsObservable
{    
	void AddObserver(ITopViewControlsObserver observer);
	void RemoveObserver(ITopViewControlsObserver observer);
    float GetOrientation();
}
