using System.Collections.Generic;
using UnityEngine;

// The toys tab of the shop: one Item_Slot a toy of the featured shop config.
public class ToyShop : MonoBehaviour
{
    public static ToyShop Instance;

    public Item_Slot slotPrefab;
    public Transform content;

    private List<Item_Slot> slots;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        Load();
    }

    private void Load()
    {
        if (slots != null) return;
        slots = new List<Item_Slot>();
        foreach (ShopItemProperty toy in GameModel.Instance.featuredShopConfig)
        {
            if (toy.FeaturedType != FeaturedType.Toy) continue;
            Item_Slot slot = Instantiate(slotPrefab, content);
            EnumCurrency currency = toy.Currency == "gold" ? EnumCurrency.Gold : EnumCurrency.Diamonds;
            slot.Init(new ItemProperties(toy.Name, toy.Id, toy.Cost, toy.UnlockLevel, FeaturedType.Toy, currency), "prefabs/simulation/ware/effect/" + toy.Id);
            slots.Add(slot);
        }
    }

    private void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }

    // Opens the buy pop-up of toy id (a daily mission's action).
    public void ShowItemDetail(string id)
    {
        Load();
        Item_Slot slot = slots.Find(s => s.ItemId == id);
        if (slot != null)
        {
            slot.BuyingTheItem();
        }
    }
}
