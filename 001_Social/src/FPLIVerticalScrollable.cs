/// <summary>
/// Vertical scroll toggle with a settable scroll percentage.
/// </summary>
public interface FPLIVerticalScrollable{
    bool IsVerticalScrollEnabled{ get; }

    float VerticalScrollPercentage{ get; set; }
}
