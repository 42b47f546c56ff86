/*
 * Dialog shown when storage is full, offering to remove an old item, remove the current item or
 * upgrade the inventory. Callers supply the remove actions through the setters and then call Show.
 * Show fades in the backdrop and, after one second, sets IsReady so the three choice buttons
 * respond. Removing an old item opens the donate box; during chest unlocking it first runs the
 * remove-old action and rechecks the unlock afterwards. Upgrading passes mEndAction on to the
 * storage offer dialog, and IsReady is cleared on disable.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using SmartLocalization;

public class DialogNoSpaceBehaviour : Dialog
{
    public Image black;
    private Vector3 OriginalPosition;
    private System.Action removeCurrentItemAction;
    private System.Action removeOldItemAction;
    protected bool IsReady = false;


    protected override void Init()
    {
        base.Init();
        Text text;
        text = AppManager.SafeGetChildComponent<Text>(this.transform, 0, 1, 0);
        text.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(text, Singleton<GameText>.Instance.TEXT_PREFAB_NO_SPACE_TITLE);
        text = AppManager.SafeGetChildComponent<Text>(this.transform, 1);
        text.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(text, Singleton<GameText>.Instance.TEXT_PREFAB_NO_SPACE_DESC);
        text = AppManager.SafeGetChildComponent<Text>(this.transform, 2, 0);
        text.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(text, Singleton<GameText>.Instance.TEXT_PREFAB_NO_SPACE_REMOVE_OLD);
        text = AppManager.SafeGetChildComponent<Text>(this.transform, 3, 0);
        text.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(text, Singleton<GameText>.Instance.TEXT_PREFAB_NO_SPACE_REMOVE_CURRENT);
        text = AppManager.SafeGetChildComponent<Text>(this.transform, 4, 0);
        text.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(text, Singleton<GameText>.Instance.TEXT_PREFAB_NO_SPACE_UPGRADE_INVENTORY);
    }

    public void Show(bool isShowRemoveCurrent = false)
    {
        // The position is saved so OnTouchUpgradeInventory can restore it. The remove-current
        // button (child 3) stays visible only when asked for.
        this.OriginalPosition = transform.position;
        if (!isShowRemoveCurrent)
        {
            // hide remove current item 
            Transform removeCurrentButton = transform.GetChild(3);
            if (removeCurrentButton != null)
            {
                removeCurrentButton.gameObject.SetActive(false);
            }
        }
        black.DOFade(0.7f, 0.3f);

        // Until DoTouch runs a second later, the remove and upgrade handlers return early; the
        // close button is not gated.
        Invoke("DoTouch", 1);
    }

    protected void DoTouch()
    {
        IsReady = true;
    }

    public void SetRemoveCurrentItemAction(System.Action callback)
    {
        removeCurrentItemAction = callback;
    }
    public void SetRemoveOldItemAction(System.Action removeOldAction)
    {
        removeOldItemAction = removeOldAction;
    }

    public override void OnTouchCloseButton()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        black.DOFade(0f, 0.3f);
        this.hideWithAction(() => {
            this.destroy();
            // mEndAction takes priority; otherwise the simulation UI comes back unless a chest is
            // being unlocked.
            if (mEndAction != null)
            {
                mEndAction();
            }
            else if (!MonoSingleton<SimulationInstanceBehaviour>.Instance.isUnlockingChest)
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
            }
        });
    }

    public void OnTouchRemoveOld()
    {
        if (!IsReady) return;
        Singleton<SoundController>.Instance.playButtonSound();
        black.DOFade(0f, 0.3f);
        this.hideWithAction(() => {

            this.destroy();
			// In the chest-unlocking flow the old item is removed first, and when the donate box
			// finishes, the chest unlock is checked again with false.
			if (MonoSingleton<SimulationInstanceBehaviour>.Instance.isUnlockingChest)
			{
				if (removeOldItemAction != null)
				{
					removeOldItemAction();
				}
                MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowDonateBox(() =>
                {
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.CheckUnlockChest(false);
                });
			}
			else
			{
                MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowDonateBox(mEndAction);
			}
        });
    }

    public void OnTouchRemoveCurrent()
    {
        if (!IsReady) return;
        Singleton<SoundController>.Instance.playButtonSound();
        black.DOFade(0f, 0.3f);
        this.hideWithAction(() => {
            this.destroy();
            if (removeCurrentItemAction != null)
            {
                removeCurrentItemAction();
                // Cleared after one call so the action cannot run twice.
                removeCurrentItemAction = null;
            }
        });
    }

    public void OnTouchUpgradeInventory()
    {
        if (!IsReady) return;
        Singleton<SoundController>.Instance.playButtonSound();
        black.DOFade(0f, 0.3f);
        // Destroyed at once rather than through hideWithAction, then moved back to the position
        // saved in Show before the storage offer opens with the same end action.
        this.destroy();

        transform.position = OriginalPosition;
        AppManager.ShowDialog("prefabs/simulation/DialogStorageOffer", null, mEndAction);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Cleared so a later showing needs a fresh Show and its delay before the buttons respond.
        IsReady = false;
    }
}
