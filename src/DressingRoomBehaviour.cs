/*
 * Runs a dressing-room screen where the player tries clothes on a preview of one of the garden's
 * dogs, pays for them and commits them. Four slots, four shop panels and four panel loaders are
 * used side by side, indexed by the clothing type as an int. The screen moves through the states
 * Disappear, AppearPanel (ShowPanel), ShowShop (SelectSlotItem then ShowShop) and back to
 * Disappear (HidePanel or HideShop). The old* fields hold what the dog wore when SetUp ran and the
 * cur* fields hold what is being tried on. OnBuySuccess charges the summed slot prices and writes
 * cur* to the dog, and OnTouchCancel restores old*.
 */
using System;
using DG.Tweening;
using Simulation.Hud;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;
using Helper;

/// <summary>
/// Singleton component behind the dressing room. Awake must run before any lookup or random pick,
/// because listPanelLoader is filled there.
/// </summary>
public class DressingRoomBehaviour : Singleton<DressingRoomBehaviour>
{
	/// <summary>
	/// Sum of every slot's coin price, rebuilt by UpdateCost and charged in OnBuySuccess.
	/// </summary>
	[HideInInspector]
	public int coinCost;

	[HideInInspector]
	public int diamondCost;

	/// <summary>
	/// Guards ShowPanel, HidePanel and HideShop. ShowPanel, ShowShop, HidePanel and HideShop change
	/// it.
	/// </summary>
	public DressingRoomBehaviour.DressingRoomState state;

	public ShopType currentType;

	/// <summary>
	/// Highlight that SelectSlotItem moves horizontally under the chosen slot.
	/// </summary>
	public UnityEngine.RectTransform selectedObj;

	/// <summary>
	/// Parent of the UI dog renderer made by SetupDogSkin. Its children are destroyed whenever a
	/// new preview is built or the shop hides.
	/// </summary>
	public UnityEngine.Transform meowHolder;

	[Header("Slot")]
	public ButtonSlotBehaviour[] slots;

	[Header("Cat Name")]
	public UnityEngine.UI.InputField txtCatName;

	[Header("Panel Shop")]
	public UnityEngine.RectTransform[] panels;

	[Header("Sprites")]
	public UnityEngine.Sprite coinSprite;

	public UnityEngine.Sprite diamondSprite;

	[Header("Cost")]
	public UnityEngine.UI.Text txtCoinCost;

	public UnityEngine.UI.Text txtDiamondCost;

	public UnityEngine.RectTransform btnBuy;

	public UnityEngine.RectTransform btnCancel;

	public UnityEngine.RectTransform btnClose;

	[Header("Dog")]
	public DogBehaviour currentDog;

	/// <summary>
	/// Replaced with the current garden's dog list each time SetupDogSkin runs. The next and
	/// previous buttons cycle through it.
	/// </summary>
	public System.Collections.Generic.List<DogBehaviour> listDog;

	/// <summary>
	/// Filled in Awake in the same order as panels, so listPanelLoader[i] belongs to panels[i].
	/// </summary>
	[HideInInspector]
	public System.Collections.Generic.List<ClothShopPanelLoader> listPanelLoader = new System.Collections.Generic.List<ClothShopPanelLoader>();

	[HideInInspector]
	public DressingRoomBehaviour.TypeItem typeItems;

	[Header("Fade Image")]
	public UnityEngine.UI.Image fadeImage;

	/// <summary>
	/// Seconds for one panel to slide sideways in SelectSlotItem.
	/// </summary>
	private float panelSwitchDuration = 0.4f;

	/// <summary>
	/// Seconds for the vertical slide of ShowPanel and HidePanel. ShowShop and HideShop use twice
	/// this value.
	/// </summary>
	private float panelUpDuration = 0.3f;

	private const float PANEL_SHOP_RIGHT_POS_X = 1500f;

	private const float PANEL_SHOP_LEFT_POS_X = -1500f;

	private const float PANEL_SHOP_IDLE_POS_X = 0f;

	private const float BUTTON_BUY_RIGHT_POS_X = 1180f;

	private const float BUTTON_BUY_IDLE_POS_X = 239f;

	private const float BUTTON_CANCEL_LEFT_POST_X = -1110f;

	private const float BUTTON_CANCEL_IDLE_POS_X = -300f;

	private const float BUTTON_CLOSE_IDLE_POS_Y = -1138f;

	private const float BUTTON_CLOSE_BOT_POS_Y = -1650f;

	private const float DRESSING_ROOM_BOT_DISAPPEAR_POS_Y = -1890f;

	private const float DRESSING_ROOM_BOT_APPEAR_POS_Y = -1180f;

	private const float DRESSING_ROOM_SHOW_SHOP = 0f;

	[Space]
	[SerializeField]
	private UnityEngine.GameObject allButton;

	private SpineAnimationBehaviour dogSpine;

	[HideInInspector]
	public DogAttachClothHelper dogAttachClothHelper;

	private UnityEngine.RectTransform rectTransform;

	/// <summary>
	/// Position of the previewed dog in listDog, wrapped at both ends by OnTouchNextMeow and
	/// OnTouchPrevMeow.
	/// </summary>
	private int meowIndex;

	/// <summary>
	/// Type whose panel was shown before the latest switch. The slide-out callback deactivates this
	/// panel.
	/// </summary>
	private ShopType lastType;

	private UnityEngine.UI.Text txtClose;

	private UnityEngine.UI.Text txtBuy;

	private UnityEngine.UI.Text txtCancel;

	/// <summary>
	/// Buffer shared by GetRandomItems and GetRandomItem. Each call clears it, so a list returned
	/// earlier changes on the next call.
	/// </summary>
	private System.Collections.Generic.List<ClothShopItem> itemRandom = new System.Collections.Generic.List<ClothShopItem>();

	/// <summary>
	/// Raycaster on the parent canvas. DisableUI and EnableUI switch it off and on to block input
	/// behind dialogs.
	/// </summary>
	private UnityEngine.UI.GraphicRaycaster graphicRaycaster;

