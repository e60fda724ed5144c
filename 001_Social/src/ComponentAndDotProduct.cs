/// <summary>
/// Pairs a selectable component with a float dot product.
/// </summary>
public struct ComponentAndDotProduct
{
	public SelectableComponent SComponent;
	public float DotProduct;
};
