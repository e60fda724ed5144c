/// <summary>
/// Adds no overrides, so Prepare and Execute keep the throwing base versions.
/// </summary>
public class StorekitPurchase : Purchase
{
}
