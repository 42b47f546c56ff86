/*
 * Shows a captured photo in a dialog, sized from the capture resolution. Each call to Show uses
 * one camera battery and saves player data. The save and share buttons both write the same PNG to
 * the save folder and differ only in the action name sent to analytics. Closing hides the dialog,
 * then restores the simulation UI and posts the tutorial event.
 */
using UnityEngine;
using UnityEngine.UI;

// The photo dialog opened after a picture is taken with the camera button (CameraBehaviour): it shows the shot,
// which used one camera battery, and lets the player save it or share it.
public class AlbumBehaviour : Dialog
{
    public Image picture;
    public Text txtTitle;
    public Text txtSave;
    public Text txtShare;

    private Texture2D photo;

    public void SetPicture(Texture2D texture)
    {
        photo = texture;
        // A null texture clears the sprite and hides the Image.
        picture.sprite = texture != null ? AppManager.createSprite(texture) : null;
        picture.enabled = texture != null;
    }

    public void Show(Texture2D texture, int width, int height, float multiplyResolution)
    {
        enable();
        SetPicture(texture);
        // The capture size is divided back to display size, for example 1080x1920 at 2 gives
        // 540x960.
        picture.rectTransform.sizeDelta = new Vector2(width / multiplyResolution, height / multiplyResolution);
        Font font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        txtTitle.text = GameText.Instance.TEXT_PREFAB_ALBUM_TITLE;
        txtTitle.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        txtSave.text = GameText.Instance.TEXT_PREFAB_ALBUM_SAVE;
        txtSave.font = font;
        txtShare.text = GameText.Instance.TEXT_BUTTON_ACTION_SHARE;
        txtShare.font = font;

        // The battery is spent when the dialog opens, not when saving, and the save that follows
        // persists the new count.
        CameraBehaviour.UseBattery();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateBatteryUI();
        PlayerDataManager.Instance.Save();
    }

    public void OnTouchSaveButton()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        SavePhoto("SAVE");
    }

    public void OnTouchShareButton()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        SavePhoto("SHARE");
    }

    // Writes the photo as a PNG under the game's save folder.
    private void SavePhoto(string action)
    {
        // With no photo, neither an analytics event nor a file is produced.
        if (photo == null)
        {
            return;
        }
        Singleton<AnalyticManager>.Instance.SetSharePhotoEvent(action);
        // The name uses the current time in seconds, so two saves within the same second use the
        // same path.
        string path = GameUtils.SavePath + "/photo_" + GameUtils.getCurrentTimeSecond() + ".png";
        MonoSingleton<AppManager>.Instance.SaveFile(photo, path, null);
    }

    public override void OnTouchCloseButton()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        // These steps run in the callback, after the hide completes.
        hideWithAction(() =>
        {
            disable();
            MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
            Singleton<TutorialManager>.Instance.PostTutorialEvent(TutorialStep.TapPlayButtonTut2);
        });
    }
}
