/// <summary>
/// Horizontal scroll toggle with a settable scroll percentage.
/// </summary>
public interface FPLIHorizontalScrollable{
    bool IsHorizontalScrollEnabled{ get; }

    float HorizontalScrollPercentage{ get; set;}
}
