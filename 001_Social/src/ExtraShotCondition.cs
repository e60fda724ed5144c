/// <summary>
/// Extra-shot conditions, with Restarts at 0 and Unknown last.
/// </summary>
public enum ExtraShotCondition
{
	Restarts = 0,
	Failures,
	LessThan3Stars,
	Unknown
}
