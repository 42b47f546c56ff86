/*
 * Keeps one persistent instance, which registers the product catalogue with BillingService in
 * Awake and stores the localized prices it reports back. Diamond packs and offers are bought
 * through BillingService.Purchase. On success the diamonds or offer items go into PlayerData,
 * which is saved, and the coin and diamond displays of whichever scene is open are refreshed. The
 * purchase is then reported to AnalyticManager with the static source, type and puName tags, which
 * are reset to their defaults afterwards, so callers set them just before buying. A failure shows
 * a sorry alert and hands control back to the shop or the offer dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Billing;

// The game's purchase wrapper over the store's billing: diamond packs and DeltaDNA special offers bought with real money.
public class IAPController : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later copy destroys itself.
    /// </summary>
    public static IAPController Instance;

    // Analytics tags of the next purchase: why the player came to the diamond shop, what kind of purchase, which power-up sent them.
    public static string source = "DIRECT";
    public static string type = "DIAMONDS";
    public static string puName = "NONE";

    const string ID = GameConsts.DEFAULT_PACKAGE_NAME + ".";

    // Diamond packs in shop order: product id, diamonds.
    public static readonly string[] diamondPackIDs = { ID + "diamonds1", ID + "diamonds2", ID + "diamonds3", ID + "diamonds4", ID + "diamonds5" };
    /// <summary>
    /// Paired by index with diamondPackIDs: diamonds3 gives 550.
    /// </summary>
    public static readonly int[] diamondPackAmounts = { 80, 250, 550, 1200, 3000 };
    // Product ids an offer string may carry as its CASH price.
    public static readonly string[] offerIDs = { ID + "offer1", ID + "offer2", ID + "offer3" };
    // Catalogue prices in US dollars (diamond packs, then offers).
    static readonly decimal[] prices = { 0.99m, 2.99m, 4.99m, 9.99m, 19.99m, 0.99m, 2.99m, 4.99m };

    /// <summary>
    /// Empty until the billing callback replaces the whole dictionary.
    /// </summary>
    public Dictionary<string, string> localizedPriceWithID = new Dictionary<string, string>();

    private void Awake()
    {
        // A duplicate returns before it can initialize billing a second time.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        var catalog = new Dictionary<string, decimal>();
        for (int i = 0; i < prices.Length; i++)
        {
            catalog[GetProductID(i)] = prices[i];
        }
        BillingService.Initialize(catalog, localized => localizedPriceWithID = localized);
    }

    static string GetProductID(int index)
    {
        // Example: index 6 is past the five packs, so it maps to offerIDs[1].
        return index < diamondPackIDs.Length ? diamondPackIDs[index] : offerIDs[index - diamondPackIDs.Length];
    }

    static decimal GetPrice(string productId)
    {
        // Linear search; an unknown id gives 0, which is reported as 0 cents.
        for (int i = 0; i < prices.Length; i++)
        {
            if (GetProductID(i) == productId) return prices[i];
        }
        return 0;
    }

    public bool IsOfferID(string productId)
    {
        return Array.IndexOf(offerIDs, productId) >= 0;
    }

    // A diamond pack button of the shop (MoreDiamonds).
    public void BuyDiamonds(string productId)
    {
        // productId must be one of diamondPackIDs; otherwise IndexOf returns -1 and the lookup
        // throws before any purchase starts.
        int diamonds = diamondPackAmounts[Array.IndexOf(diamondPackIDs, productId)];
        BillingService.Purchase(productId, (transactionId, receipt) =>
        {
            PlayerDataManager.Instance.Current.diamond += diamonds;
            PlayerDataManager.Instance.Save();
            RefreshMoney();
            ReportPurchase(productId, diamonds, transactionId, receipt);
            // ReturnToShop runs when the thank-you dialog closes, and also after the failure
            // alert.
            AppManager.ShowDialog(GameConsts.DEFAULT_PREFAB_DIALOG_THANK_YOU, null, ReturnToShop);
        }, reason => ShowFailed(ReturnToShop));
    }

    public void PurchaseSpecialOffer(string productId, string offerName, List<string> items, DialogDDNAOffer dialog)
    {
        BillingService.Purchase(productId, (transactionId, receipt) =>
        {
            // Set just before reporting so that this purchase is logged as OFFER; ReportPurchase
            // then resets it to DIAMONDS.
            type = "OFFER";
            ReportPurchase(productId, 0, transactionId, receipt);
            AddSpecialOfferItems(items, dialog);
            var data = PlayerDataManager.Instance.Current;
            // The logged balances already include the offer items that were just added.
            Singleton<AnalyticManager>.Instance.SetBuyOfferEvents(data.Level, data.diamond, data.coin, offerName);
        }, reason => ShowFailed(() =>
        {
            dialog.BuyByCash.interactable = true;
            dialog.CloseButton.interactable = true;
        }));
    }

    // Gives an offer's items ("TYPE/amount": COIN, DIAMOND, FOOD, PAW, GALLOP, ANGEL), marks the offer bought and closes its dialog.
    public void AddSpecialOfferItems(List<string> items, DialogDDNAOffer dialog)
    {
        PlayerData data = PlayerDataManager.Instance.Current;
        foreach (string item in items)
        {
            // An item such as COIN/500 adds 500 coins. The type is matched ignoring case, entries
            // without a numeric amount are skipped, and unknown types are ignored.
            string[] pair = item.Split('/');
            int amount;
            if (pair.Length < 2 || !int.TryParse(pair[1], out amount)) continue;
            switch (pair[0].ToUpperInvariant())
            {
                case "COIN": data.coin += amount; break;
                case "DIAMOND": data.diamond += amount; break;
                case "FOOD": data.fish += amount; break;
                case "PAW": data.powerupbreak += amount; break;
                case "GALLOP": data.powerupclear += amount; break;
                case "ANGEL": data.powerupdestroy += amount; break;
            }
        }
        dialog.Offer.IsBought = true;
        // Only when this dialog's offer is the same object as GameConsts.TimeOffer is it stored
        // under TimeOffer, so the bought flag is kept after a reload.
        if (GameConsts.TimeOffer == dialog.Offer)
        {
            GameUtils.SaveOffer(dialog.Offer, "TimeOffer");
        }
        PlayerDataManager.Instance.Save();
        RefreshMoney();
        dialog.CloseAfterBuy();
    }

    public static void RefreshMoney()
    {
        // The match-3 HUD takes priority. Otherwise the garden scene also refreshes its food bowl
        // with the current fish count, and the shop is updated whenever it exists.
        if (GameUtils.IsInMatch3Scene())
        {
            MonoSingleton<GameInstanceBehaviour>.Instance.UpdateCoinAndDiamond(true);
        }
        else if (MonoSingleton<SimulationInstanceBehaviour>.Instance != null)
        {
            MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateCoinAndDiamond(true);
            MonoSingleton<SimulationInstanceBehaviour>.Instance.foodBowl.UpdateFoodNumber(PlayerDataManager.Instance.Current.fish);
        }
        if (ShopManager.Instance != null)
        {
            ShopManager.Instance.UpdateCoinsAndDiamonds(true);
        }
    }

    static void ReportPurchase(string productId, int diamonds, string transactionId, string receipt)
    {
        AnalyticManager analytic = Singleton<AnalyticManager>.Instance;
        analytic.SetInAppPurchasedEvent(type, PlayerDataManager.Instance.Current.Level, source, analytic.GetCurrentGardenName(), puName);
        // The price is sent in cents: 4.99 becomes 499.
        analytic.SetTransaction(productId, diamonds, "USD", (int)(GetPrice(productId) * 100), transactionId, receipt);
        // Resets the tags so the next purchase starts from the defaults unless its caller sets
        // them again.
        source = "DIRECT";
        type = "DIAMONDS";
        puName = "NONE";
    }

    static void ShowFailed(Action then)
    {
        // The same action runs for both alert callbacks.
        AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_SORRY, Singleton<GameText>.Instance.TEXT_SORRY_MESSAGE, then, then);
    }

    static void ReturnToShop()
    {
        // Makes the shop the active dialog again only while it is still open.
        if (ShopManager.Instance != null && ShopManager.Instance.IsShopOpening)
        {
            AppManager.mCurrentActiveDialog = ShopManager.Instance;
        }
    }
}
