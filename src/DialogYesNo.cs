/*
 * A reusable two-button confirmation dialog. Show sets the title, message, button labels and up to
 * three callbacks. Each of the yes, no and close buttons hides the dialog, destroys it in the hide
 * callback, and then runs its own callback through AppManager.SafeCall.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DialogYesNo : Dialog {
    public Text mTitle;
    public Text mDescription;
    public Text btnNoText;
    public Text btnYesText;


    /// <summary>
    /// These are null until Show assigns them, so a button pressed before Show passes null to
    /// AppManager.SafeCall.
    /// </summary>
    private Action YesAction;
    private Action NoAction;
    private Action CloseAction;
    
    protected override void Init() {
        base.Init();
        mTitle.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        mDescription.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        btnNoText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        btnYesText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
    }

    /// <summary>
    /// The labels default to YES and NO, and any callback that is left out stays null.
    /// </summary>
    public void Show(string title, string message, Action yes = null, Action no = null, Action close = null, string yestext = "YES", string notext = "NO")    {
        mTitle.text = title;
        mDescription.text = message;
        YesAction = yes;
        NoAction = no;
        CloseAction = close;
        btnNoText.text = notext;
        btnYesText.text = yestext;
    }

    public override void OnTouchCloseButton() {
        hideWithAction(delegate()  {
            destroy();
            AppManager.SafeCall(CloseAction);
        });
        // The button sound plays right after the hide is started, not inside the hide callback.
        Singleton<SoundController>.Instance.playButtonSound();
    }

    public void OnTouchNoButton() {
        hideWithAction(delegate() {
            destroy();
            AppManager.SafeCall(NoAction);
        });
        Singleton<SoundController>.Instance.playButtonSound();
    }

    public void OnTouchYesButton() {
        hideWithAction(delegate() {
            destroy();
            AppManager.SafeCall(YesAction);
        });
        Singleton<SoundController>.Instance.playButtonSound();
    }
}
