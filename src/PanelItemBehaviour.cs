/*
 * Drives the inventory panel as a static singleton set in Awake and cleared in OnDestroy. Init
 * fills the scroll list from the current player data, refreshes the counts and tab labels, then
 * hides the panel in state DISCONNECT. The return methods put cats, cloths and effects back into
 * the list, topping up an entry when IsItemInList finds one. OnDrop reads the tag of the copy
 * registered by Item.beginDrag and either flags it for Item.endDrag or, for an equipped cloth,
 * settles the drop itself according to capacity. Tab, shop and warning handlers switch list
 * filters and open shops or dialogs.
 */
using AssemblyCSharp;
using DG.Tweening;
using Husky;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Spine;

public class PanelItemBehaviour : Panel
{
    /// <summary>
    /// Null before the first Awake and after OnDestroy, while items dereference Instance during
    /// every drag.
    /// </summary>
    private static PanelItemBehaviour mInstance;
    public bool isInited;
    public Transform tutorialPos;

    [Header("Tab")]
    public Color[] colorTab;
    public Image[] tabImage;
    public Text[] tabQuantity;
    public Image disableDragMeowImage;
    public GameObject invisibleMask;

    [Header("Button Shop")]
    public Button catShop;
    public Button toyShop;
    public Button giftShop;

    public bool canShopping = true;

    /// <summary>
    /// These flags gate the OnClickTab handlers; ResetTab and the no-space path set all three to
    /// true.
    /// </summary>
    public bool tabCatEnable
    {
        get;
        set;
    }

    public bool tabClothEnable
    {
        get;
        set;
    }

    public bool tabToyEnable
    {
        get;
        set;
    }

    public static PanelItemBehaviour Instance
    {
        get { return mInstance; }
    }

    void Awake ()
    {
        mInstance = this;
    }

    public override void Init()
    {
        // Panel.Init is not called. The list is filled before the counts are read, so the status
        // reflects the loaded data.
        rectTransform = GetComponent<RectTransform>();
        scrollRect.init(PlayerDataManager.Instance.Current.dogs,
                        PlayerDataManager.Instance.Current.cloths,
                        PlayerDataManager.Instance.Current.toys,
                        PlayerDataManager.Instance.Current.clothsList,
                        PlayerDataManager.Instance.Current.toyList);
        updateCurrentNumOfItemText();
        userMaxNum = PlayerDataManager.Instance.Current.capacity;
        updateStatus();

        UpdateTabQuantity();
        ResetTab();

        // DISCONNECT keeps disappear from acting, since it only runs from APPEAR.
        state = State.DISCONNECT;
        gameObject.SetActive(false);

        InitButton();
    }

    void InitButton()
    {
        // Each button is optional; a missing reference skips only its listener.
        if(catShop) catShop.onClick.AddListener(OnCatShopClick);
        if(toyShop) toyShop.onClick.AddListener(OnToyShopClick);
        if(giftShop) giftShop.onClick.AddListener(OnBoxShopClick);
    }

    public void HideUFO()
    {
        MonoSingleton<SimulationInstanceBehaviour>.Instance.animBtnUFO.gameObject.SetActive(false);
    }

    void DoOpenShop(Transform shopTransform)
    {
        HideUFO();

        Singleton<SoundController>.Instance.playButtonSound();
    }

    public void OnDestroy()
    {
        mInstance = null;
    }

    /// <summary>
    /// Counts a new dog for the week, switches to the cat tab, and builds the properties from the
    /// id. isFirst puts the dog at the head; otherwise it is inserted at the pointer's world
    /// position.
    /// </summary>
    public void returnCatToPanel ( string catid, bool isFirst = false )
    {
		PlayerDataManager.Instance.Current.newDogInWeek++;

        OnClickTabCat();
        DogProperties meowmeow = new DogProperties(catid);
        if (isFirst) scrollRect.addCatToFirst(meowmeow);
        else scrollRect.insertCatToList ( meowmeow, getWorldPosition( Input.mousePosition ) );

        // The inventory counter rises by one, then the skin is recorded in the dog book.
        GameModel.AddNewItemToInventory ( 1 );

        PlayerDataManager.Instance.AddToDogBook(meowmeow.skin);
    }

