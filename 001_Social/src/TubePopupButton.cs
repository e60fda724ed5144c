using UnityEngine;

/// <summary>
/// A tube purchase button in a pop-up, showing amount, price and tube icon taken from
/// InventoryManager.
/// </summary>
public class TubePopupButton : MonoBehaviour
{
    public BELVONIAText amount;
    public BELVONIAText price;

    public PurchasesEnum purchaseId;

    public FPLUIAnimatedButton button;

    public Character.POWERUPS_TYPE boostType;
    public BELVONIAAnimatedSprite tubeSprite;
    public BELVONIAAnimatedSprite buttonFrame;

    // Often used instead of _crossedTextAnimation.gameObject.SetActive(true/false).
    // We don't use prefab activation, because prefab gets created in the runtime,
    // when in the edit mode, we usually work in 2D mode too, so we can't see that object.
    [SerializeField]
    private BELVONIAAnimatedSprite _saleIndicator;

    [SerializeField]
    private BELVONIAAnimatedSprite _crossedTextAnimation;
    
    public void Initialize()
    {
        button = GetComponent<FPLUIAnimatedButton>();

        InventoryManager inventoryManager = InventoryManager.Singleton;
        CoinPurchaseData purchaseData = inventoryManager.GetCoinPurchaseData(purchaseId);

        // N0 groups thousands with no decimals. For example, 1500 shows as "x1,500".
        amount.Text = "x" + purchaseData.amount.ToString("N0");
        price.Text = "$" + purchaseData.initialPrice.ToString();

        // Reset to hidden on each Initialize. The null check allows prefabs that lack the
        // crossed-text sprite.
        SetCrossedTextAnimationVisible(false);

        BoostStoreData boost = InventoryManager.Singleton.GetBoost(boostType);        
        tubeSprite.GotoAndStop(boost.iconName);

    }

    public void ShowGoldFrame()
    {
        buttonFrame.GotoAndStop("gold");
    }

    public void ShowSilverFrame()
    {
        buttonFrame.GotoAndStop("silver");
    }

    private void SetCrossedTextAnimationVisible(bool visible)
    {
        string animationLabel = visible ? "visible" : "hidden";

        if (_crossedTextAnimation)
        {
            _crossedTextAnimation.GotoAndStop(animationLabel);
        }
    }
}
