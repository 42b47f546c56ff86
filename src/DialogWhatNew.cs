using UnityEngine;
using UnityEngine.UI;

// The garden's "what's new" panel, shown once after the game was updated to a new version. It is switched on and
// off on its own object (the tutorial and the daily reward wait while it is active).
public class DialogWhatNew : Dialog
{
    private const string SEEN_VERSION = "[WhatNew] Version";

    public Text txtTitle;

    // Shows the news of this version if they were not seen yet; a player still in the first tutorial has nothing to catch up on.
    public bool ShowIfUpdated()
    {
        if (PlayerPrefs.GetString(SEEN_VERSION, string.Empty) == Version.strVersionNumber)
        {
            return false;
        }
        if (!PlayerDataManager.Instance.Current.IsFinishBasicTutorial)
        {
            MarkSeen();
            return false;
        }
        txtTitle.text = GameText.Instance.NEW_UPDATE_TITTLE;
        txtTitle.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true, true);
        enable();
        return true;
    }

    public override void enable()
    {
        gameObject.SetActive(true);
        Singleton<SoundController>.Instance.playDialogSound();
    }

    public override void disable()
    {
        gameObject.SetActive(false);
    }

    public override void OnTouchCloseButton()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        MarkSeen();
        hideWithAction(() =>
        {
            disable();
            MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
        });
    }

    private void MarkSeen()
    {
        PlayerPrefs.SetString(SEEN_VERSION, Version.strVersionNumber);
        PlayerPrefs.Save();
    }
}
