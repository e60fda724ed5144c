/// <summary>
/// Listener notified, with no arguments, when a message is ready.
/// </summary>
public interface UIMessageListener
{
    void OnMessageReady ();
}
