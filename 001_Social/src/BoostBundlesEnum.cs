/// <summary>
/// Three boost bundle identifiers, implicitly valued 0 to 2.
/// </summary>
public enum BoostBundlesEnum
{
    BundleA,
    BundleB,
    BundleC
}
