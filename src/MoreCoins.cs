/*
 * Sells coin packs for diamonds: Awake binds each buy button to BuyPack with its index, and
 * BuyPack uses that index for the paired entries of diamondCosts and coinAmounts, then updates and
 * saves the balance, reports analytics and refreshes the money display.
 */
using UnityEngine;
using UnityEngine.UI;

// The coin packs section of the shop: coins bought with diamonds.
public class MoreCoins : MonoBehaviour
{
    public static MoreCoins Instance;

    // Analytics tag of the next coin purchase: why the player came short of coins (set by that screen).
    public string source = "DIRECT";

    public Button[] UIBuyButtons;
    public int[] coinAmounts = { 1000, 5500, 12000 };
    public int[] diamondCosts = { 10, 50, 100 };

    private void Awake()
    {
        Instance = this;
        for (int i = 0; i < UIBuyButtons.Length; i++)
        {
            // Copying i gives each listener its own pack index; capturing the loop variable would
            // hand every button the final count.
            int index = i;
            UIBuyButtons[i].onClick.AddListener(() => BuyPack(index));
        }
    }

    private void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }

    public void BuyPack(int index)
    {
        Singleton<SoundController>.Instance.playButtonSound();
        PlayerData data = PlayerDataManager.Instance.Current;
        // The same index picks both arrays, so index 1 costs 50 diamonds and gives 5500 coins.
        int cost = diamondCosts[index];
        if (data.diamond < cost)
        {
            ShopManager.Instance.WarnNotEnoughDiamond("top", GameUtils.IsInMatch3Scene() ? OpenShopTo.Match3Diamonds : OpenShopTo.Diamond);
            return;
        }
        data.diamond -= cost;
        data.coin += coinAmounts[index];
        PlayerDataManager.Instance.Save();
        AnalyticManager analytic = Singleton<AnalyticManager>.Instance;
        analytic.SetDiamondUseEvent(cost, "COIN_PACK", analytic.GetCurrentGardenName(), coinAmounts[index] + " COINS");
        analytic.SetCoinPurchasedEvent(coinAmounts[index].ToString(), data.Level, source, analytic.GetCurrentGardenName());
        // Reset so later purchases are tagged DIRECT unless a screen sets source again.
        source = "DIRECT";
        IAPController.RefreshMoney();
    }
}
