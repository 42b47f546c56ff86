/*
 * Builds a shop panel of clothing slots from item configs and sends slot picks to the dressing
 * room. Load turns the configs into items, sorts them with ClothShopItemBasedComparer, then calls
 * LazyLoad in batches until every item has an instantiated slot under content. Each batch ends
 * with UpdateOwnedFirst, which moves owned and selected slots to the front. Match-three-only slots
 * are kept in a second list and start hidden until owned or matched to the current dressing-room
 * slot. ShowItem and ShowItems update the name, price tag, preview and current slot through the
 * DressingRoomBehaviour singleton.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DG.Tweening;
using PrefferAuto;
using System.Linq;
public class ClothShopPanelLoader : MonoBehaviour
{
    /// <summary>
    /// Batch size for LazyLoad; 250 items load as batches of 100, 100 and 50.
    /// </summary>
    private int numOfItemLoadAtSameTime = 100;

    public ShopType type;
    public RectTransform content;
    public Text itemName;
    public Button btnUndress;

    [HideInInspector]
    public List<ClothShopItem> listClothItem;

    public List<ClothShopSlot> listClothSlot;

    public List<ClothShopSlot> listClothSlotMatchThree;

    /// <summary>
    /// Exclusive end index of the batch being built.
    /// </summary>
    private int nextIndexToPreload;

    /// <summary>
    /// Count of items that already have slots, which is also the index of the next item to build.
    /// </summary>
    private int currentIndexItemLoaded;

    private Text txtUndress;

    void Start()
    {
    }

    /// <summary>
    /// The string parameter type hides the ShopType field type inside this method, so comparisons
    /// here use the string.
    /// </summary>
    public void Load(ShopItemProperty[] configs, string type)
    {
        listClothItem = new List<ClothShopItem>();
        listClothSlot = new List<ClothShopSlot>();
        listClothSlotMatchThree = new List<ClothShopSlot>();

        foreach (var item in configs)
        {
            // Featured configs are skipped unless the string argument is exactly "Featured".
            if(item.Featured  && type != "Featured")
            {
                continue;
            }
            ClothShopItem clothShopItem = new ClothShopItem();
            clothShopItem.mCurrency = item.Currency;
            clothShopItem.mCost = item.Cost;
            clothShopItem.mID = item.Id;
            clothShopItem.mName = item.Name;
            clothShopItem.mType = item.Type.ToString();
            clothShopItem.mRate = (ShopItemRare)item.Rare;
            clothShopItem.mWingType = item.WingType;
            clothShopItem.mUnlockLevel = item.UnlockLevel;
            clothShopItem.mFeaturedType = item.FeaturedType;
            clothShopItem.isFeaturedItem = item.IsFeaturedItem;
            clothShopItem.Featured = item.Featured;
			clothShopItem.available = item.Available;

            listClothItem.Add(clothShopItem);
        }
        // Sorting happens before any slot is built, so mIndex and the sibling order follow the
        // comparer.
        var cloth_comparison = new ClothShopItemBasedComparer();
        listClothItem.Sort(cloth_comparison);
        // Each LazyLoad call advances currentIndexItemLoaded by up to numOfItemLoadAtSameTime, so
        // this loop ends once every item has a slot.
        while (currentIndexItemLoaded < listClothItem.Count)
        {
            LazyLoad(type);
        }
    }

    private void LazyLoad(string type)
    {
        if (currentIndexItemLoaded == listClothItem.Count)
        {
            return;
        }
        nextIndexToPreload = currentIndexItemLoaded + numOfItemLoadAtSameTime;
        // Clamp to the list end, e.g. 200 loaded of 250 gives 300, cut to 250.
        if (nextIndexToPreload > listClothItem.Count)
        {
            nextIndexToPreload = listClothItem.Count;
        }
        ClothShopItem i_item;
        ClothShopSlot i_clothShopSlot;
        GameObject i_slot;
        for (int i = currentIndexItemLoaded; i < nextIndexToPreload; i++)
        {
            i_item = listClothItem[i];
            i_item.mIndex = i;
            // The prefab is chosen by the lowercased rarity name, so each rarity needs a matching
            // prefab under Resources.
            i_slot = Instantiate(Resources.Load("prefabs/simulation/ware/cloth/shop/slot/clothslot_" + i_item.mRate.ToString().ToLower())) as GameObject;
            i_clothShopSlot = i_slot.GetComponentInChildren<ClothShopSlot>();



            // Builds a 200 by 250 preview image for the item id and type.
            GameObject imgTmp = LoadSpriteFromSpriteHelper.Instance.GenerateImage(i_item.mID, i_item.mType, 200, 250);

            i_clothShopSlot.Init(i_item, imgTmp, this);
            i_slot.transform.SetParent(content);
            i_slot.transform.localScale = Vector2.one;
            listClothSlot.Add(i_clothShopSlot);
	        // Match-three-only slots go into both lists but start inactive, so they stay out of
	        // the visible grid.
	        if(i_item.available == Available.MathThreeOnly)
	        {
		        listClothSlotMatchThree.Add(i_clothShopSlot);
		        i_slot.SetActive(false);
	        }
            currentIndexItemLoaded++;
        }
        // Runs over all slots built so far, not only this batch.
        UpdateOwnedFirst();
    }

    /// <summary>
    /// Each owned slot's parent is moved to the front in list order, so the last owned slot ends up
    /// first. This also reactivates owned match-three slots. The second pass runs after the first,
    /// so the slot matching the dressing room's current item ends up first of all.
    /// </summary>
    private void UpdateOwnedFirst()
    {
        for (int j = 0; j < listClothSlot.Count; j++)
        {
            if (listClothSlot[j].IsOwned())
            {
                listClothSlot[j].transform.parent.SetAsFirstSibling();
                listClothSlot[j].transform.parent.gameObject.SetActive(true);
            }
            listClothSlot[j].UpdateOwned();
        }
        for (int k=0;k<listClothSlot.Count;k++)
        {
            if (listClothSlot[k].mChild.mID == DressingRoomBehaviour.Instance.CurrentSlot.itemId)
            {
                listClothSlot[k].Selected = true;
                listClothSlot[k].transform.parent.SetAsFirstSibling();
            }
            else
            {
                listClothSlot[k].Selected = false;
            }
        }
    }
    
	/// <summary>
	/// Reveals a hidden match-three slot only when its type equals this panel's ShopType and its id
	/// equals the current dressing-room item.
	/// </summary>
	void UpdateItemInMathThreeOnly()
	{
		for(int i = 0;i<listClothSlotMatchThree.Count;i++)
		{
			if(listClothSlotMatchThree[i].mChild.mType ==  type.ToString() && listClothSlotMatchThree[i].mChild.mID == DressingRoomBehaviour.Instance.CurrentSlot.itemId)
			{
				listClothSlotMatchThree[i].transform.parent.gameObject.SetActive(true);
			}
		}
	}
    
    /// <summary>
    /// Only refreshes the selection flags, without the sibling reordering done by UpdateOwnedFirst.
    /// </summary>
    public void UpdateSelected()
    {
        for (int k = 0; k < listClothSlot.Count; k++)
        {
            if (listClothSlot[k].mChild.mID == DressingRoomBehaviour.Instance.CurrentSlot.itemId)
            {
                listClothSlot[k].Selected = true;
            }
            else
            {
                listClothSlot[k].Selected = false;
            }
        }
    }
    public void UpdateListStatus()
    {
        UpdateOwnedFirst();
		UpdateItemInMathThreeOnly();
    }

    private void UpdateContentSize()
    {
        const float width = 318.0f;
        const int numOfHorizonColumn = 2;
        // Two slots per column, 318 units wide; 10 visible slots give 5 columns and a width of
        // 1590.
        int numOfVerticalColumn = (int)(currentIndexItemLoaded-listClothSlotMatchThree.Count) / numOfHorizonColumn;
        if (currentIndexItemLoaded % numOfHorizonColumn != 0)
        {
            numOfVerticalColumn++;
        }
        content.sizeDelta = new Vector2(numOfVerticalColumn * width, 0);
    }

    public void UpdateContentPosition()
    {
        content.anchoredPosition = Vector2.zero;
    }

    public void ShowItem(ClothShopSlot slot)
    {
        ClothShopItem item = slot.mChild;
        UpdateName(item);
        UpdatePrice(slot);
        DressingRoomBehaviour.Instance.dogAttachClothHelper.SetCloth(item.mType, item.mID);
        UpdateCurrentSlot(item);
        DressingRoomBehaviour.Instance.SetCurClothByType(item.mType, item.mID);
        SoundController.Instance.playButtonSound();
    }
    
    /// <summary>
    /// Same as ShowItem but plays no button sound.
    /// </summary>
    public void ShowItems(ClothShopSlot slot)
    {
        ClothShopItem item = slot.mChild;
        UpdateName(item);
        UpdatePrice(slot);
        DressingRoomBehaviour.Instance.dogAttachClothHelper.SetCloth(item.mType, item.mID);
        UpdateCurrentSlot(item);
        DressingRoomBehaviour.Instance.SetCurClothByType(item.mType, item.mID);
    }

    public void ShowItemWithoutPanel(string id,string types)
    {
        // Matches on both type and id. First throws if no slot matches, and this call is outside
        // the try.
        var slot = listClothSlot.First(item => (item.mChild.mType == types &&item.mChild.mID == id));
        try
        {
            slot.ShowItem();
        }catch(Exception){ }
    }

    /// <summary>
    /// Clears every slot's flag first, so only one slot stays selected.
    /// </summary>
    public void SelectItem(ClothShopSlot item)
    {
        for(int i=0;i<listClothSlot.Count;i++)
        {
            listClothSlot[i].Selected = false;
        }
        item.Selected = true;        
    }
    #region Declaration of subroutines

    private void UpdateCurrentSlot(ClothShopItem item)
    {
        // The ShopType field's integer value indexes the dressing room's slot array.
        DressingRoomBehaviour.Instance.slots[(int)type].SetItem(item.mID, item.mType);
    }

    private void UpdateName(ClothShopItem item)
    {
        UpdateName(item.mID, item.mType, item.mName);
    }

    public void UpdateName(ButtonSlotBehaviour slot, params bool[] flags)
    {
        UpdateName(slot.itemId, slot.itemType);
    }

    /// <summary>
    /// The lookup key is "Shop" + type + "." + id; type "Hat" and id "12" give "ShopHat.12". If no
    /// text is found, defaultName is shown instead.
    /// </summary>
    public void UpdateName(string id, string type, string defaultName = "")
    {
        string newValue = SmartLocalization.LanguageManager.Instance.GetTextValue("Shop" + type + "." + id);
        if (!string.IsNullOrEmpty(newValue))
        {
			// Arabic text is passed through ArabicFixer before title-casing.
			if (SmartLocalization.LanguageManager.Instance.CurrentlyLoadedCulture.languageCode == "ar")
			{
                newValue = ArabicSupport.ArabicFixer.Fix(newValue);
            }
            itemName.text = GameUtils.ToTitleCase(newValue);
           
        }
        else
        {
            itemName.text = GameUtils.ToTitleCase(defaultName);
        }
        // An empty id leaves the undress button disabled.
        if (string.IsNullOrEmpty(id))
        {
            btnUndress.interactable = false;
        }
        else
        {
            btnUndress.interactable = true;
        }
    }

    void OnEnable()
    {
        itemName.font = FontManager.Instance.GetFont(FontType.PoesenOne);
    }
    private void UpdatePrice(ClothShopSlot slot)
    {
        ClothShopItem item = slot.mChild;
        var isOwned = false;
        // An owned item is put on through ChangeCloth and gets no price tag.
        if (slot.IsOwned())
        {
            isOwned = true;
            DressingRoomBehaviour.Instance.ChangeCloth(item.mType, item.mID, true, false);
        }
        if (!isOwned)
        {
            // Once the player's level reaches the unlock level, the plain cost is shown with the
            // flag false.
            if(PlayerDataManager.Instance.Current.Level >= item.mUnlockLevel)
            {
                    DressingRoomBehaviour.Instance.SetPriceTag(item.mCost, false);
            }
            else
            {
                // Below the unlock level, the diamond cost for that level is shown plus 10 per
                // rarity step above 1. A base of 20 at rarity 3 gives 20 + 2*10 = 40.
                var cost = GameModel.Instance.diamondCostByLevel[item.mUnlockLevel] + ((int)(item.mRate) - 1) * 10;
                DressingRoomBehaviour.Instance.SetPriceTag(cost, true);
            }
        }
    }
    #endregion
    public void ReloadLanguage()
    {
        // The button's Text is looked up once and cached.
        if(txtUndress == null)
            txtUndress = btnUndress.GetComponentInChildren<Text>();
        txtUndress.text = Singleton<GameText>.Instance.TEXT_DRESSING_ROOM_UNDRESS;
        txtUndress.font = FontManager.Instance.GetFont(FontType.PoesenOne);
    }

    public void OnEndDrag()
    {
    }

    public void OnClickUnDress()
    {
        DressingRoomBehaviour.Instance.UnDress(type);   
    }
}
//sort list item by this order
public class ClothShopItemBasedComparer : IComparer<ClothShopItem>
{
    /// <summary>
    /// Orders items owned first, then featured, then by lower unlock level, then by lower rarity.
    /// Returns 0 when all of these tie, so List.Sort may reorder tied items.
    /// </summary>
    public int Compare(ClothShopItem a, ClothShopItem b)
    {   // First Owned items
        if (a.IsOwned && !b.IsOwned)
        {
            return -1;
        }
        else
        if(b.IsOwned && !a.IsOwned)
        {
            return 1;
        }
        
    // Now order by feature
        if (a.Featured && !b.Featured)
        {
            return -1;
        }
        else
        if (b.Featured && !a.Featured)
        {
            return 1;
        }
        // Now order by Item Unlock Level
        if (a.mUnlockLevel < b.mUnlockLevel)
        {
            return -1;
        }
        if (a.mUnlockLevel > b.mUnlockLevel)
        {
            return 1;
        }

        if (((int)(a.mRate)).CompareTo(((int)b.mRate)) <0)
    {
        return -1;
    }
    else
    {
        if (((int)(a.mRate)) > ((int)b.mRate))
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }
    }
}
