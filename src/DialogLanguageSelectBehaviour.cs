/*
 * Builds the language picker. It labels the dialog, fills one button per supported language with
 * that language's native name, and disables the button for the culture already loaded. Each button
 * carries its culture info for ButtonLanguageBehaviour. The click listener added here only closes
 * the dialog, recomputes which button is disabled and asks UpdateText to refresh the shown texts.
 * Until the basic tutorial is finished the dialog switches to a first-time layout, and closing
 * runs the end action or, after the tutorial, reopens the options dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using ArabicSupport;
using System.Collections.Generic;
using System;

public class DialogLanguageSelectBehaviour : Dialog
{
    public GameObject title;
    public GameObject close;
    public GameObject title2;
	public Button[] listButton;
	private List<SmartCultureInfo> listLanguageSupported;
	
	protected override void Init()
	{
		base.Init ();
		
		Text text;
		text = AppManager.SafeGetChildComponent<Text>(this.transform, 1, 0);
		text.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		AppManager.SafeSetText (text, Singleton<GameText>.Instance.TEXT_DIALOG_OPTION_LANGUAGE);
        // The texts at child 1 and child 4 both get the same language heading.
        text = AppManager.SafeGetChildComponent<Text>(this.transform, 4, 0);
        text.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(text, Singleton<GameText>.Instance.TEXT_DIALOG_OPTION_LANGUAGE);
        text = AppManager.SafeGetChildComponent<Text>(this.transform, 3, 0);
		text.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		AppManager.SafeSetText (text, Singleton<GameText>.Instance.TEXT_DIALOG_CHOOSE_LANGUAGE_DESC);
		
		listLanguageSupported = LanguageManager.Instance.GetSupportedLanguages();
		// Button i shows language i, so listButton must hold at least as many buttons as there are
		// supported languages, or indexing throws.
		for (int i = 0; i < listLanguageSupported.Count; i++)
		{
			string localizedStr = listLanguageSupported[i].nativeName;
			localizedStr = GameUtils.UppercaseFirst(localizedStr);
			string languageCode = listLanguageSupported[i].languageCode;
			if (languageCode == "ar")
			{
				// fix arabic text reverted
				localizedStr = ArabicFixer.Fix(localizedStr);
			} else if (languageCode == "zh-CHT") {
				localizedStr = "繁體"+localizedStr;
			} else if (languageCode == "zh-CHS") {
				localizedStr = "简体"+localizedStr;
			}
			listButton[i].GetComponentInChildren<Text>().text = localizedStr;
			listButton[i].GetComponentInChildren<ButtonLanguageBehaviour>().langInfo = listLanguageSupported[i];
			if (LanguageManager.Instance.CurrentlyLoadedCulture == listLanguageSupported[i])
			{
				listButton[i].interactable = false;
			}
			listButton[i].onClick.AddListener( () => {
				OnTouchCloseButton();
				
				// If the loaded culture is not in the list, IndexOf gives -1 and every button
				// stays enabled.
				for (int j = 0; j < listButton.Length; j++)
				{
					listButton[j].interactable = true;
					if (j == listLanguageSupported.IndexOf(LanguageManager.Instance.CurrentlyLoadedCulture))
					{
						listButton[j].interactable = false;
					}
				}
				
				Singleton<UpdateText>.Instance.UpdateContents();
			});
		}
        

        if (!PlayerDataManager.Instance.Current.IsFinishBasicTutorial)
        {
            SetInFirstTime();
        }
    }

    /// <summary>
    /// Hides the normal title and close button, shows the alternate title and records that the
    /// player has chosen a language.
    /// </summary>
    public void SetInFirstTime()
    {
        title.SetActive(false);
        close.SetActive(false);
        title2.SetActive(true);

        PlayerDataManager.Instance.Current.HaveSelectLanguage = true;
    }

    public override void OnTouchCloseButton()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        this.hideWithAction(() => {
            this.destroy();
            if (mEndAction != null)
            {
                mEndAction();
            }
            else
            {
                // Without an end action, closing returns to the options dialog only once the basic
                // tutorial is done.
                if (PlayerDataManager.Instance.Current.IsFinishBasicTutorial)
                {
                    DialogOptionBehaviour dialog = AppManager.ShowDialog<DialogOptionBehaviour>("prefabs/simulation/DialogOption", null, null);
                    dialog.Refresh();
                }
            }
        });
    }
	
}
