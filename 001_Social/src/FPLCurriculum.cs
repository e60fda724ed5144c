/// <summary>
/// The curriculum a question belongs to; nothing of it is read.
/// </summary>
public class FPLCurriculum
{
}
