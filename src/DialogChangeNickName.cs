/*
 * Lets the player edit a nickname that starts from a given name or a localized default, and
 * filters bad words while the player types. When the player leaves the field with fewer than 4
 * characters, it goes back to the starting name. Closing the dialog by any of its three buttons
 * saves the field to PlayerPrefs, refreshes the social info, and then runs the optional callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class DialogChangeNickName : Dialog {
	public Text mTitle;
	public InputField mInputField;
	public Text mHint;
	public Text btnYesText;

    private Action callback;
    private string oldName;

	protected override void Init ()
	{
		base.Init ();
		mTitle.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		mInputField.textComponent.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		btnYesText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);

		mTitle.text = Singleton<GameText>.Instance.TEXT_DIALOG_CHANGE_NICKNAME_TITLE;
		mHint.text = Singleton<GameText>.Instance.TEXT_DIALOG_CHANGE_NICKNAME_MESSAGE;
	}

    /// <summary>
    /// The starting name is kept in oldName so that OnFinishEditText can restore it; the yes
    /// button's label defaults to "Okie".
    /// </summary>
    public void Show(string message, System.Action callback = null, string yestext = "Okie")
    {
        if (string.IsNullOrEmpty(message))
        {
            message = Singleton<GameText>.Instance.TEXT_DEFAULT_NICKNAME;
        }

        mInputField.text = message;
        oldName = message;
        this.callback = callback;

        btnYesText.text = yestext;
    }

    /// <summary>
    /// Close, No and Yes all behave the same way: each one saves whatever the field holds.
    /// </summary>
    public override void OnTouchCloseButton()
    {
        hideWithAction(() =>
        {
            destroy();
            ChangeNickName();
            AppManager.SafeCall(callback);
        });
        Singleton<SoundController>.Instance.playButtonSound();
    }

    public void OnTouchNoButton()
    {
        hideWithAction(() =>
        {
            destroy();
            ChangeNickName();
            AppManager.SafeCall(callback);
        });
        Singleton<SoundController>.Instance.playButtonSound();
    }

    public void OnTouchYesButton()
    {
        hideWithAction(() =>
        {
            destroy();
            ChangeNickName();
            AppManager.SafeCall(callback);
        });
        Singleton<SoundController>.Instance.playButtonSound();
    }

    /// <summary>
    /// The nickname is stored under the "FBName" key, and any exception from UpdateInfo is
    /// swallowed so that the callback still runs.
    /// </summary>
    private void ChangeNickName()
    {
        PlayerPrefs.SetString("FBName", mInputField.text);
        PlayerPrefs.Save();

        try{
            MonoSingleton<SocialController>.Instance.UpdateInfo();
        } catch {}
    }

    public void OnEditText()
    {
        // Filtering runs only when the last character typed is a space, that is, once after each
        // finished word rather than on every keystroke.
        if (!string.IsNullOrEmpty(mInputField.text) && mInputField.text.ToCharArray()[mInputField.text.Length - 1] == ' ')
        {
            mInputField.text = MonoSingleton<SocialController>.Instance.FilterBadWord(mInputField.text);
        }
    }

    public void OnFinishEditText()
    {
        if (!string.IsNullOrEmpty(mInputField.text))
        {
            mInputField.text = MonoSingleton<SocialController>.Instance.FilterBadWord(mInputField.text);
        }

        // The length check runs after filtering, so a name cut below 4 characters by the filter
        // also goes back to the starting name; for example, "Bob" becomes oldName.
        if(mInputField.text.Length < 4)
        {
            mInputField.text = oldName;
        }
    }
}
