/// <summary>
/// Window purpose: Open or Save, valued 0 and 1.
/// </summary>
internal enum WindowType
{
    Open,
    Save
}
