/*
 * Store tile for one boost: assigning boostData sets the icon frame and the amount label. The
 * label is refreshed again whenever the inventory raises boostAmountChanged, which is subscribed
 * in Start and removed in OnDestroy.
 */
using UnityEngine;

public class NewBoostItem : MonoBehaviour {

	public BoostStoreData _boostData;

	public BoostStoreData boostData
	{
		get{return _boostData;}
		set
		{
			_boostData = value;
			UpdateIcon();
			UpdateBoostAmount();
		}
	}
	
	public BELVONIAText amountLabel;

	public BELVONIAAnimatedSprite animation;

	public FPLUIAnimatedButton button;

	public string type;

	public BELVONIASprite labelContainer;

    private Color _enabledColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);

    private Color _disabledColor = new Color(0.27f, 0.27f, 0.27f, 0.5f);
	
	private void Awake()
	{
		button = GetComponent<FPLUIAnimatedButton>();
	}

    private void Start()
    {
        InventoryManager.Singleton.boostAmountChanged += UpdateBoostAmount;
    }

    private void OnDestroy() {
        if (button != null) {
            button.OnClick = null;
        }

        InventoryManager.Singleton.boostAmountChanged -= UpdateBoostAmount;
    }

	public void UpdateIcon()
	{
		animation.GotoAndStop(boostData.iconName);
	}
	
	public void UpdateBoostAmount()
	{
		// Compares the count as text, so any count other than 0 shows "x" plus the number, for
		// example 3 gives "x3", and zero clears the label.
		if(BoostAmount().ToString() != "0"){
			amountLabel.Text = "x" + BoostAmount().ToString();
			labelContainer.gameObject.layer = 19; //White
		} else {
			amountLabel.Text = string.Empty;
			labelContainer.gameObject.layer = 29; //Grey
		}
	}

	public void DisabelTextColor()
    {
        amountLabel.Color = _disabledColor;
    }

    public void EnableTextColor()
    {
       amountLabel.Color = _enabledColor;
    }

	private int BoostAmount()
	{
		// Looked up fresh on each call, so the label matches the inventory at refresh time.
		return InventoryManager.Singleton.GetBoostAmount(boostData.id);
	}	

    
}
