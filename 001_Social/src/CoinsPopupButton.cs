/*
 * Fills one coin-pack button from the purchase data for purchaseId: amount, dollar price, coin
 * animation, frame and sale visuals. Initialize runs on Awake and again from
 * ChangeToFirstCoinPurchase; each time it resets to the silver, no-sale state before any sale is
 * shown. Optional parts are null-checked before use, so a button can lack the frame, the coins
 * animation or the sale graphics.
 */
using UnityEngine;

public class CoinsPopupButton : MonoBehaviour
{
    public BELVONIAText bundleNameLine1;

    public BELVONIAText bundleNameLine2;

    public BELVONIAText amount;

    public BELVONIAText price;

    public BELVONIAText saleDiscount1;

    public BELVONIAText saleDiscount2;

    public PurchasesEnum purchaseId;

    public FPLUIAnimatedButton button;

    public BELVONIAAnimatedSprite coinsAnimation;

    public BELVONIAAnimatedSprite buttonFrame;
  
    [SerializeField] private BELVONIAAnimatedSprite _saleIndicator;
    [SerializeField] private BELVONIAAnimatedSprite _crossedTextAnimation;
    [SerializeField] private BELVONIAText _salePrice;
    [SerializeField] private BELVONIAAnimatedSprite _saleGraphicAnimation;

    /// <summary>
    /// The label the coins animation plays; ChangeToFirstCoinPurchase changes it.
    /// </summary>
    public string animationLabel ="coins1";

    private void GoToDefaultState()
    {
        SetSaleTextAnimationVisible(false);
        SetCrossedTextAnimationVisible(false);

        // The Unity object check is false when the field is unassigned or destroyed.
        if(_salePrice)
        {
            _salePrice.Text = string.Empty;
        }

        ShowSilverFrame ();
        SetSaleGraphicAnimationVisible (false);
    }

    void SetSaleGraphicAnimationVisible (bool visible)
    {
        string visibleString = visible ? "visible" : "hidden";
        if (_saleGraphicAnimation)
        {
            _saleGraphicAnimation.GotoAndStop(visibleString);
        }
    }

    void SetSaleTextAnimationVisible(bool visible)
    {
        string visibleString = visible ? "visible" : "hidden";
        if(_saleIndicator)
        {
            _saleIndicator.GotoAndStop(visibleString);
        }
    }

    void SetCrossedTextAnimationVisible(bool visible)
    {
        string visibleString = visible ? "visible" : "hidden";
        if(_crossedTextAnimation)
        {
            _crossedTextAnimation.GotoAndStop(visibleString);
        }
    }

    void Awake()
    {
        Initialize ();
    }

    public void Initialize()
    {
        // Takes the button from this object, replacing any value set in the inspector.
        button = GetComponent<FPLUIAnimatedButton> ();
        InventoryManager invManager = InventoryManager.Singleton;
        CoinPurchaseData purchaseInfo = invManager.GetCoinPurchaseData (purchaseId);

        amount.Text = purchaseInfo.amount.ToString("N0");
        // The dollar price comes from initialPrice, for example "$4.99".
        price.Text = "$" + purchaseInfo.initialPrice.ToString();
        // Reset before the sale check, so running Initialize again clears earlier sale visuals.
        GoToDefaultState ();

        SetupSalePriceIfAvailable (purchaseInfo);
        SetCoinsFrame (animationLabel);
    }

    public void ChangeToFirstCoinPurchase ()
    {
        purchaseId = PurchasesEnum.FirstCoinPurchase;
        bundleNameLine1.Text = BELVONIALocalizer.LocalizeText ("Txt_123");
        bundleNameLine2.Text = BELVONIALocalizer.LocalizeText ("Txt_124");
        animationLabel = "firstcoins";
        Initialize ();   
        // The gold frame is set after Initialize, since its reset would otherwise turn the frame
        // back to silver.
        ShowGoldFrame ();

    }

    private void ShowSilverFrame ()
    {
        if(buttonFrame != null)
        {
            buttonFrame.GotoAndStop("silver");
        }
    }

    private void ShowGoldFrame ()
    {
        if(buttonFrame != null)
        {
            buttonFrame.GotoAndStop("gold");
        }
    }

    private void SetCoinsFrame (string label)
    {
        if(coinsAnimation != null)
        {
            coinsAnimation.GotoAndPlay(animationLabel);
        }
    }

    void SetupSalePriceIfAvailable (CoinPurchaseData purchaseInfo)
    {
        if (purchaseInfo.onSale)
        {
            SetOnSale(purchaseInfo.salePrice);
        }
    }

    void SetOnSale(float salePrice)
    {
        SetSaleTextAnimationVisible(true);
        SetSaleGraphicAnimationVisible (true);
        SetCrossedTextAnimationVisible(true);
        if(_salePrice)
        {
            _salePrice.Text = "$" + salePrice.ToString();
        }

        if(saleDiscount1 != null  && saleDiscount2 != null)
        {
            CoinPurchaseData purchaseInfo = InventoryManager.Singleton.GetCoinPurchaseData(purchaseId);
            float originalPrice = purchaseInfo.initialPrice;
            // The discount rounds down to tens: a sale price of 0.99 on 1.99 gives 1 - 0.497 =
            // 0.503, which times 10 is 5.03, floored to 5, so "50%".
            float discount = Mathf.Floor((1f- (salePrice/originalPrice))*10f)*10f;
            saleDiscount1.Text = discount + "%";
            saleDiscount2.Text = "Off";
        }
    }

}
