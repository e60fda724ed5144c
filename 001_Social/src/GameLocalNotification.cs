/// <summary>
/// Notification that schedules itself when Schedule is called.
/// </summary>
public interface GameLocalNotification
{
	void Schedule();
}
