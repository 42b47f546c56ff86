/*
 * Message popup built on Dialog. Show fills the title, body and OK label with their fonts and
 * stores the two callbacks, while the slide or scale-in comes from the base OnEnable. Either
 * button plays the hide, then destroys the dialog's parent and passes the matching callback to
 * AppManager.SafeCall.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogAlert : Dialog
{
    public Text mTitle;
    public Text mDescription;
    public Text btnOkText;
    System.Action OkAction;
    System.Action CloseAction;

    public void Show(string title, string message, System.Action ok = null, System.Action close = null, string oktxt = "OK")
    {
        mTitle.text = title;
        mTitle.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        mDescription.text = message;
        mDescription.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        OkAction = ok;
        CloseAction = close;
        btnOkText.text = oktxt;
        btnOkText.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
    }

    public override void OnTouchCloseButton()
    {
        this.hideWithAction(() =>
        {
            // Destroy only takes effect at the end of the frame, so the callback on the next line
            // still runs.
            this.destroy();
            AppManager.SafeCall(CloseAction);
        });
        Singleton<SoundController>.Instance.playButtonSound();
    }

    public void OnTouchOkButton()
    {
        this.hideWithAction (() => { 
            destroy();
            AppManager.SafeCall(OkAction);
        });
        Singleton<SoundController>.Instance.playButtonSound();
    }
}
