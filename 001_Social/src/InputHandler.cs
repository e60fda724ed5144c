/// <summary>
/// Receives key up and key down as int codes, float motion for each axis including hat, Z and RZ,
/// and a late-update hook.
/// </summary>
public interface InputHandler
{
    void HandleKeyUp( int key );
    void HandleKeyDown( int key );
    void HandleXMotion ( float motion );
    void HandleYMotion ( float motion );
    void HandleXHatMotion ( float motion );
    void HandleYHatMotion ( float motion );
    void HandleZMotion ( float motion );
    void HandleRZMotion ( float motion );
    void OnLateUpdate();
}
