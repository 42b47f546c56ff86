using UnityEngine;
using UnityEngine.UI;

// The diamond packs section of the shop: one buy button a pack (IAPController.diamondPackIDs order), priced by the store.
public class MoreDiamonds : MonoBehaviour
{
    public static MoreDiamonds Instance;

    public Button[] UIBuyButtons;
    public Text[] UIPrices;
    public Text[] UIAmounts;

    private void Awake()
    {
        Instance = this;
        for (int i = 0; i < UIBuyButtons.Length; i++)
        {
            int index = i;
            UIBuyButtons[i].onClick.AddListener(() => BuyPack(index));
        }
        CompleteAction();
    }

    private void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }

    // Shows each pack's diamonds and localized price (ShopManager calls it whenever the shop opens, Awake the first time).
    public void CompleteAction()
    {
        for (int i = 0; i < UIPrices.Length && i < IAPController.diamondPackIDs.Length; i++)
        {
            string price;
            IAPController.Instance.localizedPriceWithID.TryGetValue(IAPController.diamondPackIDs[i], out price);
            UIPrices[i].text = price;
            UIAmounts[i].text = IAPController.diamondPackAmounts[i].ToString();
        }
    }

    public void BuyPack(int index)
    {
        Singleton<SoundController>.Instance.playButtonSound();
        IAPController.Instance.BuyDiamonds(IAPController.diamondPackIDs[index]);
    }
}
