/// <summary>
/// Thirteen purchasable items, implicitly valued from 0: coin packs, a crate and two direct
/// purchases.
/// </summary>
public enum PurchasesEnum
{
    SmallCoinPurchaseA,
    SmallCoinPurchaseB,
    SmallCoinPurchaseC,
    BigCoinPurchaseA,
    BigCoinPurchaseB,
    BigCoinPurchaseC,
    BigCoinPurchaseD,
    BigCoinPurchaseE,
    BigCoinPurchaseF,
    CratePurchaseA,
    FirstCoinPurchase,
    UnicornDirectPurchase,
    MagnetDirectPurchase
}
