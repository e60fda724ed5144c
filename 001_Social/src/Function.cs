/// <summary>
/// Single-input float function evaluated at a given x.
/// </summary>
public interface Function
{
	float Evaluate( float pX );
}