	/// <summary>
	/// The old* IDs are what the dog wore at the last SetUp. ChangeCloth, buying and UnDress also
	/// update them, and ResetAllCloth restores them.
	/// </summary>
	public string oldFace;

	public string oldHat;

	public string oldShirt;

	public string oldWing;

	/// <summary>
	/// The cur* IDs are those being tried on. OnBuySuccess copies them into the dog's properties.
	/// </summary>
	public string curFace;

	public string curHat;

	public string curShirt;

	public string curWing;

	/// <summary>
	/// Index into slots by the current type, with no bounds check. currentType must be a valid
	/// index.
	/// </summary>
	public ButtonSlotBehaviour CurrentSlot
	{
		get
		{
			return this.slots[(int)this.currentType];
		}
	}

	public ClothShopPanelLoader CurrentPanel
	{
		get
		{
			return this.listPanelLoader[(int)this.currentType];
		}
	}

	/// <summary>
	/// Loads each shop panel with the items for its type name, hides it and records its loader. It
	/// also caches the raycaster on the parent transform, which must exist.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		this.rectTransform = base.GetComponent<UnityEngine.RectTransform>();
		for (int i = 0; i < this.panels.Length; i++)
		{
			ClothShopPanelLoader component = this.panels[i].GetComponent<ClothShopPanelLoader>();
			// Both the item array and the loader are keyed by the panel type's string name.
			component.Load(GameModel.Instance.getShopItemArray(component.type.ToString()), component.type.ToString());
			// Every panel starts inactive. SelectSlotItem turns on the one being shown.
			this.panels[i].gameObject.SetActive(false);
			this.listPanelLoader.Add(component);
		}
		this.graphicRaycaster = this.transform.parent.GetComponent<UnityEngine.UI.GraphicRaycaster>();
	}

	private void Start()
	{
	}

	/// <summary>
	/// Looks an item up by ID in the panel for its category, using the fixed indices Hat 0, Face 1,
	/// Shirt 2 and Wing 3. These must match the panel order. Returns null when no item matches.
	/// </summary>
	public ClothShopItem GetItemWithID(string idItem, DressingRoomBehaviour.TypeItem typeItem)
	{
		ClothShopItem result = null;
		switch (typeItem)
		{
		case DressingRoomBehaviour.TypeItem.Hat:
			result = this.listPanelLoader[0].listClothItem.Find((ClothShopItem items) => items.mID == idItem);
			break;
		case DressingRoomBehaviour.TypeItem.Face:
			result = this.listPanelLoader[1].listClothItem.Find((ClothShopItem items) => items.mID == idItem);
			break;
		case DressingRoomBehaviour.TypeItem.Shirt:
			result = this.listPanelLoader[2].listClothItem.Find((ClothShopItem items) => items.mID == idItem);
			break;
		case DressingRoomBehaviour.TypeItem.Wing:
			result = this.listPanelLoader[3].listClothItem.Find((ClothShopItem items) => items.mID == idItem);
			break;
		}
		return result;
	}

	/// <summary>
	/// Sets the cost labels' font each time the object is enabled.
	/// </summary>
	private void OnEnable()
	{
		this.txtCoinCost.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
		this.txtDiamondCost.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
	}

	/// <summary>
	/// Collects items from all four panels whose unlock level is below or equal to, equal to, or
	/// above levelMax. When a pass finds nothing, levelMax drops by one and the pass repeats, until
	/// something is found or levelMax falls below 0. Example: with Equal and levelMax 5, if no item
	/// unlocks at 5 but some unlock at 4, the second pass returns the level-4 items. The result is
	/// the shared buffer and can be empty.
	/// </summary>
	public System.Collections.Generic.List<ClothShopItem> GetRandomItems(int levelMax, DressingRoomBehaviour.GetValue getValueType)
	{
		this.itemRandom.Clear();
		while (this.itemRandom.Count == 0)
		{
			switch (getValueType)
			{
			case DressingRoomBehaviour.GetValue.Smaller:
				this.itemRandom.AddRange(this.listPanelLoader[0].listClothItem.FindAll((ClothShopItem itemsFind) => itemsFind.mUnlockLevel <= levelMax));
				this.itemRandom.AddRange(this.listPanelLoader[1].listClothItem.FindAll((ClothShopItem itemsFind) => itemsFind.mUnlockLevel <= levelMax));
				this.itemRandom.AddRange(this.listPanelLoader[2].listClothItem.FindAll((ClothShopItem itemsFind) => itemsFind.mUnlockLevel <= levelMax));
				this.itemRandom.AddRange(this.listPanelLoader[3].listClothItem.FindAll((ClothShopItem itemsFind) => itemsFind.mUnlockLevel <= levelMax));
				break;
			case DressingRoomBehaviour.GetValue.Equal:
				this.itemRandom.AddRange(this.listPanelLoader[0].listClothItem.FindAll((ClothShopItem itemsFind) => itemsFind.mUnlockLevel == levelMax));
				this.itemRandom.AddRange(this.listPanelLoader[1].listClothItem.FindAll((ClothShopItem itemsFind) => itemsFind.mUnlockLevel == levelMax));
				this.itemRandom.AddRange(this.listPanelLoader[2].listClothItem.FindAll((ClothShopItem itemsFind) => itemsFind.mUnlockLevel == levelMax));
				this.itemRandom.AddRange(this.listPanelLoader[3].listClothItem.FindAll((ClothShopItem itemsFind) => itemsFind.mUnlockLevel == levelMax));
				break;
			case DressingRoomBehaviour.GetValue.Bigger:
				this.itemRandom.AddRange(this.listPanelLoader[0].listClothItem.FindAll((ClothShopItem itemsFind) => itemsFind.mUnlockLevel > levelMax));
				this.itemRandom.AddRange(this.listPanelLoader[1].listClothItem.FindAll((ClothShopItem itemsFind) => itemsFind.mUnlockLevel > levelMax));
				this.itemRandom.AddRange(this.listPanelLoader[2].listClothItem.FindAll((ClothShopItem itemsFind) => itemsFind.mUnlockLevel > levelMax));
				this.itemRandom.AddRange(this.listPanelLoader[3].listClothItem.FindAll((ClothShopItem itemsFind) => itemsFind.mUnlockLevel > levelMax));
				break;
			}
			// levelMax is also lowered after a pass that found items. That does not matter,
			// because the while condition then ends the loop.
			levelMax--;
			if (levelMax < 0)
			{
				break;
			}
		}
		return this.itemRandom;
	}

	/// <summary>
	/// Picks one random item that unlocks at exactly levelMax and is not in DontGetItems. Picks are
	/// drawn without replacement from the shared buffer. Example: buffer [A, B] with A excluded. A
	/// is drawn, removed and rejected, leaving one item. B is drawn and removed, the count reaches
	/// 0, and B is returned. With buffer [A] and A excluded, the method returns null. It also
	/// returns null when nothing unlocks at that level.
	/// </summary>
	public ClothShopItem GetRandomItem(int levelMax, System.Collections.Generic.List<ClothShopItem> DontGetItems)
	{
		ClothShopItem clothShopItem = null;
		this.itemRandom.Clear();
		this.itemRandom.AddRange(this.listPanelLoader[0].listClothItem.FindAll((ClothShopItem itemsFind) => itemsFind.mUnlockLevel == levelMax));
		this.itemRandom.AddRange(this.listPanelLoader[1].listClothItem.FindAll((ClothShopItem itemsFind) => itemsFind.mUnlockLevel == levelMax));
		this.itemRandom.AddRange(this.listPanelLoader[2].listClothItem.FindAll((ClothShopItem itemsFind) => itemsFind.mUnlockLevel == levelMax));
		this.itemRandom.AddRange(this.listPanelLoader[3].listClothItem.FindAll((ClothShopItem itemsFind) => itemsFind.mUnlockLevel == levelMax));
		if (this.itemRandom.Count != 0)
		{
			while (clothShopItem == null)
			{
				// The int overload of Random.Range excludes its upper bound, so the index always
				// falls inside the buffer.
				clothShopItem = this.itemRandom[UnityEngine.Random.Range(0, this.itemRandom.Count)];
				this.itemRandom.Remove(clothShopItem);
				if (DontGetItems.Contains(clothShopItem))
				{
					clothShopItem = null;
				}
				// The loop stops once the buffer is empty. clothShopItem stays null if the last
				// drawn item was excluded.
				if (this.itemRandom.Count <= 0)
				{
					break;
				}
			}
		}
		return clothShopItem;
	}

	private void ClearSlots()
	{
		for (int i = 0; i < this.slots.Length; i++)
		{
			this.slots[i].ClearItem();
		}
	}

	/// <summary>
	/// Object.Destroy takes effect at the end of the frame, so childCount stays the same during the
	/// loop and every child is visited.
	/// </summary>
	private void ClearMeowHolder()
	{
		for (int i = 0; i < this.meowHolder.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.meowHolder.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Refreshes listDog from the current garden and replaces the preview with a fresh instance of
	/// the UI dog prefab, loaded from Resources. It gives the instance the dog's skin name and the
	/// overlay sorting layer, and keeps its DogAttachClothHelper for trying clothes on.
	/// </summary>
	private void SetupDogSkin(DogSkin skin)
	{
		this.listDog = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList;
		this.ClearMeowHolder();
		UnityEngine.GameObject gameObject = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("prefabs/ai/dogs/renderer/DogRendererUI")) as UnityEngine.GameObject;
		// Parent is set first, so the scale and position that follow are relative to the holder.
		gameObject.transform.parent = this.meowHolder;
		gameObject.transform.localScale = UnityEngine.Vector3.one;
		gameObject.transform.localPosition = UnityEngine.Vector3.zero;
		SpineAnimationBehaviour component = gameObject.GetComponent<SpineAnimationBehaviour>();
		component.Init();
		component.setSkin(skin.ToString(), false);
		component.changeSortingLayer("overlay", 1);
		this.dogAttachClothHelper = gameObject.GetComponent<DogAttachClothHelper>();
	}

	/// <summary>
	/// Binds a dog to the room and dresses the preview. If isLoadOldCloth is false, the four IDs
	/// come from the dog's stored properties. If it is true, the passed IDs are used, which is how
	/// ResetAllCloth reapplies old*. old* is always re-read from the dog's properties. Each slot
	/// with a non-empty ID is put on the preview and shown in its slot, and each empty one clears
	/// its slot.
	/// </summary>
	public void SetUp(DogBehaviour dog, bool isLoadOldCloth = false, string faceId = "", string hatId = "", string shirtId = "", string wingId = "")
	{
		this.currentDog = dog;
		// Looked up in listDog as it stands before SetupDogSkin refreshes it. A dog that is not
		// found maps to index 0.
		this.meowIndex = this.listDog.IndexOf(dog);
		if (this.meowIndex < 0)
		{
			this.meowIndex = 0;
		}
		this.txtCatName.text = dog.dogProperties.name;
		this.SetupDogSkin(this.currentDog.dogProperties.skin);
		if (!isLoadOldCloth)
		{
			faceId = this.currentDog.dogProperties.faceId;
			hatId = this.currentDog.dogProperties.hatId;
			shirtId = this.currentDog.dogProperties.shirtId;
			wingId = this.currentDog.dogProperties.wingId;
		}
		this.oldFace = this.currentDog.dogProperties.faceId;
		this.oldHat = this.currentDog.dogProperties.hatId;
		this.oldShirt = this.currentDog.dogProperties.shirtId;
		this.oldWing = this.currentDog.dogProperties.wingId;
		this.curFace = faceId;
		this.curHat = hatId;
		this.curShirt = shirtId;
		this.curWing = wingId;
		if (!string.IsNullOrEmpty(this.curHat))
		{
			this.dogAttachClothHelper.SetCloth(DogClothSlot.Hat.ToString(), this.curHat);
			this.slots[0].SetItem(this.curHat, DogClothSlot.Hat.ToString());
		}
		else
		{
			this.slots[0].ClearItem();
		}
		if (!string.IsNullOrEmpty(this.curFace))
		{
			this.dogAttachClothHelper.SetCloth(DogClothSlot.Face.ToString(), this.curFace);
			this.slots[1].SetItem(this.curFace, DogClothSlot.Face.ToString());
		}
		else
		{
			this.slots[1].ClearItem();
		}
		if (!string.IsNullOrEmpty(this.curShirt))
		{
			this.dogAttachClothHelper.SetCloth(DogClothSlot.Shirt.ToString(), this.curShirt);
			this.slots[2].SetItem(this.curShirt, DogClothSlot.Shirt.ToString());
		}
		else
		{
			this.slots[2].ClearItem();
		}
		if (!string.IsNullOrEmpty(this.curWing))
		{
			this.dogAttachClothHelper.SetCloth(DogClothSlot.Wing.ToString(), this.curWing);
			this.slots[3].SetItem(this.curWing, DogClothSlot.Wing.ToString());
		}
		else
		{
			this.slots[3].ClearItem();
		}
	}

	/// <summary>
	/// Switches the shown panel to the given type. Reselecting the open type while the shop is
	/// shown does nothing. With the shop already up, the panels slide: moving to a higher index
	/// pushes the current panel out to the left and brings the new one in from the right, and a
	/// lower index does the opposite. Example: from index 0 to index 2, panel 0 tweens to x -1500
	/// while panel 2 starts at +1500 and tweens to 0. Otherwise the panels are swapped instantly
	/// and the shop opens.
	/// </summary>
	public void SelectSlotItem(ShopType type)
	{
		if (this.currentType == type && this.state == DressingRoomBehaviour.DressingRoomState.ShowShop)
		{
			return;
		}
		Singleton<SoundController>.Instance.playSound(17, false);
		this.selectedObj.DOMoveX(this.slots[(int)type].itemHolder.transform.position.x, 0.3f, false);
		if (this.state == DressingRoomBehaviour.DressingRoomState.ShowShop)
		{
			if ((int)this.currentType < (int)type)
			{
				// The callback reads lastType when the tween ends. By then lastType has been set
				// below to the outgoing type.
				this.panels[(int)this.currentType].DOAnchorPosX(-1500f, this.panelSwitchDuration, false).OnComplete(delegate
				{
					this.panels[(int)this.lastType].gameObject.SetActive(false);
				});
				// The incoming panel is placed off-screen before it is activated, so it never
				// flashes at its old position.
				this.panels[(int)type].anchoredPosition = new UnityEngine.Vector2(1500f, this.panels[(int)type].anchoredPosition.y);
				this.panels[(int)type].gameObject.SetActive(true);
				this.panels[(int)type].DOAnchorPosX(0f, this.panelSwitchDuration, false);
			}
			else
			{
				this.panels[(int)this.currentType].DOAnchorPosX(1500f, this.panelSwitchDuration, false).OnComplete(delegate
				{
					this.panels[(int)this.lastType].gameObject.SetActive(false);
				});
				this.panels[(int)type].anchoredPosition = new UnityEngine.Vector2(-1500f, this.panels[(int)type].anchoredPosition.y);
				this.panels[(int)type].gameObject.SetActive(true);
				this.panels[(int)type].DOAnchorPosX(0f, this.panelSwitchDuration, false);
			}
		}
		else
		{
			this.panels[(int)this.currentType].gameObject.SetActive(false);
			this.panels[(int)type].gameObject.SetActive(true);
			this.panels[(int)type].anchoredPosition = new UnityEngine.Vector2(0f, this.panels[(int)type].anchoredPosition.y);
			this.ShowShop();
		}
		// The types are updated only after the tweens start. CurrentPanel and CurrentSlot then
		// refer to the new type.
		this.lastType = this.currentType;
		this.currentType = type;
		this.CurrentPanel.UpdateListStatus();
		this.CurrentPanel.UpdateName(this.CurrentSlot, new bool[0]);
	}

	/// <summary>
	/// Does the same type bookkeeping as SelectSlotItem, without animation, sound or showing the
	/// shop.
	/// </summary>
	public void SelectSlot(ShopType type)
	{
		this.lastType = this.currentType;
		this.currentType = type;
		this.CurrentPanel.UpdateListStatus();
		this.CurrentPanel.UpdateName(this.CurrentSlot, new bool[0]);
	}

	/// <summary>
	/// Rebuilds the preview and slots from the IDs the dog wore at the last SetUp.
	/// </summary>
	public void ResetAllCloth()
	{
		this.SetUp(this.currentDog, true, this.oldFace, this.oldHat, this.oldShirt, this.oldWing);
	}

	/// <summary>
	/// Prices only the current slot, then recomputes all totals.
	/// </summary>
	public void SetPriceTag(int price, bool useDiamond)
	{
		this.CurrentSlot.SetPriceTag(price, useDiamond);
		this.UpdateCost();
	}

	/// <summary>
	/// Sums every slot's coin and diamond price. Each total turns red when it exceeds the player's
	/// balance, and each price badge shows only when its total is above zero. Example: slot coin
	/// prices 100, 0, 50, 0 give coinCost 150. A nonzero total slides buy and cancel in and drops
	/// close down, and zero totals reverse this.
	/// </summary>
	public void UpdateCost()
	{
		this.coinCost = 0;
		this.diamondCost = 0;
		this.txtCoinCost.transform.parent.gameObject.SetActive(false);
		this.txtDiamondCost.transform.parent.gameObject.SetActive(false);
		for (int i = 0; i < this.slots.Length; i++)
		{
			this.coinCost += this.slots[i].coinCost;
			this.diamondCost += this.slots[i].diamondCost;
		}
		this.txtCoinCost.text = this.coinCost.ToString();
		this.txtDiamondCost.text = this.diamondCost.ToString();
		this.txtCoinCost.color = ((this.coinCost <= PlayerDataManager.Instance.Current.coin) ? UnityEngine.Color.white : UnityEngine.Color.red);
		this.txtDiamondCost.color = ((this.diamondCost <= PlayerDataManager.Instance.Current.diamond) ? UnityEngine.Color.white : UnityEngine.Color.red);
		if (this.coinCost > 0)
		{
			this.txtCoinCost.transform.parent.gameObject.SetActive(true);
		}
		if (this.diamondCost > 0)
		{
			this.txtDiamondCost.transform.parent.gameObject.SetActive(true);
		}
		if (this.coinCost > 0 || this.diamondCost > 0)
		{
			// DOKill stops tweens still running on the buttons, so repeated calls do not stack
			// opposing moves.
			this.btnBuy.DOKill(false);
			this.btnCancel.DOKill(false);
			this.btnClose.DOKill(false);
			this.btnClose.DOAnchorPosY(-1650f, 0.3f, false);
			this.btnBuy.DOAnchorPosX(239f, 0.34f, false).SetEase(Ease.OutBack);
			this.btnCancel.DOAnchorPosX(-300f, 0.34f, false).SetEase(Ease.OutBack);
		}
		if (this.coinCost == 0 && this.diamondCost == 0)
		{
			this.btnBuy.DOKill(false);
			this.btnCancel.DOKill(false);
			this.btnClose.DOKill(false);
			this.btnBuy.DOAnchorPosX(1180f, 0.3f, false).SetEase(Ease.InBack);
			this.btnCancel.DOAnchorPosX(-1110f, 0.3f, false).SetEase(Ease.InBack);
			this.btnClose.DOAnchorPosY(-1138f, 0.5f, false);
		}
	}

	/// <summary>
	/// Acts on the garden dog itself. Any item it already wears of this type goes back to the item
	/// panel, then the new ID is stored and worn. Wings are switched off before the new wing is
	/// set. When the item is owned, one unit is taken from its scroll-list stack and it becomes the
	/// old value, so cancel keeps it. The slot's price is then cleared and the totals recomputed.
	/// The type must be a ShopType name, or Enum.Parse throws.
	/// </summary>
	public void ChangeCloth(string type, string id, bool isOwned, bool isBuyNew)
	{
		string clothId = this.currentDog.dogProperties.GetClothId(type);
		if (!string.IsNullOrEmpty(clothId))
		{
			PanelItemBehaviour.Instance.returnClothToPanel(type, clothId, true);
			PanelItemBehaviour.Instance.scrollRect.updateNumOfItem();
		}
		this.currentDog.dogProperties.SetClothId(type, id);
		if (type == "Wing")
		{
			this.currentDog.DisableWing();
		}
		this.currentDog.SetCloth(type, id);
		if (isOwned)
		{
			ClothItemBehaviour clothItemBehaviour = (ClothItemBehaviour)PanelItemBehaviour.Instance.scrollRect.GetItem(type, id);
			if (clothItemBehaviour != null)
			{
				clothItemBehaviour.substractQuatity(1);
			}
			this.SetOldClothByType((ShopType)Enum.Parse(typeof(ShopType), type), id);
			this.CurrentSlot.ClearPrice();
			this.UpdateCost();
		}
	}

	/// <summary>
	/// Puts the dog's worn item of this type back in the panel, clears the stored ID and strips it
	/// from the dog. Wings return early, because DisableWing covers them instead of ResetCloth.
	/// </summary>
	public void ReturnClothToPanel(string type)
	{
		string clothId = this.currentDog.dogProperties.GetClothId(type);
		if (!string.IsNullOrEmpty(clothId))
		{
			PanelItemBehaviour.Instance.returnClothToPanel(type, clothId, true);
			PanelItemBehaviour.Instance.scrollRect.updateNumOfItem();
		}
		this.currentDog.dogProperties.SetClothId(type, string.Empty);
		if (type == "Wing")
		{
			this.currentDog.DisableWing();
			return;
		}
		this.currentDog.dogWearingHelper.ResetCloth(type);
	}

	/// <summary>
	/// Matches the string against ShopType names. Any other string yields an empty string.
	/// </summary>
	public string GetOldClothByType(string type)
	{
		if (type == ShopType.Face.ToString())
		{
			return this.oldFace;
		}
		if (type == ShopType.Hat.ToString())
		{
			return this.oldHat;
		}
		if (type == ShopType.Shirt.ToString())
		{
			return this.oldShirt;
		}
		if (type == ShopType.Wing.ToString())
		{
			return this.oldWing;
		}
		return string.Empty;
	}

	/// <summary>
	/// Each comparison is independent. A type matching none of the four changes nothing.
	/// </summary>
	public void SetOldClothByType(ShopType type, string newValue)
	{
		if (type == ShopType.Face)
		{
			this.oldFace = newValue;
		}
		if (type == ShopType.Hat)
		{
			this.oldHat = newValue;
		}
		if (type == ShopType.Shirt)
		{
			this.oldShirt = newValue;
		}
		if (type == ShopType.Wing)
		{
			this.oldWing = newValue;
		}
	}

	public void SetCurClothByType(string type, string newValue)
	{
		if (type == ShopType.Face.ToString())
		{
			this.curFace = newValue;
		}
		if (type == ShopType.Hat.ToString())
		{
			this.curHat = newValue;
		}
		if (type == ShopType.Shirt.ToString())
		{
			this.curShirt = newValue;
		}
		if (type == ShopType.Wing.ToString())
		{
			this.curWing = newValue;
		}
	}

	/// <summary>
	/// Clears both values, so neither buying nor cancelling puts this category back.
	/// </summary>
	private void ClearClothByType(ShopType type)
	{
		this.SetOldClothByType(type, string.Empty);
		this.SetCurClothByType(type.ToString(), string.Empty);
	}

	/// <summary>
	/// Removes a category from the preview and the garden dog. The slot is cleared and the costs
	/// recomputed before ReturnClothToPanel reads the dog's worn ID, and old/cur are wiped
	/// afterward.
	/// </summary>
	public void UnDress(ShopType type)
	{
		this.slots[(int)type].ClearItem();
		this.listPanelLoader[(int)type].UpdateName(this.slots[(int)type], new bool[0]);
		if (type == ShopType.Wing)
		{
			this.dogAttachClothHelper.ResetWings();
		}
		else
		{
			this.dogAttachClothHelper.ResetCloth(type.ToString(), false);
		}
		this.UpdateCost();
		this.listPanelLoader[(int)type].UpdateSelected();
		this.ReturnClothToPanel(type.ToString());
		this.ClearClothByType(type);
		Singleton<SoundController>.Instance.playButtonSound();
	}

	/// <summary>
	/// Shows the small dog panel. It is skipped while the what's-new view is active, or when this
	/// same dog's panel is already up. The sound plays only when coming from Disappear. The preview
	/// stays hidden until ShowShop, and the bottom UI is hidden only after the slide to y -1180
	/// finishes.
	/// </summary>
	public void ShowPanel(DogBehaviour dog)
	{
		if (MonoSingleton<SimulationInstanceBehaviour>.Instance.whatNew.isActiveAndEnabled)
		{
			return;
		}
		if (this.state == DressingRoomBehaviour.DressingRoomState.AppearPanel && this.currentDog != null && this.currentDog == dog)
		{
			return;
		}
		MonoSingleton<SimulationInstanceBehaviour>.Instance.closePanelMessage();
		this.txtCatName.gameObject.SetActive(true);
		this.ClearSlots();
		this.currentDog = dog;
		this.SetUp(this.currentDog, false, string.Empty, string.Empty, string.Empty, string.Empty);
		if (this.state == DressingRoomBehaviour.DressingRoomState.Disappear)
		{
			Singleton<SoundController>.Instance.playSound(17, false);
		}
		this.state = DressingRoomBehaviour.DressingRoomState.AppearPanel;
		this.meowHolder.gameObject.SetActive(false);
		this.rectTransform.DOAnchorPosY(-1180f, this.panelUpDuration, false).OnComplete(delegate
		{
			MonoSingleton<SimulationInstanceBehaviour>.Instance.hideBotUI(false, true);
			MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.SetActive(false);
			PanelItemBehaviour.Instance.disappear();
		});
		this.allButton.SetActive(false);
		this.selectedObj.gameObject.SetActive(false);
	}

	/// <summary>
	/// Only acts from AppearPanel. The state changes at once, while closePanelItem and the optional
	/// callback run after the slide to y -1890 ends.
	/// </summary>
	public void HidePanel(bool IsShowUi = true, bool isShowBottomPanel = true, DG.Tweening.TweenCallback callback = null)
	{
		if (this.state != DressingRoomBehaviour.DressingRoomState.AppearPanel)
		{
			return;
		}
		this.state = DressingRoomBehaviour.DressingRoomState.Disappear;
		Singleton<SoundController>.Instance.playSound(17, false);
		this.rectTransform.DOAnchorPosY(-1890f, this.panelUpDuration, false).OnComplete(delegate
		{
			MonoSingleton<SimulationInstanceBehaviour>.Instance.closePanelItem(isShowBottomPanel);
			if (callback != null)
			{
				callback();
			}
		});
		if (IsShowUi)
		{
			MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
			MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowMissionButton();
		}
	}

	/// <summary>
	/// Opens the full shop by sliding to y 0 over twice panelUpDuration. Labels are refreshed
	/// first. The smoke effect and preview appear when the slide ends. Mission button and UI hiding
	/// are done now and again at completion.
	/// </summary>
	public void ShowShop()
	{
		this.ReloadLanguage();
		this.state = DressingRoomBehaviour.DressingRoomState.ShowShop;
		this.txtCatName.gameObject.SetActive(false);
		this.rectTransform.DOAnchorPosY(0f, this.panelUpDuration * 2f, false).OnComplete(delegate
		{
			this.ShowSmokeEffect();
			this.meowHolder.gameObject.SetActive(true);
			MonoSingleton<SimulationInstanceBehaviour>.Instance.HideMissionButton();
			MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true, true);
			MonoSingleton<SimulationInstanceBehaviour>.Instance.HUD.SetActive(true);
		});
		this.allButton.SetActive(true);
		this.selectedObj.gameObject.SetActive(true);
		for (int i = 0; i < this.listPanelLoader.Count; i++)
		{
			this.listPanelLoader[i].UpdateContentPosition();
		}
		Singleton<SoundController>.Instance.playSound(17, false);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.HideMissionButton();
		MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true, true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.HUD.SetActive(true);
	}

	/// <summary>
	/// Only acts from ShowShop. The preview is destroyed at once. Slots, costs and the open panel
	/// are reset only after the slide down completes, and then the dress-up mission is refreshed.
	/// </summary>
	public void HideShop(bool IsShowUI = true)
	{
		if (this.state != DressingRoomBehaviour.DressingRoomState.ShowShop)
		{
			return;
		}
		this.state = DressingRoomBehaviour.DressingRoomState.Disappear;
		this.meowHolder.gameObject.SetActive(false);
		this.ShowSmokeEffect();
		this.ClearMeowHolder();
		Singleton<SoundController>.Instance.playSound(17, false);
		this.rectTransform.DOAnchorPosY(-1890f, this.panelUpDuration * 2f, false).OnComplete(delegate
		{
			this.allButton.SetActive(false);
			this.ClearSlots();
			this.UpdateCost();
			this.panels[(int)this.currentType].gameObject.SetActive(false);
			if (IsShowUI)
			{
				MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
				MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowMissionButton();
			}
			MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogMission.UpdateDressUpMission();
		});
	}

	/// <summary>
	/// Takes a smoke effect from the pool and places it at the preview at double scale. It uses the
	/// UI layer and overlay sorting so it draws over the room.
	/// </summary>
	public void ShowSmokeEffect()
	{
		UnityEngine.GameObject fromPool = MonoSingleton<EffectPool>.Instance.getFromPool(EffectPool.effectsIndex.smoke);
		fromPool.layer = UnityEngine.LayerMask.NameToLayer("UI");
		fromPool.transform.position = this.meowHolder.position;
		fromPool.transform.localScale = UnityEngine.Vector3.one * 2f;
		fromPool.transform.rotation = UnityEngine.Quaternion.identity;
		SpineAnimationBehaviour component = fromPool.GetComponent<SpineAnimationBehaviour>();
		component.Init();
		component.changeSortingLayer("overlay", 2);
	}

	/// <summary>
	/// Checks coins before diamonds. Only one shortage dialog appears, and nothing is charged
	/// unless both balances suffice.
	/// </summary>
	public void OnTouchBuy()
	{
		if (this.coinCost > PlayerDataManager.Instance.Current.coin)
		{
			this.OnNotEnoughCoin();
			return;
		}
		if (this.diamondCost > PlayerDataManager.Instance.Current.diamond)
		{
			this.OnNotEnoughDiamond();
			return;
		}
		Singleton<SoundController>.Instance.playButtonSound();
		this.OnBuySuccess();
	}

	/// <summary>
	/// Charges both totals and writes cur* to the dog. For every checked slot, it sends analytics,
	/// adds an achievement step, plays the light animation on a 0.4 s stagger and zeroes the slot's
	/// prices. Example: three checked slots start at 0, 0.4 and 0.8 s. UpdateCost then sees zero
	/// totals and hides buy and cancel. Replaced items go back to the panel, old* becomes cur*, and
	/// player data is saved.
	/// </summary>
	private void OnBuySuccess()
	{
		PlayerDataManager.Instance.Current.coin -= this.coinCost;
		PlayerDataManager.Instance.Current.diamond -= this.diamondCost;
		Singleton<AnalyticManager>.Instance.SendReceiptCash(this.coinCost, this.diamondCost);
		this.currentDog.dogProperties.faceId = this.curFace;
		this.currentDog.dogProperties.hatId = this.curHat;
		this.currentDog.dogProperties.shirtId = this.curShirt;
		this.currentDog.dogProperties.wingId = this.curWing;
		this.currentDog.ReloadClothes();
		float delay = 0f;
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < this.slots.Length; i++)
		{
			if (this.slots[i].HasChecked())
			{
				stringBuilder.Append(this.slots[i].itemType).Append(".").Append(this.slots[i].itemId);
				Singleton<AnalyticManager>.Instance.SetClothesShopPurchasedEvent(stringBuilder.ToString(), PlayerDataManager.Instance.Current.Level, this.slots[i].coinCost, this.slots[i].diamondCost);
				if (this.slots[i].diamondCost > 0)
				{
					Singleton<AnalyticManager>.Instance.SetDiamondUseEvent(this.slots[i].diamondCost, "CLOTHES_SHOP", "NONE", stringBuilder.ToString(), "NONE");
				}
				if (this.slots[i].coinCost > 0)
				{
					Singleton<AnalyticManager>.Instance.SetCoinUseEvent(this.slots[i].coinCost, stringBuilder.ToString(), "CLOTHES_SHOP", string.Empty);
				}
				Singleton<AchievementController>.Instance.AddCollectClothesAchivement();
				this.slots[i].PlayLightAnimDelay(delay);
				delay += 0.4f;
				this.slots[i].coinCost = 0;
				this.slots[i].diamondCost = 0;
			}
		}
		this.UpdateCost();
		MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateCoinAndDiamond(true);
		// An old item goes back to the panel only if it existed and differs from what is now
		// bought.
		if (!string.IsNullOrEmpty(this.oldFace) && this.oldFace != this.curFace)
		{
			PanelItemBehaviour.Instance.returnClothToPanel("Face", this.oldFace, true);
			PanelItemBehaviour.Instance.scrollRect.updateNumOfItem();
		}
		this.oldFace = this.curFace;
		if (!string.IsNullOrEmpty(this.oldHat) && this.oldHat != this.curHat)
		{
			PanelItemBehaviour.Instance.returnClothToPanel("Hat", this.oldHat, true);
			PanelItemBehaviour.Instance.scrollRect.updateNumOfItem();
		}
		this.oldHat = this.curHat;
		if (!string.IsNullOrEmpty(this.oldShirt) && this.oldShirt != this.curShirt)
		{
			PanelItemBehaviour.Instance.returnClothToPanel("Shirt", this.oldShirt, true);
			PanelItemBehaviour.Instance.scrollRect.updateNumOfItem();
		}
		this.oldShirt = this.curShirt;
		if (!string.IsNullOrEmpty(this.oldWing) && this.oldWing != this.curWing)
		{
			PanelItemBehaviour.Instance.returnClothToPanel("Wing", this.oldWing, true);
			PanelItemBehaviour.Instance.scrollRect.updateNumOfItem();
		}
		this.oldWing = this.curWing;
		for (int j = 0; j < this.listPanelLoader.Count; j++)
		{
			this.listPanelLoader[j].UpdateListStatus();
		}
		PlayerDataManager.Instance.Save();
		Singleton<SoundController>.Instance.playSound(36, false);
	}

	/// <summary>
	/// Dims the screen and blocks input, then asks whether to open the coin shop. Every path that
	/// ends the dialog calls EnableUI. The shop path does so through its first callback, and its
	/// second callback sets MoreCoins.Instance.source.
	/// </summary>
	public void OnNotEnoughCoin()
	{
		this.DisableUI();
		AppManager.ShowYesNo(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_COIN_TITLE, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_COIN_DESC, delegate
		{
			MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Coin, delegate
			{
				this.EnableUI();
			}, delegate
			{
				MoreCoins.Instance.source = "PURCHASE_CLOTHES";
			});
		}, delegate
		{
			this.EnableUI();
		}, delegate
		{
			this.EnableUI();
		}, Singleton<GameText>.Instance.TEXT_DIALOG_YES, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_NOW, 4, "overlay");
	}

	/// <summary>
	/// Same flow as OnNotEnoughCoin for diamonds. The shop path sets IAPController.source instead.
	/// </summary>
	public void OnNotEnoughDiamond()
	{
		this.DisableUI();
		AppManager.ShowYesNo(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC, delegate
		{
			MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Diamond, delegate
			{
				this.EnableUI();
			}, delegate
			{
				IAPController.source = "UNLOCK_CLOTHES";
			});
		}, delegate
		{
			this.EnableUI();
		}, delegate
		{
			this.EnableUI();
		}, Singleton<GameText>.Instance.TEXT_DIALOG_YES, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_NOW, 4, "overlay");
	}

	/// <summary>
	/// Restores the clothes from the last SetUp, drops every slot's price and recomputes, which
	/// hides buy and cancel.
	/// </summary>
	public void OnTouchCancel()
	{
		this.ResetAllCloth();
		for (int i = 0; i < this.slots.Length; i++)
		{
			this.slots[i].ClearPrice();
		}
		this.UpdateCost();
		Singleton<SoundController>.Instance.playButtonSound();
	}

	public void OnTouchClose()
	{
		Singleton<SoundController>.Instance.playButtonSound();
		this.HideShop(true);
	}

	/// <summary>
	/// Wraps past the end to 0. Example: with 3 dogs, index 2 becomes 3, then 0. Pending prices are
	/// dropped for the new dog.
	/// </summary>
	public void OnTouchNextMeow()
	{
		this.ShowSmokeEffect();
		this.meowIndex++;
		this.meowIndex = ((this.meowIndex < this.listDog.Count) ? this.meowIndex : 0);
		this.SetUp(this.listDog[this.meowIndex], false, string.Empty, string.Empty, string.Empty, string.Empty);
		this.CurrentPanel.UpdateListStatus();
		this.CurrentPanel.UpdateName(this.CurrentSlot, new bool[0]);
		Array.ForEach(this.slots, (ButtonSlotBehaviour slot) => slot.ClearPrice());
		this.UpdateCost();
		Singleton<SoundController>.Instance.playButtonSound();
	}

	public void OnTouchPrevMeow()
	{
		this.ShowSmokeEffect();
		this.meowIndex--;
		// Below zero wraps to the last index. Example: 0 becomes -1, then Count - 1.
		this.meowIndex = ((this.meowIndex >= 0) ? this.meowIndex : (this.listDog.Count - 1));
		this.SetUp(this.listDog[this.meowIndex], false, string.Empty, string.Empty, string.Empty, string.Empty);
		this.CurrentPanel.UpdateListStatus();
		this.CurrentPanel.UpdateName(this.CurrentSlot, new bool[0]);
		Array.ForEach(this.slots, (ButtonSlotBehaviour slot) => slot.ClearPrice());
		this.UpdateCost();
		Singleton<SoundController>.Instance.playButtonSound();
	}

	/// <summary>
	/// Copies the name field into the dog's properties, if a dog is bound.
	/// </summary>
	public void OnRenameDone()
	{
		if (this.currentDog != null)
		{
			this.currentDog.dogProperties.name = this.txtCatName.text;
		}
	}

	/// <summary>
	/// Raises the sorting order of the canvas holding the simulation's black overlay, disables this
	/// canvas's raycaster and fades the dim image to half alpha.
	/// </summary>
	public void DisableUI()
	{
		UnityEngine.Canvas component = MonoSingleton<SimulationInstanceBehaviour>.Instance.black.transform.parent.GetComponent<UnityEngine.Canvas>();
		component.sortingOrder = 3;
		this.graphicRaycaster.enabled = false;
		this.fadeImage.enabled = true;
		this.fadeImage.DOFade(0.5f, 0.3f);
	}

	/// <summary>
	/// Reverses DisableUI. The dim image is disabled only after its fade to zero finishes.
	/// </summary>
	public void EnableUI()
	{
		UnityEngine.Canvas component = MonoSingleton<SimulationInstanceBehaviour>.Instance.black.transform.parent.GetComponent<UnityEngine.Canvas>();
		component.sortingOrder = 0;
		this.graphicRaycaster.enabled = true;
		MonoSingleton<SimulationInstanceBehaviour>.Instance.HUD.SetActive(true);
		this.fadeImage.DOFade(0f, 0.3f).OnComplete(delegate
		{
			this.fadeImage.enabled = false;
		});
	}

	/// <summary>
	/// Caches the button label components on first use, then sets their localized text and font and
	/// has each panel reload its own labels.
	/// </summary>
	private void ReloadLanguage()
	{
		if (this.txtBuy == null)
		{
			this.txtBuy = this.btnBuy.GetComponentInChildren<UnityEngine.UI.Text>();
		}
		if (this.txtClose == null)
		{
			this.txtClose = this.btnClose.GetComponentInChildren<UnityEngine.UI.Text>();
		}
		if (this.txtCancel == null)
		{
			this.txtCancel = this.btnCancel.GetComponentInChildren<UnityEngine.UI.Text>();
		}
		this.txtBuy.text = Singleton<GameText>.Instance.TEXT_DIALOG_BUY;
		this.txtBuy.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
		this.txtCancel.text = Singleton<GameText>.Instance.TEXT_DRESSING_ROOM_CANCEL;
		this.txtCancel.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
		this.txtClose.text = Singleton<GameText>.Instance.TEXT_DAILY_REWARD_CLOSE;
		this.txtClose.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
		for (int i = 0; i < this.listPanelLoader.Count; i++)
		{
			this.listPanelLoader[i].ReloadLanguage();
		}
	}

	/// <summary>
	/// Finds the panels whose first slot holds items of the combo's type, then clicks every slot in
	/// them whose item ID equals the combo's. Each panel's listClothSlot must be non-empty for this
	/// check.
	/// </summary>
	public void ShowComboClothes(DailyMissionCloth combo)
	{
		for (int i = 0; i < this.listPanelLoader.Count; i++)
		{
			if (this.listPanelLoader[i].listClothSlot[0].mChild.mType == combo.type.ToString())
			{
				using (System.Collections.Generic.List<ClothShopSlot>.Enumerator enumerator = this.listPanelLoader[i].listClothSlot.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						ClothShopSlot current = enumerator.Current;
						if (current.mChild.mID == combo.id)
						{
							current.OnClick();
						}
					}
				}
			}
		}
	}

	public enum DressingRoomState
	{
		Disappear,
		AppearPanel,
		ShowShop,
		/// <summary>
		/// DEFAULT shares Disappear's value, so an unset state counts as Disappear.
		/// </summary>
		DEFAULT = Disappear
	}

	/// <summary>
	/// Comparison against levelMax used by GetRandomItems.
	/// </summary>
	public enum GetValue
	{
		Smaller,
		Equal,
		Bigger
	}

	/// <summary>
	/// Category used by GetItemWithID. It maps Hat, Face, Shirt and Wing to panel loaders 0 to 3.
	/// </summary>
	public enum TypeItem
	{
		Hat,
		Face,
		Shirt,
		Wing
	}

}
