/*
 * Runs a rotating discount shop of three clothing slots (common, rare and legend), each filled
 * with an item drawn relative to the player's level and priced at one shared discount percent.
 * Init rolls the percent and picks the items, then writes the percent and each slot's item type
 * and ID to PlayerPrefs. Awake reads the percent back, and Reload rebuilds the slots from those
 * same keys, so a rolled shop survives a restart. Both paths add placed items to DontgetItems, and
 * Init checks that list so one item cannot fill two slots.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Gameplay;
using DG.Tweening;

public class SaleOFFShop : MonoBehaviour {
    #region Properties
    [Header("Items")]
    /// <summary>
    /// List All items will be become SaleOFF items
    /// </summary>
    public SaleOFFItems CommonItems, RareItems, LegendItems;

    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened shop.
    /// </summary>
    public static SaleOFFShop Instance;

    [Header("Config")]
    public Text UINameShop;
    public Text UILableSaleOFF;

    /// <summary>
    /// Discount percent shown on the label and passed to every slot; it stays 0 until Init rolls
    /// one or Awake reads a saved value.
    /// </summary>
    protected int saleOFF = 0;
    /// <summary>
    /// Discount choices for Init. Random.Range with int bounds excludes the upper bound, so each of
    /// the three entries can be picked.
    /// </summary>
    protected int[] valueRandom = new int[] { 5, 10, 15 };

    protected Dictionary<string, string> ItemsSave = new Dictionary<string, string>();
    #endregion

    /// <summary>
    /// Items already placed in a slot. Init skips any item found here, so the three tiers end up
    /// with different items.
    /// </summary>
    List<ClothShopItem> DontgetItems = new List<ClothShopItem>();

    #region Function MonoBehavior
    void Awake()
    {
        Instance = this;
        //Get saved shop
        saleOFF = PlayerPrefs.GetInt("[SALEOFF]Value");
        // Rebuilds the slots right away from the saved keys, before OnEnable refreshes the labels.
        Reload();
    }

    private void OnEnable()
    {
        UpdateLanguage();
    }

    #endregion
    #region Functions
    public void UpdateLanguage()
    {
        // For example, a saleOFF of 10 shows as "10%".
        UILableSaleOFF.text = string.Format("{0}%", saleOFF);
        UINameShop.text = Singleton<GameText>.Instance.TEXT_TITLE_SALEOFF;
        UINameShop.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        UILableSaleOFF.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
    }

    /// <summary>
    /// Reload this instance from the saved shop data
    /// </summary>
    public void Reload()
    {
        #region COMMON
        // No saved common type means Init has never stored a shop, so all three slots are left as
        // they are.
        if (!PlayerPrefs.HasKey("[CommonTypeClothes]Type"))
        {
            return;
        }
        ClothShopItem saleOFFitems = null;
        string typeCommon = PlayerPrefs.GetString("[CommonTypeClothes]Type");
        // The saved strings are the upper-case forms Init writes; a string matching none of the
        // four cases keeps Hat here.
        DressingRoomBehaviour.TypeItem typeitemsCommon = DressingRoomBehaviour.TypeItem.Hat;
        switch (typeCommon)
        {
            case "HAT":
                typeitemsCommon = DressingRoomBehaviour.TypeItem.Hat;
                break;
            case "FACE":
                typeitemsCommon = DressingRoomBehaviour.TypeItem.Face;
                break;
            case "SHIRT":
                typeitemsCommon = DressingRoomBehaviour.TypeItem.Shirt;
                break;
            case "WING":
                typeitemsCommon = DressingRoomBehaviour.TypeItem.Wing;
                break;
        }
        // Looks up the item by its saved ID within the resolved type; a null result leaves the
        // common slot untouched.
        saleOFFitems = Singleton<DressingRoomBehaviour>.Instance.GetItemWithID(PlayerPrefs.GetString("[CommonIDClothes]ID"), typeitemsCommon);
        if (!object.ReferenceEquals(saleOFFitems, null))
        {
            DontgetItems.Add(saleOFFitems);
            CommonItems.InitItem(saleOFFitems, saleOFF);
        }
        #endregion
        #region RARE
        string typeRare = PlayerPrefs.GetString("[RareTypeClothes]Type");
        // Starts from the common slot's type, so an unmatched or absent rare type string reuses
        // that type for the lookup.
        DressingRoomBehaviour.TypeItem typeitemsRare = typeitemsCommon;
        switch (typeRare)
        {
            case "HAT":
                typeitemsRare = DressingRoomBehaviour.TypeItem.Hat;
                break;
            case "FACE":
                typeitemsRare = DressingRoomBehaviour.TypeItem.Face;
                break;
            case "SHIRT":
                typeitemsRare = DressingRoomBehaviour.TypeItem.Shirt;
                break;
            case "WING":
                typeitemsRare = DressingRoomBehaviour.TypeItem.Wing;
                break;
        }
        saleOFFitems = Singleton<DressingRoomBehaviour>.Instance.GetItemWithID(PlayerPrefs.GetString("[RareIDClothes]ID"), typeitemsRare);
        if (!object.ReferenceEquals(saleOFFitems, null))
        {
            DontgetItems.Add(saleOFFitems);
            RareItems.InitItem(saleOFFitems, saleOFF);
        }
        #endregion
        #region LENGENDS
        string typeLengend = PlayerPrefs.GetString("[LengedTypeClothes]Type");
        // Starts from the rare slot's type, so an unmatched legend type string falls back the same
        // way.
        DressingRoomBehaviour.TypeItem typeitemsLengend = typeitemsRare;
        switch (typeLengend)
        {
            case "HAT":
                typeitemsLengend = DressingRoomBehaviour.TypeItem.Hat;
                break;
            case "FACE":
                typeitemsLengend = DressingRoomBehaviour.TypeItem.Face;
                break;
            case "SHIRT":
                typeitemsLengend = DressingRoomBehaviour.TypeItem.Shirt;
                break;
            case "WING":
                typeitemsLengend = DressingRoomBehaviour.TypeItem.Wing;
                break;
        }
        saleOFFitems = Singleton<DressingRoomBehaviour>.Instance.GetItemWithID(PlayerPrefs.GetString("[LengendIDClothes]ID"), typeitemsLengend);
        if (!object.ReferenceEquals(saleOFFitems, null))
        {
            DontgetItems.Add(saleOFFitems);
            LegendItems.InitItem(saleOFFitems, saleOFF);
        }
        #endregion
    }

    /// <summary>
    /// Init this instance. call from background
    /// </summary>
    public void Init()
    {
        // Picks 5, 10 or 15 at random and stores it at once so Awake can restore it on the next
        // launch.
        saleOFF = valueRandom[Random.Range(0, valueRandom.Length)];
        PlayerPrefs.SetInt("[SALEOFF]Value", saleOFF);
        UpdateLanguage();

        bool IsBumberMode = PlayerDataManager.Instance.Current.Level >= 11;
        //Local level
        int levelUser = PlayerDataManager.Instance.Current.Level;

        // Cleared first so items recorded by Reload or an earlier Init do not block this pass.
        DontgetItems.Clear();
        // Shared by the three tier blocks. Each block sets it back to null when done, which is
        // what lets the next block's loop start.
        ClothShopItem clothes = null;

        #region Common items
        //Get List items smaller level
        List<ClothShopItem> items = Singleton<DressingRoomBehaviour>.Instance.GetRandomItems(levelUser, DressingRoomBehaviour.GetValue.Smaller);
        // A null list skips the common slot entirely, leaving its shown item and saved keys as
        // they were.
        if (!object.ReferenceEquals(items, null))
        {
            // Draws until it finds an unused item, dropping each used one from the candidates. For
            // example, with [A, B, C] and B used, drawing B leaves [A, C], and a later draw of A
            // ends the loop. If every candidate was used, the list empties and clothes stays null.
            while (clothes == null && items.Count > 0)
            {
                //Get And check is item not select
                clothes = items[Random.Range(0, items.Count)];
                if (DontgetItems.Contains(clothes))
                {
                    items.Remove(clothes);
                    clothes = null;
                }
                if (items.Count == 0 || clothes != null) break;
            }

            if (clothes != null)
            {
                // Stores the upper-case form Reload's switch expects. An mType outside these four
                // writes no type, so the previously saved type string stays next to the new ID.
                switch (clothes.mType)
                {
                    case "Hat":
                        PlayerPrefs.SetString("[CommonTypeClothes]Type", "HAT");
                        break;
                    case "Face":
                        PlayerPrefs.SetString("[CommonTypeClothes]Type", "FACE");
                        break;
                    case "Shirt":
                        PlayerPrefs.SetString("[CommonTypeClothes]Type", "SHIRT");
                        break;
                    case "Wing":
                        PlayerPrefs.SetString("[CommonTypeClothes]Type", "WING");
                        break;
                }
                items.Remove(clothes);
                PlayerPrefs.SetString("[CommonIDClothes]ID", clothes.mID);
                // Recorded so the rare and legend draws skip it.
                DontgetItems.Add(clothes);
                CommonItems.InitItem(clothes, saleOFF);
                clothes = null;
            }
        }
        #endregion
        #region Rare items
        //Get List items same level
        items = Singleton<DressingRoomBehaviour>.Instance.GetRandomItems(levelUser, DressingRoomBehaviour.GetValue.Equal);
        if (!object.ReferenceEquals(items, null))
        {
            while (clothes == null && items.Count > 0)
            {
                //Get And check is item not select
                clothes = items[Random.Range(0, items.Count)];
                if (DontgetItems.Contains(clothes))
                {
                    items.Remove(clothes);
                    clothes = null;
                }
                if (items.Count == 0 || clothes != null) break;
            }
            // A null clothes here means every same-level candidate was already used, so the rare
            // slot keeps its old item.
            if (clothes != null)
            {
                switch (clothes.mType)
                {
                    case "Hat":
                        PlayerPrefs.SetString("[RareTypeClothes]Type", "HAT");
                        break;
                    case "Face":
                        PlayerPrefs.SetString("[RareTypeClothes]Type", "FACE");
                        break;
                    case "Shirt":
                        PlayerPrefs.SetString("[RareTypeClothes]Type", "SHIRT");
                        break;
                    case "Wing":
                        PlayerPrefs.SetString("[RareTypeClothes]Type", "WING");
                        break;
                }
                items.Remove(clothes);
                PlayerPrefs.SetString("[RareIDClothes]ID", clothes.mID);
                DontgetItems.Add(clothes);
                RareItems.InitItem(clothes, saleOFF);
                clothes = null;
            }
        }
        #endregion
        #region Legend items
        //Get List items bigger level
        items = Singleton<DressingRoomBehaviour>.Instance.GetRandomItems(levelUser, DressingRoomBehaviour.GetValue.Bigger);
        if (!object.ReferenceEquals(items, null))
        {
            while (clothes == null && items.Count > 0)
            {
                //Get And check is item not select
                clothes = items[Random.Range(0, items.Count)];
                if (DontgetItems.Contains(clothes))
                {
                    items.Remove(clothes);
                    clothes = null;
                }
                if (items.Count == 0 || clothes != null) break;
            }

            // These legend keys are the same ones Reload reads back for its legend slot.
            if (clothes != null)
            {
                switch (clothes.mType)
                {
                    case "Hat":
                        PlayerPrefs.SetString("[LengedTypeClothes]Type", "HAT");
                        break;
                    case "Face":
                        PlayerPrefs.SetString("[LengedTypeClothes]Type", "FACE");
                        break;
                    case "Shirt":
                        PlayerPrefs.SetString("[LengedTypeClothes]Type", "SHIRT");
                        break;
                    case "Wing":
                        PlayerPrefs.SetString("[LengedTypeClothes]Type", "WING");
                        break;
                }
                items.Remove(clothes);
                PlayerPrefs.SetString("[LengendIDClothes]ID", clothes.mID);
                DontgetItems.Add(clothes);
                LegendItems.InitItem(clothes, saleOFF);
                clothes = null;
            }
        }
        #endregion
    }

    #endregion
}
