/*
 * Shows an announcement dialog whose OK button runs a caller action, and delays showing it until
 * the screen is free. Show fills texts and fonts and picks the OK label and OK callback from the
 * announcement type. It then hides the object and starts WaitingForShowing on the simulation
 * singleton, because Unity cannot start a coroutine on an inactive object. That coroutine waits
 * for other dialogs, chest unlocking and tutorials to end, claims AppManager.mCurrentActiveDialog,
 * shows the dialog and resizes it. Each button hides the dialog, destroys it and then calls its
 * stored action.
 */
using SmartLocalization;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DialogForceUpdate : Dialog
{
    public Text mTitle;
    public Text mDescription;
    public Text btnOkText;
    public RectTransform content;
    Action OkAction;
    Action CloseAction;
    RectTransform rect;
    protected override void Awake()
    {
        base.Awake();
        rect = GetComponent<RectTransform>();
    }
    public void Show(string title, string message, string annoucementType, Action ok = null, Action close = null)
    {
        this.gameObject.SetActive(false);
        Font font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        mTitle.text = title;
        mTitle.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        mDescription.text = message;
        mDescription.font =  font;

        // GAMEUPDATE and URL keep separate OK and close callbacks; any other type shows a plain OK
        // label and makes OK run the close callback too.
        if (annoucementType == "GAMEUPDATE")
        {
            btnOkText.text = Singleton<GameText>.Instance.NEW_UPDATE_BUTTON_UPDATE_NOW;
            OkAction = ok;
            CloseAction = close;
        }
        else if (annoucementType == "URL")
        {
            btnOkText.text = "CHECK IT OUT";
            OkAction = ok;
            CloseAction = close;
        }
        else
        {
            btnOkText.text = Singleton<GameText>.Instance.TEXT_DIALOG_OK;
            OkAction = close;
            CloseAction = close;
        }

        btnOkText.font = font;

        MonoSingleton<SimulationInstanceBehaviour>.Instance.StartCoroutine(WaitingForShowing());
    }
    IEnumerator WaitingForShowing()
    {
        yield return new WaitForSeconds(0.5f);

        while (AppManager.mCurrentActiveDialog != null)
        {
            yield return null;
        }

        // Also waits while chests are pending or unlocking; the null check ends this wait if the
        // simulation singleton is gone.
        while (MonoSingleton<SimulationInstanceBehaviour>.Instance != null && (MonoSingleton<SimulationInstanceBehaviour>.Instance.IsHaveUnlockingChest || MonoSingleton<SimulationInstanceBehaviour>.Instance.isUnlockingChest || PlayerDataManager.Instance.Current.listChestCanOpen.Count > 0))
        {
            yield return null;
        }

        while (Singleton<TutorialManager>.Instance.IsTutorialRuning)
        {
            yield return null;
        }

        // If the simulation singleton is gone after the waits, the dialog is never shown.
        if (MonoSingleton<SimulationInstanceBehaviour>.Instance != null)
        {
            // Takes the active-dialog slot only when it is empty, and OnDisable clears the slot
            // only if this dialog holds it.
            if (AppManager.mCurrentActiveDialog == null)
            {
                AppManager.mCurrentActiveDialog = this;
            }
            MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true, true);
            gameObject.SetActive(true);
            MonoSingleton<SimulationInstanceBehaviour>.Instance.StartCoroutine(UpdateSize());
        }

    }

    public override void OnTouchCloseButton()
    {
        hideWithAction(() =>
        {
            destroy();
            AppManager.SafeCall(CloseAction);
        });
        Singleton<SoundController>.Instance.playButtonSound();
    }

    public void OnTouchOkButton()
    {
        hideWithAction(() =>
        {
            destroy();

            AppManager.SafeCall(OkAction);
        });
        Singleton<SoundController>.Instance.playButtonSound();
    }
    IEnumerator UpdateSize()
    {
        // Waiting for the end of the frame lets layout size the content first; the dialog keeps
        // its width and becomes 280 units taller than the content, e.g. content 400 gives 680.
        yield return new WaitForEndOfFrame();

        rect.sizeDelta = new Vector2(rect.rect.width, content.rect.height + 280);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (AppManager.mCurrentActiveDialog == this)
        {
            AppManager.mCurrentActiveDialog = null;
        }
    }
}
