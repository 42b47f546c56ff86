/*
 * Offers one-time coin rewards for liking the Facebook page and sharing on Twitter, plus a rate
 * button. The PlayerPrefs flags record which social rewards have been claimed, and Start greys out
 * any claimed button; the rate button is always greyed out. After a successful share the dialog
 * hides, and two seconds later an AppManager-run action saves the flag and shows a reward alert;
 * either alert button grants 500 coins.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class DialogFreeStuffBehaviour : Dialog
{
	/// <summary>
	/// PlayerPrefs keys set to 1 once the matching social reward has been claimed.
	/// </summary>
	private const string RECORD_FREE_STUFF_FB = "record_free_stuff_fb";
	private const string RECORD_FREE_STUFF_TW = "record_free_stuff_tw";
	private const string URL = "http://www.game-site.example/";
	public const int REWARD_COIN_SHARE_SOCIAL = 500;

	public Button btnFB;
	public Button btnTW;
	public Button btnRate;

	private bool IsTakingScreenShot;

	#region MonoBehaviour
	protected override void Start()
	{
		base.Start();
		Text title = AppManager.SafeGetChildComponent<Text> (transform, (int)IndexChildDialog.TITLE_TEXT, (int)IndexChildNested.INDEX_TITLESTROKE);
		title.font = FontManager.Instance.GetFont (FontType.ChaleOne);
		AppManager.SafeSetText (title, GameText.Instance.TEXT_PREFAB_FREE_STUFF_TITLE);

		Text text;
		text = btnFB.transform.GetChild(0).GetComponent<Text>();
		text.font = FontManager.Instance.GetFont(FontType.ChaleOne);
    text.text = GameText.Instance.TEXT_PREFAB_FREE_STUFF_FACEBOOK;
    text.text = "Like";

    text = btnTW.transform.GetChild(0).GetComponent<Text>();
		text.font = FontManager.Instance.GetFont(FontType.ChaleOne);
		text.text = GameText.Instance.TEXT_PREFAB_FREE_STUFF_TWITTER;

		text = btnRate.transform.GetChild(0).GetComponent<Text>();
		text.font = FontManager.Instance.GetFont(FontType.ChaleOne);
		text.text = GameText.Instance.TEXT_PREFAB_FREE_STUFF_RATE;

		// GetInt returns 0 for a missing key, so an unclaimed reward leaves the button active.
		if (PlayerPrefs.GetInt(RECORD_FREE_STUFF_FB) == 1)
		{
			disableButton(btnFB);
		}

		if (PlayerPrefs.GetInt(RECORD_FREE_STUFF_TW) == 1)
		{
			disableButton(btnTW);
		}

		disableButton(btnRate);
	}

	private void disableButton(Button button)
	{
		// Disabling only the Button component stops clicks while the button stays visible; the
		// image and label are then dimmed to half alpha.
		button.enabled = false;
		Color disableColor = Color.white;
		disableColor.a = 0.5f;
		button.GetComponent<Image>().color = disableColor;

		Transform textTransform = button.transform.GetChild(0);
		if (textTransform != null)
		{
			textTransform.GetComponent<Text>().color = disableColor;
		}
	}
	#endregion

	public override void OnTouchCloseButton()
	{
		SoundController.Instance.playButtonSound();

		hideWithAction(() => {
			destroy();
			SimulationInstanceBehaviour.Instance.showUI(true);
		});
	}

	public void OnShareFacebookClick()
	{
		SoundController.Instance.playButtonSound();

		// If the app is missing the dialog is destroyed at once, with no hide animation, and no
		// reward or flag is recorded.
		if (! ShareApp.IsFacebookAppInstalled())
		{
			destroy();

			AppManager.ShowAlert(GameText.Instance.TEXT_ALERT_APP_INSTALL_TITLE, GameText.Instance.TEXT_ALERT_FACEBOOK_APP_INSTALL, 
				() => {
					SimulationInstanceBehaviour.Instance.showUI(true);
				},
				() => {
					SimulationInstanceBehaviour.Instance.showUI(true);
				});
		}
		else
		{
			ShareApp.OpenFanpageFacebook();
      hideWithAction(() => {
        destroy();
        SimulationInstanceBehaviour.Instance.showUI(true);
      });
			disableButton(btnFB);

			// The delayed reward runs on AppManager, not on this dialog, which is destroyed once
			// the hide finishes. The flag is saved before the alert, so the reward is recorded
			// even if the alert is never answered.
			MonoSingleton<AppManager>.Instance.SafeRunAction(() => {
				PlayerPrefs.SetInt(RECORD_FREE_STUFF_FB, 1);
				PlayerPrefs.Save();

				SimulationInstanceBehaviour.Instance.hideUI(false, true, true);

				// Both alert buttons call OnReceiveSuccess, so either choice grants the coins.
				AppManager.ShowAlert(GameText.Instance.TEXT_REWARD_TITLE,
					GameText.Instance.TEXT_REWARD_SHARE_DESC,
					OnReceiveSuccess, OnReceiveSuccess);
			}, 2f);
		}
	}

	private void OnReceiveSuccess()
	{
		// Each call adds 500 coins and saves at once.
		PlayerDataManager.Instance.Current.coin += REWARD_COIN_SHARE_SOCIAL;
		PlayerDataManager.Instance.Save();

		SimulationInstanceBehaviour.Instance.updateCoin(true);
    SimulationInstanceBehaviour.Instance.showUI(true);
  }

	public void OnShareTweetClick()
	{
		SoundController.Instance.playButtonSound();

		if (! ShareApp.IsTwitterAppInstalled())
		{
			destroy();

			AppManager.ShowAlert(GameText.Instance.TEXT_ALERT_APP_INSTALL_TITLE, GameText.Instance.TEXT_ALERT_TWITTER_APP_INSTALL, 
				() => {
					SimulationInstanceBehaviour.Instance.showUI(true);
				},
				() => {
					SimulationInstanceBehaviour.Instance.showUI(true);
				});
		}
		else
		{
			ShareApp.Share(ShareApp.ShareAppProvider.TWITTER, GameText.Instance.TEXT_SHARE_SOCIAL_TITLE, 
				GameText.Instance.TEXT_SHARE_SOCIAL_MESSAGE, string.Empty, URL);
			hideWithAction(() => {
				destroy();
				SimulationInstanceBehaviour.Instance.showUI(true);
			});
			disableButton(btnTW);

			MonoSingleton<AppManager>.Instance.SafeRunAction(() => {
				PlayerPrefs.SetInt(RECORD_FREE_STUFF_TW, 1);
				PlayerPrefs.Save();

        SimulationInstanceBehaviour.Instance.hideUI(false, true, true);

        AppManager.ShowAlert(GameText.Instance.TEXT_REWARD_TITLE,
					GameText.Instance.TEXT_REWARD_SHARE_DESC,
					OnReceiveSuccess, OnReceiveSuccess);
			}, 2f);
		}
	}

	public void OnRateClick()
	{
		OnTouchCloseButton();
		disableButton(btnRate);

		// #19596 unlock beagle
		SimulationInstanceBehaviour.SaveCatData(DogSkin.Beagle.ToString(), 1);

		MonoSingleton<AppManager>.Instance.SafeRunAction(() => {
			AppManager.ShowAlert(GameText.Instance.TEXT_DIALOG_THANK_FOR_RATING_TITLE, 
				GameText.Instance.TEXT_DIALOG_THANK_FOR_RATING_DES);
		}, 2f);

		// Opens the game's store listing through the platform's market scheme.
		Application.OpenURL("market://details?id=com.example.game");
	}

	private void takeScreenShot(Action<string> action)
	{
		// The flag blocks a new capture while one is marked as running.
		if (IsTakingScreenShot)
			return;

		IsTakingScreenShot = true;

		MonoSingleton<AppManager>.Instance.TakeScreenshotWithReadPixel((Texture2D result) => {
			string fullpath = getScreenShotPath();
			// The callback receives the saved file path only after SaveFile completes.
			MonoSingleton<AppManager>.Instance.SaveFile(result, fullpath, () => {
				action(fullpath);
			});
		});
	}

	private string getScreenShotPath()
	{
		// The name is fixed, so each capture overwrites the previous file under
		// GameUtils.SavePath.
		return GameUtils.SavePath + "/screenshot.png";
		
	}
}
