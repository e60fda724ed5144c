/// <summary>
/// Four ambient settings: CLOUDS is fixed at 0, and the rest follow in order.
/// </summary>
public enum Ambients {
	CLOUDS = 0,
	NIGHT,
	GREEN,
	DAWN
};
