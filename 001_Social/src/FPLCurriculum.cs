/// <summary>
/// The curriculum a question belongs to; nothing of it is read yet.
/// </summary>
public class FPLCurriculum
{
}