    /// <summary>
    /// Same flow as the string overload, with prebuilt properties.
    /// </summary>
    public void returnCatToPanel ( DogProperties dogProp, bool isFirst = false )
    {
		PlayerDataManager.Instance.Current.newDogInWeek++;

        OnClickTabCat();
        if ( isFirst ) scrollRect.addCatToFirst ( dogProp );
        else scrollRect.insertCatToList ( dogProp, getWorldPosition( Input.mousePosition ) );

        GameModel.AddNewItemToInventory ( 1 );

        PlayerDataManager.Instance.AddToDogBook(dogProp.skin);
    }

    public void returnClothToPanel ( string type, string id, bool isFirst = false )
    {
        // An existing entry gains one; otherwise a new entry is inserted at the head or at the
        // pointer. Unlike the cat and effect variants, the tab is not switched.
        if ( scrollRect.IsItemInList ( id, type ) )
        {
            scrollRect.addClothToList ( type, id, 1 );
        }
        else
        {
			if ( isFirst ) {
				scrollRect.insertClothToFirst ( type, id, 1 );
			}
			else {
				scrollRect.insertClothToList ( type, id, getWorldPosition( Input.mousePosition ), 1 );
			}
        }

        GameModel.AddNewItemToInventory ( 1 );
    }

    public void returnEffectToPanel ( string id, int quatity = 1 )
    {
        // Switches to the effect tab. The check passes an empty type, and quatity feeds both the
        // list and the inventory counter.
        OnClickTabToy();
        if ( scrollRect.IsItemInList ( id, "" ) )
        {
            scrollRect.addEffectToList ( id, quatity );
        }
        else
        {
            scrollRect.insertEffectToList ( id, getWorldPosition( Input.mousePosition ), quatity );
        }

        GameModel.AddNewItemToInventory ( quatity );
    }

    /// <summary>
    /// Same list update as returnEffectToPanel, without switching the tab or touching the inventory
    /// counter.
    /// </summary>
    public void UpdateBoughtItem(string id, int quality = 1)
    {
        if (scrollRect.IsItemInList(id, ""))
        {
            scrollRect.addEffectToList(id, quality);
        }
        else
        {
            scrollRect.insertEffectToList(id, getWorldPosition(Input.mousePosition), quality);
        }
    }

    public void removeOneClothOutOfPanel ( string type, string id )
    {
        // Removes one by adding -1; a cloth absent from the list is left alone.
        if ( scrollRect.IsItemInList ( id, type ) )
        {
            scrollRect.addClothToList ( type, id, -1 );
        }
    }

    public void updateNotice()
    {
        scrollRect.updateNotice();
    }

    public override void OnDrop(PointerEventData eventData)
    {
        // Returns when Item.beginDrag has published no copy or a success or failure path has
        // cleared it.
        if ( currentDraggingObject == null ) return;

        // Routes by tag; other tags are ignored, and each cast relies on the tagged object
        // carrying the matching component.
        if ( currentDraggingObject.tag == "catitem" )
        {
            onDrop ( ( CatItemBehaviour )currentDraggingObject );
        }
        else if ( currentDraggingObject.tag == "clothitem" )
        {
            onDrop ( ( ClothItemBehaviour )currentDraggingObject );
        }
    }

    private void onDrop ( CatItemBehaviour catItem )
    {
        // Makes Item.endDrag take the panel branch, which destroys the copy.
        catItem.isDropOnPanel = true;
    }

    private void onDrop ( ClothItemBehaviour clothItem )
    {
        // An equipped cloth is settled here, by capacity, instead of through the endDrag flags.
        if ( clothItem.isEquiped )
        {
            if (IsInventoryFull() == false)
            {
                // clothItem is coming from cat's skin coordinator .. drag destroy
                DragFromCatInfoToPanelSuccess(clothItem, clothItem.mType, clothItem.mID);
            }
            else
            {
                //warn
                DragFromCatInfoToPanelFail(clothItem);
            }

            return;
        }

        clothItem.isDropOnPanel = true;
    }

