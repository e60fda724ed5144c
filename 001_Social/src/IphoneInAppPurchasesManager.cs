/// <summary>
/// Reports AppStore as its store name; purchase requests reach the inherited empty GetPurchase.
/// </summary>
public class IphoneInAppPurchasesManager : PurchasesManager
{
	public override string StoreName()
	{
		return "AppStore";
	}
}
