/*
 * Extends Unity's ScrollRect into a horizontal strip of cat, cloth and effect items. init (or
 * RefreshAll, which feeds it the current player data) instantiates one prefab per entry into
 * itemList. Most add, insert and remove methods change itemList, often the matching backing
 * collection too (mCats, mCloths with mClothList, or mToys with mToyList), and then call
 * updateListItem. updateListItem lays the items out left to right and recounts numOfItem. Dragging
 * can be switched off at any time, and disableDrag ends a drag that is already running.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ScrollRectBehaviour : ScrollRect{
    /// <summary>
    /// Gap between neighbouring items and the margin before the first one; Init sets it to 40.
    /// </summary>
    private float mOffset;
    /// <summary>
    /// Checked by the drag overrides; while false, ScrollRect never receives drag events.
    /// </summary>
    private bool isDragable = true;
	public List<Item> itemList = new List<Item>();//list item
	/// <summary>
	/// Cats count 1 each and other items add their mQuatity; updateNumOfItem rebuilds this value.
	/// </summary>
	private int numOfItem;//total quatity of items, not quatity of Item

    //datas
    public List<DogProperties>                   mCats;
    public DictionaryOfStringAndDictStringInt    mCloths;
	public List<FancyDogs.ClothId> mClothList;
    public DictionaryOfStringAndInt              mToys;
	public List<string> mToyList;

    /// <summary>
    /// Holds the latest drag event while a drag runs, so disableDrag can end that drag; OnEndDrag
    /// clears it.
    /// </summary>
    private PointerEventData LastEventData;
    private RectTransform rect;
    private Vector2 tempVec;


    //--------------------------------public varible---------------------------
    public Vector2 mSize
    {
        // rect is assigned only by Init, so reading or writing mSize before Init or init throws a
        // NullReferenceException.
        get { return rect.sizeDelta; }
        set { rect.sizeDelta = value; }
    }

    public bool IsStartDrag;
    public void init(List<DogProperties> cats, DictionaryOfStringAndDictStringInt cloths,DictionaryOfStringAndInt effects
		, List<FancyDogs.ClothId> clothList, List<string> effectList)
    {
        // Init must run first: it supplies a fresh itemList and sets rect and the mOffset spacing
        // used by updateListItem.
        Init();
        mCats   = cats;
        mCloths = cloths;
        mToys   = effects;

		mClothList = clothList;
		mToyList = effectList;

        //create items
        for (int i = 0; i < mCats.Count; i++)
        {
            // Items are added as cats, then clothes in clothList order, then effects in effectList
            // order, which is the left-to-right order of the strip.
            DogProperties mProp = mCats[i];
            createCat(ref itemList, mProp);
        }

		for (int i = 0; i < clothList.Count; i++) {
			// The quantity comes from cloths[type][id], so each clothList entry needs a matching
			// entry in cloths.
			createClothItem(ref itemList, clothList [i].clothType, clothList [i].clothId, cloths [clothList [i].clothType] [clothList [i].clothId]);
		}

        for (int i = 0; i < effectList.Count; i++) {
			// effectList[i] names the effect prefab, and effects[effectList[i]] supplies its
			// quantity.
			createEffect(ref itemList, effectList[i], effects[effectList[i]]);
        }
        updateListItem(itemList);

        updateNumOfItem();
    }

    public void Init()
    {
        itemList = new List<Item>();
        rect     = GetComponent<RectTransform>();
        mOffset  = 40f;
    }

    //first time 	
	private void createClothItem(ref List<Item> items, string type, string id, int quatity)
    {
		// An id may carry a '#' suffix. The part before the first '#' looks up the shop entry,
		// while mID keeps the full id, so "hat#2" looks up "hat" but stays "hat#2".
		var id2 = id;
		if (id.IndexOf('#') >= 0) {
			id2 = id.Split ('#') [0];
		}

		var _item = Instantiate(Resources.Load("prefabs/simulation/ware/cloth/ClothItem")) as GameObject;
        var itemBeh = _item.GetComponent<ClothItemBehaviour>();
		itemBeh.Init(quatity, GameModel.Instance.getShopItemWithId(id2, type));
		itemBeh.mID = id;

		// A missing type or id in listClothNotice throws and is caught, which leaves the prefab's
		// notice state as it is.
		try{
			if (PlayerDataManager.Instance.Current.listClothNotice[type][id] == 1 ){
				itemBeh.notice.SetActive(true);
			}
		}catch(System.Exception  e){
		}
        items.Add(itemBeh);
    }

    private void createCat(ref List<Item> items , DogProperties prop)
    {
        var item     = Instantiate(Resources.Load("prefabs/simulation/ware/cat/MeowItem")) as GameObject;
        var itemBeh = item.GetComponent<CatItemBehaviour>();
        itemBeh.Init(prop);
        // Only a cat with id 0 shows its notice.
        if (prop.id == 0)
        {
            itemBeh.notice.SetActive(true);
        }
        else
            {
            itemBeh.notice.SetActive(false);
        }
        items.Add(itemBeh);
    }

	private void createEffect(ref List<Item> items , string id, int quatity)
    {
        var item = Instantiate(Resources.Load("prefabs/simulation/ware/effect/" + id)) as GameObject;
        var itemBeh = item.GetComponent<Item>();
		itemBeh.Init(quatity);
        items.Add(itemBeh);
    }

	private void insertCloth(ref List<Item> items, string type, string id, int quatity, int index)
    {
		var _item = Instantiate(Resources.Load("prefabs/simulation/ware/cloth/ClothItem")) as GameObject;
        var itemBeh = _item.GetComponent<ClothItemBehaviour>();

		var id2 = id;
		// Split on an id without '#' returns the whole id, so no check is needed. Unlike
		// createClothItem, this does no notice lookup.
		id2 = id2.Split('#')[0];
		ShopItemProperty property = GameModel.Instance.getShopItemWithId(id2, type);

		itemBeh.Init(quatity, property);
		itemBeh.mID = id;

        items.Insert(index, itemBeh);
    }

    private void insertCat(ref List<Item> items, DogProperties meowProp, int index)
    {
        var item = Instantiate(Resources.Load("prefabs/simulation/ware/cat/MeowItem")) as GameObject;
        var itemBeh = item.GetComponent<CatItemBehaviour>();
        itemBeh.Init(meowProp);
        // A cat with id 0 keeps the notice state of the prefab.
        if (meowProp.id != 0)
        {
            itemBeh.notice.SetActive(false);
        }
        items.Insert(index, itemBeh);
    }

	private void insertEffect(ref List<Item> items, string id, int quatity, int index)
    {
        var item = Instantiate(Resources.Load("prefabs/simulation/ware/effect/" + id)) as GameObject;
        var itemBeh = item.GetComponent<Item>();
		itemBeh.Init(quatity);
        items.Insert(index, itemBeh);
    }

    public Item getItem(int index)
    {
        // An out-of-range index returns null instead of throwing.
        if (index < 0 || index >= itemList.Count)
        {
            return null;
        }
        return itemList[index];
    }

    //disable except a item in list
    public void disableAllItem(int exceptIndex = -1)
    {
        for (var i = 0; i < itemList.Count; i++)
        {
            // The default -1 short-circuits the test, so every item is hidden.
            if (exceptIndex == -1 || i != exceptIndex)
            {
                itemList[i].gameObject.SetActive(false);
            }
        }
    }

    public void disableBlockRaycastAll()
    {
        for (var i = 0; i < itemList.Count; i++)
        {
            itemList[i].disableBlockRayCast();
        }
    }

    public void EnableBlockRaycastAll()
    {
        for (var i = 0; i < itemList.Count; i++)
        {
            itemList[i].enableBlockRayCast();
        }
    }

    public void clearAllItemInList()
    {
        for (var i = 0; i < itemList.Count; i++)
        {
            Destroy(itemList[i].gameObject);
        }
        itemList.Clear();
    }

    public void setUpItemListWithFirstCatItem()
    {
        // Empties itemList without destroying the current items, then builds a single item from
        // the first cat. An empty mCats leaves the list empty.
        itemList.Clear();
        foreach (DogProperties aCat in mCats)
        {
            createCat(ref itemList, aCat);
            break;
        }
        setUpItemList(itemList);
    }
    public void setUpItemListWithFirstClothItem()
    {
        itemList.Clear();
        bool isFind = false;
        // Takes the first id of the first type that has any ids. Types with no ids are passed over
        // because the inner loop runs zero times.
        foreach (var item in mCloths)
        {
            foreach (var subitem in item.Value)
            {
                createClothItem(ref itemList, item.Key, subitem.Key, subitem.Value);
                isFind = true;
                break;
            }
            if (isFind == true){
                break;
            }
        }
        setUpItemList(itemList);
    }

    public void setUpItemList(List<Item> list)
    {
        updateListItem(list);
        updateNumOfItem();
    }

    ///////////////////////////////////////
    // Methods
    ///////////////////////////////////////
    public void disableDrag()
    {
        isDragable = false;
        if (LastEventData == null)
        {
            return;
        }
        // Calls base.OnEndDrag directly because the OnEndDrag override returns early once
        // isDragable is false.
        base.OnEndDrag(LastEventData);
    }

    public void enableDrag()
    {
        isDragable = true;
    }

    private Item createItem(string type)
    {
		// Loads the prefab named by type from the item folder and returns its Item component.
		var _items = Resources.Load("prefabs/simulation/ware/item/" + type);
        var item = Instantiate(_items) as GameObject;
        var itemBeh  = item.GetComponent<Item>();

        return itemBeh;

    }

    //create Cat
    private Item createCat(string type)
    {
		var _items = Instantiate(Resources.Load("prefabs/simulation/ware/cat/MeowItem")) as GameObject;
        var itemBeh  = _items.GetComponent<Item>();
        return itemBeh;
    }

    //update total of items
    public void updateNumOfItem()
    {
        numOfItem = 0;
        foreach (Item item in itemList)
        {
            // For example, two cat items and one cloth item with mQuatity 3 give a numOfItem of 5.
            if (item.tag == "catitem")
            {
                numOfItem++;
            }
            else
            {
                numOfItem += item.mQuatity;
            }
        }
        PanelItemBehaviour.Instance.updateCurrentNumOfItemText();
    }

    //add a cat
    private void addCatToLast(CatItemBehaviour catItem)
    {
        createCat(ref itemList, catItem.meowProp);
        updateListItem(itemList);
        mCats.Add(catItem.meowProp);
    }

    public void addCatToFirst(DogProperties prop)
    {
        // The new item goes to the end of itemList, while prop goes to the head of mCats.
        createCat(ref itemList, prop);
        updateListItem(itemList);
        mCats.Insert(0, prop);
    }

    public void addCatToList(string itemID)
    {


        // Matches by mID alone, so the first item of any kind with that id gets the extra
        // quantity. An unknown id does nothing.
        Item item = GetItem(itemList, itemID);
        if (item == null)
        {
            return;
        }
        item.addQuatity(1);
        item.updateQuatity();

    }

    //insert a cat in the coordinates of screen
    public void insertCatToList(CatItemBehaviour catItem, Vector3 worldpos)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            // The cat goes before the first item whose world x lies to the right of the drop
            // point. With items at x 1, 3 and 5, a drop at x 4 inserts at index 2. In both
            // branches the cat is appended to mCats.
            if (worldpos.x < itemList[i].transform.position.x)
            {
                insertCat(ref itemList, catItem.meowProp, i);
                updateListItem(itemList);
                mCats.Add(catItem.meowProp);
                return;
            }
        }
        addCatToLast(catItem);
    }

    public void insertCatToList(DogProperties meoProp, Vector3 worldpos)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            if (worldpos.x < itemList[i].transform.position.x)
            {
                insertCat(ref itemList, meoProp, i);
                updateListItem(itemList);
                mCats.Add(meoProp);
                return;
            }
        }
        // When no item lies to the right, this falls back to addCatToFirst, which places the item
        // at the end of itemList.
        addCatToFirst(meoProp);
    }


    public void removeCatFromList(CatItemBehaviour catItem, bool destroy = true)
    {
        if (itemList.Contains(catItem))
        {
            itemList.Remove(catItem);
        }
        mCats.Remove(catItem.meowProp);
        updateListItem(itemList);
        // With destroy false the GameObject stays alive, and the caller keeps it.
        if (destroy)
        {
            Destroy(catItem.gameObject);
        }
    }

    //add a cloths
	public void addClothToList(string type, string id, int quatity = 1)
    {
		// Matches on both type and id. When no such item exists, the call does nothing.
		Item item = GetItem(itemList, type, id);
        if (item == null)
        {
            return;
        }
        item.addQuatity(quatity);
        item.updateQuatity();
        updateListItem(itemList);
    }

	public void insertClothToFirst(string type, string id, int quatity = 1)
    {
		insertCloth(ref itemList, type, id, quatity, 0);
        updateListItem(itemList);
		var item =  mCloths[type];
		// Hands the inner dictionary for type to AppManager.SafeAddDictionary with id and quatity.
		AppManager.SafeAddDictionary(ref item, id, quatity);

		// Removing any existing (type, id) entries before inserting at index 0 leaves the pair
		// exactly once, at the front of mClothList.
		removeClothFromClothList (type, id);

		mClothList.Insert (0, new FancyDogs.ClothId(type, id));

    }

	public void insertClothToList(string type, string id, Vector3 worldpos, int quatity = 1)
    {

		// idx counts only active items and serves as the index into mClothList, so this relies on
		// the active items being the clothes in mClothList order. For example, with active items
		// at x 0, 2 and 4 and three clothes, a drop at x 3 inserts before the third item, at
		// mClothList index 2.
		int idx = 0;
		for (int i = 0; i < itemList.Count; i++)
		{
			if (!itemList [i].gameObject.activeSelf) {
			} else {
				// Once idx reaches mClothList.Count, later items are only counted and never
				// compared.
				if (idx < mClothList.Count) {
					if (worldpos.x < itemList [i].transform.position.x) {
						insertCloth (ref itemList, type, id, quatity, i);
						updateListItem (itemList);
						var item =  mCloths[type];
						AppManager.SafeAddDictionary (ref item, id, quatity);
						mClothList.Insert (idx, new FancyDogs.ClothId(type, id));
						return;
					} else {
					}
				}
				idx++;
			}
		}
		// When no active item lies to the right, the cloth goes to the front through
		// insertClothToFirst.
		insertClothToFirst(type, id, quatity);
    }

	public void removeClothFromClothList(string type, string id){

		if (mClothList.Count <= 0) {
			return;
		}
		// Walking backwards stops RemoveAt from shifting entries not yet visited, so every
		// duplicate is removed.
		for (int j = mClothList.Count - 1; j >= 0; j--) {
			if (mClothList [j].clothType == type && mClothList[j].clothId == id) {
				mClothList.RemoveAt (j);
			}
		}
	}

	public void removeClothFromList(ClothItemBehaviour clothItem)	{
		if (itemList.Contains (clothItem)) {
			itemList.Remove (clothItem);
		}

		if (mCloths.ContainsKey (clothItem.mType) && mCloths[clothItem.mType].ContainsKey(clothItem.mID) ) {
			// Removes the whole id entry from mCloths rather than lowering its quantity.
			mCloths[clothItem.mType].Remove (clothItem.mID);
		}

		removeClothFromClothList (clothItem.mType, clothItem.mID);

		Destroy (clothItem.gameObject);
		updateListItem (itemList);

	}

	public void updateNotice(){
		for (int i = 0; i < itemList.Count; i++) {
			Item item = itemList [i];
			string tag = item.gameObject.tag;

			// Notices are only switched on here, never off, and a missing key throws and is
			// swallowed. Effect notices are keyed by mID alone.
			if (tag == "clothitem") {
				try {
					if (PlayerDataManager.Instance.Current.listClothNotice[item.mType][item.mID] == 1 ){
						item.notice.SetActive(true);
					}
				}catch(System.Exception  e) {
				}

			}else if(tag == "effectitem") {
				try {
					if (PlayerDataManager.Instance.Current.listEffectNotice[item.mID] == 1){
						item.notice.SetActive(true);
					}
				}catch(System.Exception  e){
				}
			}
		}
	}

	//efefct
	private void removeEffectFromList(string id) {
		if (mToyList.Count <= 0) {
			return;
		}
		for (int j = mToyList.Count - 1; j >= 0; j--) {

			if (mToyList [j] == id) {
				mToyList.RemoveAt (j);
			}
		}
	}


	private void addEffectToLast(string id, int quatity = 1) {
		createEffect(ref itemList, id, quatity);
		updateListItem(itemList);
		// Unlike insertEffectToFirst, this leaves mToyList unchanged.
		AppManager.SafeAddDictionary(ref mToys, id, quatity);
	}

	private void insertEffectToFirst(string id, int quatity = 1) {
		insertEffect(ref itemList, id, quatity, 0);
		updateListItem(itemList);

		AppManager.SafeAddDictionary(ref mToys, id, quatity);
		removeEffectFromList(id);
		mToyList.Insert(0, id);
	}

	public void addEffectToList(string id, int quatity = 1) {
		// Matches by mID only, like addCatToList.
		Item item = GetItem(itemList, id);
		if (item == null) {
			return;
		}
		item.addQuatity(quatity);
		item.updateQuatity();
		updateListItem(itemList);
	}


	public void insertEffectToList(string id, Vector3 worldpos, int quatity = 1) {

		int idx = 0;
		for (int i = 0; i < itemList.Count; i++){
			if (!itemList [i].gameObject.activeSelf) {
			} else {
				// Uses the same scan as insertClothToList, with mToyList supplying the positions.
				if (idx < mToyList.Count) {
					if (worldpos.x < itemList [i].transform.position.x) {
						insertEffect (ref itemList, id, quatity, i);
						updateListItem (itemList);
						AppManager.SafeAddDictionary (ref mToys, id, quatity);
						mToyList.Insert (idx, id);
						return;
					} else {
					}
				}
				idx++;
			}
		}
		insertEffectToFirst(id, quatity);
	}

	public void removeEffectFromList(Item effectItem) {
		if (itemList.Contains (effectItem)) {
			itemList.Remove (effectItem);
		}

		if (mToys.ContainsKey (effectItem.mID)) {
			// Removes the whole mToys entry for the id, whatever its quantity.
			mToys.Remove(effectItem.mID);
		}

		removeEffectFromList(effectItem.mID);
		Destroy (effectItem.gameObject);
		updateListItem (itemList);
	}

    ///////////////////////////////////////
    // Reset For Tab
    ///////////////////////////////////////
    public void updateContentWidth(float width)
    {
        // The viewport may be at most the parent's width scaled by Camera.main.aspect / 0.75. For
        // example, a parent 800 wide at aspect 1.5 caps the viewport at 1600. A width of 1200 then
        // gives a viewport and content of 1200, while a width of 2000 gives a viewport of 1600 and
        // content of 2000.
        float mWidth = this.transform.parent.GetComponent<RectTransform>().sizeDelta.x;
        mWidth *= Camera.main.aspect / 0.75f;

        tempVec = mSize;
        tempVec.x = width < mWidth ? width : mWidth;
        mSize = tempVec;

        tempVec = content.sizeDelta;
        // The content is never narrower than the viewport.
        tempVec.x = Mathf.Max(width, mSize.x);
        content.sizeDelta = tempVec;
    }

    //show list items by item parameter - type
    public void showListItemByType(List<string> types)
    {
        reactiveAll();
        // Scrolls back to the start after all items are shown again.
        content.anchoredPosition = Vector2.zero;

        float width = 0f;

        for (int i = 0; i < itemList.Count; i++)
        {
            string tag = itemList[i].gameObject.tag;

            // Items whose tag is not in types are hidden but stay in itemList.
            if (types.IndexOf(tag) < 0)
            {
                itemList[i].gameObject.SetActive(false);
            }
            else
            {
                width += itemList[i].mWidth;
            }
        }
    }

    //get quatity of Item by type(cats, cloths, effect)
    public int getQuantityOfItemByType(string type)
    {
		
        int count = 0;
        for (int i = 0; i < itemList.Count; i++)
        {
            string tag = itemList[i].gameObject.tag;

            if (tag.Equals(type))
            {
                // Cat items count 1 each and other items add their quantity, as in
                // updateNumOfItem. Tags must match exactly.
                if (type == "catitem")
                {
                    count++;
                }
                else
                {
                    count += itemList[i].mQuatity;
                }
            }
        }
        return count;
    }



	public void RefreshAll(){
		// Rebuilds the strip through init from PlayerDataManager's current dogs, clothes and toys.
		init (PlayerDataManager.Instance.Current.dogs, PlayerDataManager.Instance.Current.cloths, PlayerDataManager.Instance.Current.toys, PlayerDataManager.Instance.Current.clothsList,  PlayerDataManager.Instance.Current.toyList);
	}
    public void reactiveAll()
    {
        float width = 0f;
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].gameObject.SetActive(true);
            width += itemList[i].mWidth;
        }
    }

    public void updateListItem(List<Item> items)
    {
        // Counts and tab totals are refreshed even when items is empty.
        PanelItemBehaviour.Instance.UpdateTabQuantity();
        updateNumOfItem();

        if (items.Count == 0)
        {
            return;
        }
        float width  = 0;
        tempVec   = content.anchoredPosition;
        // Each item's centre is stored in mPosition. With content 1000 wide, mOffset 40 and items
        // 100 wide, the centres fall at -410, -270, -130 and so on.
        tempVec.x = -content.sizeDelta.x / 2f + mOffset;
        foreach (Item mItem in items)
        {
            // Parenting to null and then back to content makes the item the last child, so the
            // hierarchy order follows the list order.
            mItem.transform.SetParent(null);
            mItem.transform.SetParent(content.transform);
            // SetParent keeps the world transform by default, so the local scale is reset to one
            // afterwards.
            mItem.transform.localScale = Vector3.one;

            // Inactive items are given a position too.
            tempVec.x += mItem.mWidth / 2f;
            mItem.mPosition = tempVec;
            tempVec.x += mItem.mWidth / 2f + mOffset;

            if (mItem.gameObject.activeSelf)
            {
                width += mItem.mWidth;
            }
        }
    }

    public void updateCloth(string type, string id, int quatity)
    {
        // Overwrites the quantity directly, with no relayout or recount afterwards.
        mCloths[type][id] = quatity;
    }

    public void updateEffect(string type, int quatity)
    {
        mToys[type] = quatity;
    }


    public bool IsDragable(){
        return isDragable;
    }

    public bool IsItemInList(string id, string type = "")
    {
        // When itemList is null, an empty list is created so the search simply returns false.
        if (itemList == null){
            itemList = new List<Item>();
        }
        for (int i = 0; i < itemList.Count; i++)
        {
            Item item = itemList[i];
            // Unity's null check also skips items whose objects have been destroyed.
            if (item != null)
            {
                // An empty type, the default, matches on id alone.
                if (type != string.Empty)
                {
                    if (item.mType == type && item.mID == id)
                        return true;
                }
                else
                {
                    if (item.mID == id)
                        return true;
                }
            }
        }
        return false;
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (!isDragable)
        {
            return;
        }

        // Stored so that disableDrag can end this drag later.
        LastEventData = eventData;
        base.OnDrag(eventData);
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (!isDragable)
        {
            return;
        }

        IsStartDrag = true;
        base.OnBeginDrag(eventData);
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        if (!isDragable)
        {
            return;
        }

        base.OnEndDrag(eventData);
        // Clearing it tells disableDrag that no drag is running.
        LastEventData = null;
        return;
    }

    public int getNumOfItemInList()
    {
        return numOfItem;
    }

    public Item GetItem (List<Item> list, string itemid)
    {
        for (int i = 0; i < list.Count; i++)
        {
            Item item = list[i];
            
            if (item.mID == itemid)
            {
                return item;
            }
        }
        return null;
    }

    public Item GetItem(List<Item> list, string type, string itemid)
    {
        for (int i = 0; i < list.Count; i++)
        {
            Item item = list[i];

            if (item.mType == type && item.mID == itemid)
            {
                return item;
            }
        }
        return null;
    }

    public Item GetItem(string type, string itemid)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            Item item = itemList[i];

			if (item.mType == type && item.mID == itemid)
            {
                return item;
            }
        }
        return null;
    }
}