    void DragFromCatInfoToPanelSuccess(ClothItemBehaviour clothItem, string type, string id)
    {
        // The cloth is added back and the counts refreshed, then the copy is destroyed and
        // currentDraggingObject is cleared so later drops return early.
        returnClothToPanel(type, id);
        scrollRect.updateNumOfItem();
        Destroy(clothItem.gameObject);

        currentDraggingObject = null;
    }

    void DragFromCatInfoToPanelFail(ClothItemBehaviour clothItem)
    {
        // Snaps the panel hidden, hides UI, unlocks every tab, shows the no-space dialog and
        // discards the copy.
        goback();

        MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(true, true, true);

        tabCatEnable = true;
        tabClothEnable = true;
        tabToyEnable = true;

        AppManager.ShowDialog<DialogNoSpaceBehaviour>("prefabs/simulation/DialogNoSpace").Show(false);

        Destroy(clothItem.gameObject);

        currentDraggingObject = null;
    }

    public void OnCatShopClick()
    {
        // Shop buttons do nothing while a donate box exists, before the basic tutorial is done, or
        // when canShopping is false.
        if (MonoSingleton<SimulationInstanceBehaviour>.Instance.DonateBox) return;

        if (!PlayerDataManager.Instance.Current.IsFinishBasicTutorial) return;
        if (!canShopping) return;

        MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Cats, () =>
        {
            OpenTabCat();
        }, () =>
        {
            // Dont do anything
        });
    }

    public void OnBoxShopClick()
    {
        // Same guards as OnCatShopClick; the callback passed to OpenShop opens the cloth tab.
        if (MonoSingleton<SimulationInstanceBehaviour>.Instance.DonateBox) return;

        if (!PlayerDataManager.Instance.Current.IsFinishBasicTutorial) return;
        if (!canShopping) return;

        MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Gift, () =>
        {
            OpenTabCloth();
        });
    }

    public void OnToyShopClick()
    {
        // Same guards again; the callback opens the toy tab.
        if (MonoSingleton<SimulationInstanceBehaviour>.Instance.DonateBox) return;

        if (!PlayerDataManager.Instance.Current.IsFinishBasicTutorial) return;
        if (!canShopping) return;

        MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Toy, () =>
        {
            OpenTabToy();
        });
    }

    public bool IsInventoryFull()
    {
        // Unlimited storage is never full; otherwise 50 items against capacity 50 counts as full.
        if (PlayerDataManager.Instance.Current.HavePurchasedUnlimitStorage)
            return false;

        return scrollRect.getNumOfItemInList() >= userMaxNum;
    }

    public bool IsEnoughSpace(int number)
    {
        if (PlayerDataManager.Instance.Current.HavePurchasedUnlimitStorage)
            return true;

        // With 48 items and capacity 50, 2 more fit but 3 do not.
        return scrollRect.getNumOfItemInList() + number <= userMaxNum;
    }

    public void OnClickTabCat()
    {
        if (!PlayerDataManager.Instance.Current.IsFinishBasicTutorial) return;
        if (!tabCatEnable) return;

        // Opens the tab before hiding the shortcut panel; the suit and toy handlers hide it first.
        OpenTabCat();
        if (MonoSingleton<SimulationInstanceBehaviour>.Instance.isShowShortCutPanel)
            MonoSingleton<SimulationInstanceBehaviour>.Instance.HideShopShortcutPanel();

        Singleton<SoundController>.Instance.playButtonSound();
    }

    public void OpenTabCat()
    {
        // Colours the active tab, greys the other two, shows only the cat shop button and filters
        // the list to catitem.
        tabImage[0].color = colorTab[0];
        tabImage[1].color = Color.gray;
        tabImage[2].color = Color.gray;
        toyShop.gameObject.SetActive(false);
        catShop.gameObject.SetActive(true);
        giftShop.gameObject.SetActive(false);

        scrollRect.showListItemByType(new List<string>() { "catitem" });
    }

    public void OnClickTabSuit()
    {
        if (!PlayerDataManager.Instance.Current.IsFinishBasicTutorial) return;
        if (!tabClothEnable) return;
        if (MonoSingleton<SimulationInstanceBehaviour>.Instance.isShowShortCutPanel)
            MonoSingleton<SimulationInstanceBehaviour>.Instance.HideShopShortcutPanel();

        OpenTabCloth();

        Singleton<SoundController>.Instance.playButtonSound();
    }

    public void OpenTabCloth()
    {
		tabImage[1].color = colorTab[1];
		tabImage[0].color = Color.gray;
		tabImage[2].color = Color.gray;
		toyShop.gameObject.SetActive(false);
		catShop.gameObject.SetActive(false);
		giftShop.gameObject.SetActive(true);

        scrollRect.showListItemByType(new List<string>() { "clothitem" });
    }

    public void OnClickTabToy()
    {
        if (!PlayerDataManager.Instance.Current.IsFinishBasicTutorial) return;
        if (!tabToyEnable) return;
        if (MonoSingleton<SimulationInstanceBehaviour>.Instance.isShowShortCutPanel)
            MonoSingleton<SimulationInstanceBehaviour>.Instance.HideShopShortcutPanel();

        OpenTabToy();

        Singleton<SoundController>.Instance.playButtonSound();
    }

    public void OpenTabToy()
    {
        tabImage[2].color = colorTab[2];
        tabImage[0].color = Color.gray;
        tabImage[1].color = Color.gray;
        toyShop.gameObject.SetActive(true);
        catShop.gameObject.SetActive(false);
        giftShop.gameObject.SetActive(false);

        scrollRect.showListItemByType(new List<string>() { "effectitem" });
    }

    public void OnIconInventoryClick()
    {
    }

    public void ResetTab()
    {
        tabCatEnable = true;
        tabClothEnable = true;
        tabToyEnable = true;
    }

    public void UpdateTabQuantity()
    {
        // Counts per tag, in the same index order as the tabs.
        tabQuantity[0].text = scrollRect.getQuantityOfItemByType("catitem").ToString();
        tabQuantity[1].text = scrollRect.getQuantityOfItemByType("clothitem").ToString();
        tabQuantity[2].text = scrollRect.getQuantityOfItemByType("effectitem").ToString();
    }

    public void UpdateLanguage()
    {
        // Reapplies the font to the three tab counters and the status text.
        var typeFont = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        tabQuantity[0].font = typeFont;
        tabQuantity[1].font = typeFont;
        tabQuantity[2].font = typeFont;
        status.font = typeFont;
    }

    public void UpdareFeatureItems()
    {
		// Refreshes the status count, then the per-tab counts.
		Instance.updateCurrentNumOfItemText();
		UpdateTabQuantity();
    }

    public void WarnNotEnoughDiamond(string layerName = "overlay")
    {
        // Hides UI, then asks whether to open the diamond shop. Yes opens it and shows UI from the
        // shop's callback; the other two callbacks show UI only when no shop is open.
        MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true, true);

        AppManager.ShowYesNo(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE,
                             Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC,
                             () =>
                             {
                                 MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Diamond, () =>
                                {
                                    MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                                });
                             },
                             () =>
                             {
                                 MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(!ShopManager.Instance.IsShopOpening);
                             },
                             () =>
                             {
                                 MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(!ShopManager.Instance.IsShopOpening);
                             },
                             Singleton<GameText>.Instance.TEXT_DIALOG_YES,
                             Singleton<GameText>.Instance.TEXT_DIALOG_NOT_NOW,
                             layerName: layerName);
    }

    public void WarnNotEnoughCoin( string layerName = "overlay" )
    {
        // Same flow as WarnNotEnoughDiamond, with the coin texts and the coin shop.
        MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true, true);

        AppManager.ShowYesNo(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_COIN_TITLE,
                             Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_COIN_DESC,
                             () =>
                             {
                                 MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Coin, () =>
                                {
                                    MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                                });
                             },
                             () =>
                             {
                                 MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(!ShopManager.Instance.IsShopOpening);
                             },
                             () =>
                             {
                                 MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(!ShopManager.Instance.IsShopOpening);
                             },
                             Singleton<GameText>.Instance.TEXT_DIALOG_YES,
                             Singleton<GameText>.Instance.TEXT_DIALOG_NOT_NOW,
                             layerName: layerName);
    }
}
