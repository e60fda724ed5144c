/*
 * Shows the player's coin balance in a corner label and redraws it each time the inventory reports
 * a change in the balance.
 */
using UnityEngine;

public class CoinsCornerPanel : MonoBehaviour
{
    public BELVONIAText coinsLabel;

    public FPLUIAnimatedButton buyCoinsButton;

    void Start()
    {
        UpdateCoins ();
        InventoryManager.Singleton.coinBalanceChanged += UpdateCoins;
    }

    void OnDestroy ()
    {
        buyCoinsButton.OnClick = null;
  
        // Unsubscribed so the singleton stops calling into a destroyed panel.
        InventoryManager.Singleton.coinBalanceChanged -= UpdateCoins;
    }

    public void UpdateCoins ()
    {
        int coins = (int)InventoryManager.Singleton.GetPlayerCoins();

        float labelScale = 1f;
        // Larger balances shrink the label: 50,000 uses 0.8, 500,000 uses 0.7 and 2,000,000 uses
        // 0.6.
        if (coins < 100000)
        {
            labelScale = 0.8f;
        }
        else if (coins < 1000000)
        {
            labelScale = 0.7f;
        }
        else
        {
            labelScale = 0.6f;
        }
        coinsLabel.transform.localScale = Vector3.one * labelScale;

        coinsLabel.Text = coins.ToString("N0");
    }
}
