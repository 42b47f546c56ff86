/*
 * Runs a donate box that takes items dragged from the item panel and pays a reward for them. While
 * an item is dragged, pointer enter and exit swap the wow and idle animations, and donateItem
 * parents the item under mItemHolder and plays the absorb animation. Update polls mAnim and
 * advances APPEAR to IDLE, WOWAPPEAR to WOWIDLE, DONATE to REOPEN to IDLE, and CANCEL to teardown.
 * Animation events bound in Start set the texts and credit coins or diamonds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using DG.Tweening;

public class DonateBehaviour : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler {

	private const string DONATE_APPEAR = "DonateBox_Appear";
	private const string DONATE_IDLE = "DonateBox_Idle";
	private const string DONATE_WOW_APPEAR = "DonateBox_Idle_WowAppear";
	private const string DONATE_WOW_IDLE = "DonateBox_Idle_Wow";
	private const string DONATE_CANCEL = "DonateBox_Disappear2";
	private const string DONATE_GOAWAY = "DonateBox_Disappear";
	private const string DONATE_RECEIVE_ITEM = "DonateBox_ItemAbsord";
	private const string DONATE_READY_RECEIVE_NEW_ITEM = "DonateBox_ItemAbsord2";

	private const string EVENT_TEXT_WOW = "ChangeText_Wow";
	private const string EVENT_TEXT_CANCEL = "ChangeText_Disappear2";
	private const string EVENT_TEXT_GOAWAY = "ChangeText_Disappear";
	private const string EVENT_TEXT_REOPEN = "ChangeText_Disappear3";

	[Header ("Animation Donate Box")]

	[SerializeField]
	public ParticleSystem ParticleLight;
	[SerializeField]
	public Transform ChatBoxBig;
	[SerializeField]
	public Transform ChatBoxSmall;
	/// <summary>
	/// Diamonds paid per donated cat; other items pay coins instead.
	/// </summary>
	const int BONUS_DIAMOND_FOR_ONE_CAT = 3;
	public Canvas parentCanvas;

	/// <summary>
	/// IDLE, WOWIDLE and DISCONNECT have no per-frame work in Update and change only through
	/// outside calls.
	/// </summary>
	private enum State {
		APPEAR,
		IDLE,
		WOWAPPEAR,
		WOWIDLE,
		CANCEL,
		DONATE,
		REOPEN,
		DISCONNECT
	}

	public SpineAnimationBehaviour mAnim;
	public Transform mItemHolder;
	public UnityEngine.UI.Text mText;
	public UnityEngine.UI.Text mTextReward;
	public UnityEngine.UI.Image mImage;
	public Sprite sprCoin;
	public Sprite sprDiamond;

	private State state = State.APPEAR;
	/// <summary>
	/// Callback from enable, run after the cancel animation; when it is null the simulation UI is
	/// restored instead.
	/// </summary>
	private Action mAction;

	private void Awake () {
		ParticleLight.Play();
	}
	// Use this for initialization
	private void Start () {
		mAnim.Init ();

		// Swaps the big chat box for the small reward box and fills the preview from the item
		// still being dragged.
		mAnim.setEventAction(EVENT_TEXT_WOW, delegate {
			enableReward();
			CaculateReward();
		});
		// Credits the item under mItemHolder, so it pays only while the item is still there;
		// updateDonateState empties the holder when the absorb animation ends. An empty holder
		// gives no text and no reward.
		mAnim.setEventAction(EVENT_TEXT_GOAWAY, delegate {
			if(mItemHolder.childCount == 0){
				return;
			}
			var child = mItemHolder.GetChild (0);
			if(child.tag == "catitem"){
				setTextDonateBoxCatLove();
				BonusReward();
			}else{
				setTextDonateBoxThankYou();
				BonusReward();
			}
		});
		mAnim.setEventAction(EVENT_TEXT_CANCEL, delegate {
			setTextDonateBoxBye();
		});
		setTextDonateBoxIntro ();
	}

	private void Update () {
		if (state == State.APPEAR) {
			updateAppearState ();
		} else if (state == State.WOWAPPEAR) {
			updateWowAppearState ();
		} else if (state == State.CANCEL) {
			updateCancelState ();
		} else if (state == State.DONATE) {
			updateDonateState ();
		} else if (state == State.REOPEN) {
			updateReopenState ();
		}
	}

	void updateAppearState () {
		if (mAnim.IsEndOfAnimation ()) {
			switchState (State.IDLE);
		}
	}

	void updateWowAppearState () {
		if (mAnim.IsEndOfAnimation ()) {
			switchState (State.WOWIDLE);
		}
	}

	public bool isCancel = false;
	/// <summary>
	/// Teardown order: DISCONNECT stops further Update work, the holder is emptied and the parent
	/// destroyed, then the callback or the UI restore runs.
	/// </summary>
	void updateCancelState () {
		if (mAnim.IsEndOfAnimation ()) {
			switchState (State.DISCONNECT);
			clear ();
			destroy();
			if(mAction!= null){
				mAction();
            }
            else {
				MonoSingleton<SimulationInstanceBehaviour>.Instance.black.MaxAlpha = 0.1f;
				MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
			}
		}
	}


	void updateDonateState () {
		if (mAnim.IsEndOfAnimation ()) {
			clear ();
			switchState (State.REOPEN);
		}
	}

	void updateReopenState () {
		if (mAnim.IsEndOfAnimation ()) {
			switchState (State.IDLE);
		}
	}

	/// <summary>
	/// Plays the new state's animation and side effects, then stores the state; re-entering a state
	/// restarts its animation, and APPEAR re-arms cancelDonate by clearing isCancel.
	/// </summary>
	void switchState (State newstate) {
		switch (newstate) {
		case State.APPEAR:
			isCancel = false;
			setTextDonateBoxIntro();
			mAnim.setAnim (DONATE_APPEAR, false, 0f);
			break;
		case State.IDLE:
			// DOKill stops a running shrink started by CANCEL so it doesn't fight this grow.
			this.ParticleLight.transform.DOKill();
			this.ParticleLight.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
			setTextDonateBoxIntro ();
			mAnim.setAnim (DONATE_IDLE, true, 0f);
			break;
		case State.WOWAPPEAR:
			mAnim.setAnim (DONATE_WOW_APPEAR, false, 0f);
			break;
		case State.WOWIDLE:
			mAnim.setAnim (DONATE_WOW_IDLE, true, 0f);
			break;
		case State.CANCEL:
			this.ParticleLight.transform.DOKill();
			this.ParticleLight.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack);
			mAnim.setAnim (DONATE_CANCEL, false, 0f);
			break;
		case State.DONATE:
			mText.text = string.Empty;
			mAnim.setAnim (DONATE_RECEIVE_ITEM, false, 0f);
			break;
		case State.REOPEN:
			setTextDonateBoxIntro();
			mAnim.setAnim (DONATE_READY_RECEIVE_NEW_ITEM, false, 0f);
			break;
		}
		state = newstate;
	}

	public bool IsDonateActivated(){
		return transform.parent.gameObject.activeSelf;
	}

	void clear () {

		if (mItemHolder.childCount > 0) {
			// Destroy is deferred to the end of the frame, so old children still count until then.
			for(int i = mItemHolder.childCount - 1; i >=0 ; i -- ){
				GameObject.Destroy(mItemHolder.GetChild(i).gameObject);
			}
		}
	}

	//public
	public void enable(System.Action ac){
		parentCanvas.worldCamera = MonoSingleton<SimulationInstanceBehaviour>.Instance.uiCamera;
		mAction = ac;
		state = State.APPEAR;
		Singleton<SoundController>.Instance.playSound(SOUND.SFX_DONATE_RECIEVED_POP);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.animBtnUFO.gameObject.SetActive(false);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPreventRayCast.gameObject.SetActive (true);
	}

	/// <summary>
	/// Hides the box rather than destroying it, resetting the animation and intro text so it can be
	/// shown again.
	/// </summary>
	public void disable () {
		mAnim.setAnim (DONATE_APPEAR, false, 0f);
		setTextDonateBoxIntro();
		transform.parent.gameObject.SetActive (false);
	}

	void destroy () {
		MonoSingleton<SimulationInstanceBehaviour>.Instance.animBtnUFO.gameObject.SetActive(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPreventRayCast.gameObject.SetActive (false);
		GameObject.Destroy (transform.parent.gameObject);
	}

	public void show () {
		switchState(State.APPEAR);
		PanelItemBehaviour.Instance.appear ();
	}

	/// <summary>
	/// Any previous item is destroyed, and the new one sits at the holder's origin at 1% scale. A
	/// donated cat is removed from the panel list, which is rebuilt and switched to the cat tab.
	/// </summary>
	public void donateItem (Item item) {
		clear ();
		Singleton<SoundController>.Instance.playSound(SOUND.SFX_ITEM_FANFARE);
		item.transform.SetParent (mItemHolder);
		item.transform.localPosition = Vector3.zero;
		item.transform.localScale = Vector3.one * 0.01f;
		if(item.tag == "catitem"){
			CatItemBehaviour _item = item.GetComponent<CatItemBehaviour> ();
			PanelItemBehaviour.Instance.scrollRect.removeCatFromList (_item, false);
			PanelItemBehaviour.Instance.scrollRect.clearAllItemInList ();
			PanelItemBehaviour.Instance.scrollRect.RefreshAll ();
			PanelItemBehaviour.Instance.OnClickTabCat ();
		}
		PanelItemBehaviour.Instance.UpdateTabQuantity ();
		switchState(State.DONATE);
	}
	/// <summary>
	/// Clothes and effects preview 3% of their shop cost in coins, truncated: a cost of 250 gives
	/// 7.5, shown as 7, and any cost under 34 shows 0. Cats show the diamond bonus; other tags
	/// leave the preview as it was.
	/// </summary>
	public void CaculateReward () {
		Item mItemChild = PanelItemBehaviour.Instance.currentDraggingObject;
		if(mItemChild != null){
			if (mItemChild.tag == "clothitem") {
				int costItem = (int)(GameModel.Instance.getShopItemWithId(mItemChild.mID, mItemChild.mType).Cost * 0.03f);
				mTextReward.text = costItem.ToString ();
				mImage.sprite = sprCoin;
			} else if (mItemChild.tag == "effectitem") {
				int costItem = (int)(GameModel.Instance.getFeaturedItemWithId (mItemChild.mID).Cost * 0.03f);
				mTextReward.text = costItem.ToString ();
				mImage.sprite = sprCoin;
			} else if (mItemChild.tag == "catitem") {
				mTextReward.text = BONUS_DIAMOND_FOR_ONE_CAT.ToString();
				mImage.sprite = sprDiamond;
			}
		}
	}
	/// <summary>
	/// Pays what the preview showed but reads the item from mItemHolder, not the drag slot, then
	/// refreshes the coin display and saves; cats also reload the dog book.
	/// </summary>
	public void BonusReward () {
		if (mItemHolder.GetChild (0) != null) {
			Transform child = mItemHolder.GetChild (0);
			if (child.tag == "clothitem") {
				ClothItemBehaviour item = child.GetComponent<ClothItemBehaviour> ();
                int costItem = (int)(GameModel.Instance.getShopItemWithId (item.mID, item.mType).Cost * 0.03f);
				bonusCoin (costItem);
				PlayerDataManager.Instance.Current.coin += costItem;
			} else if (child.tag == "effectitem") {
				Item item = child.GetComponent<Item> ();
				int costItem = (int)(GameModel.Instance.getFeaturedItemWithId (item.mID).Cost * 0.03f);
				bonusCoin (costItem);
				PlayerDataManager.Instance.Current.coin += costItem;
            } else if (child.tag == "catitem") {
				PlayerDataManager.Instance.Current.diamond +=BONUS_DIAMOND_FOR_ONE_CAT;
				bonusDiamond (BONUS_DIAMOND_FOR_ONE_CAT);
				MonoSingleton<SimulationInstanceBehaviour>.Instance.ReloadDogBook();
            }
			MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateCoinAndDiamond (true);
			PlayerDataManager.Instance.Save ();
		}
	}
	/// <summary>
	/// The fly effect shows at most 5 coins: a reward of 7 shows 5 while BonusReward credits all 7.
	/// </summary>
	public void bonusCoin(int value){
		if (value < 5) {
			MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowCoinFlyEffect (Camera.main.transform.position, value, 1, "top", 10);
		} else {
			MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowCoinFlyEffect (Camera.main.transform.position, 5, 1, "top", 10);
		}
	}

	public void bonusDiamond(int value){
		if (value < 5) {
			MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowDiamondFlyEffect (Camera.main.transform.position, value, 1, "top", 10);
		} else {
			MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowDiamondFlyEffect (Camera.main.transform.position, 5, 1, "top", 10);
		}
	}

	/// <summary>
	/// Repeated taps play the sound and the cancel animation only once; switching to APPEAR resets
	/// the flag.
	/// </summary>
	public void cancelDonate () {
		if (isCancel) {
			return;
		}
		isCancel = true;
		Singleton<SoundController>.Instance.playSound(SOUND.SFX_PANELBUTTON_03);
		switchState(State.CANCEL);
	}

	public void wowDonate () {
		switchState(State.WOWAPPEAR);
	}

	public void idleDonate () {
		switchState(State.IDLE);
	}
	/// <summary>
	/// Shrinks the big chat box, then shows and grows the small one; disableReward does the
	/// reverse. DOKill first stops a half-finished swap in the other direction.
	/// </summary>
	private void enableReward () {
		ChatBoxBig.transform.DOKill ();
		ChatBoxBig.transform.DOScale (Vector3.zero, 0.3f).SetEase (Ease.InBack).OnComplete (delegate () {
			ChatBoxBig.gameObject.SetActive (false);
			ChatBoxSmall.transform.DOKill ();
			ChatBoxSmall.gameObject.SetActive (true);
			ChatBoxSmall.DOScale (Vector3.one, 0.3f).SetEase (Ease.OutBack);
		});
	}
	private void disableReward () {
		ChatBoxSmall.transform.DOKill ();
		ChatBoxSmall.transform.DOScale (Vector3.zero, 0.3f).SetEase (Ease.InBack).OnComplete (delegate () {
			ChatBoxSmall.gameObject.SetActive (false);
			ChatBoxBig.transform.DOKill ();
			ChatBoxBig.gameObject.SetActive (true);
			ChatBoxBig.DOScale (Vector3.one, 0.3f).SetEase (Ease.OutBack);
		});
	}

	void setTextDonateBoxIntro(){
		disableReward ();
		mText.text = Singleton<GameText>.Instance.TEXT_DONATE_GIFT_MAR_FRIENDS;
	}

	void setTextDonateBoxWow(){
		enableReward ();
		mText.text = Singleton<GameText>.Instance.TEXT_DONATE_BOX_WOW;
	}

	void setTextDonateBoxThankYou(){
		disableReward ();
		mText.text = Singleton<GameText>.Instance.TEXT_SHOP_THANK_YOU;
	}

	void setTextDonateBoxCatLove(){
		disableReward();
		mText.text = Singleton<GameText>.Instance.TEXT_DONATE_CAT_PROMISE;
	}

	void setTextDonateBoxBye(){
		disableReward ();
		mText.text = Singleton<GameText>.Instance.TEXT_DONATE_BYE;
	}

	/// <summary>
	/// Only marks the dragged item as donated; moving it and paying for it are left to donateItem.
	/// </summary>
	public void OnDrop (PointerEventData eventData) {
		if (PanelItemBehaviour.Instance.currentDraggingObject == null) {
			return; 
		}
		PanelItemBehaviour.Instance.currentDraggingObject.isDonated = true;
	}

	/// <summary>
	/// Reacts only while something is being dragged.
	/// </summary>
	public void OnPointerEnter (PointerEventData eventData) {
		if (PanelItemBehaviour.Instance.currentDraggingObject != null) {
			wowDonate ();

		}
	}
	
	public void OnPointerExit (PointerEventData eventData) {
		if (PanelItemBehaviour.Instance.currentDraggingObject != null) {
			idleDonate ();
		}
	}
}
