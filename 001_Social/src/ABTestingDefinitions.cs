/// <summary>
/// Names the configuration pack used when no A/B test applies.
/// </summary>
public class ABTestingDefinitions
{
    /// <summary>
    /// This is the default "configuration pack" used when there is not an AB testing configuration
    /// </summary>
    public const string DEFAULT_CONFIGURATION_PACK_KEY = "default_pack";
}
