/// <summary>
/// Kinds of drag: column, window, or window scaler.
/// </summary>
internal enum DragType
{
    Column,
    Window,
    WindowScaler
}
