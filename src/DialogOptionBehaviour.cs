/*
 * Drives the options dialog. It shows the saved nickname, reflects and toggles the music, sound,
 * push and tracking settings through GameSetting, and manages the Google Play sign-in button
 * together with AppManager and AchievementController. Init and OnEnable both set the Google Play
 * label from network reachability and AppManager.IsConnectGooglePlay. OnTouchConnectGooglePlay
 * changes that state and uses AppManager.WaitingForPressGooglePlay to ignore further taps until a
 * pending request resolves. Most buttons that leave the dialog play the hide animation through
 * hideWithAction, destroy the dialog in its callback, then either run mEndAction or open the next
 * screen.
 */
using A4.Common;
using DG.Tweening;
using Obvofen.Common;
using Obvofen.Core.Unity;
using Obvofen.Core.Unity.Audios;
using Obvofen.Core.Unity.Services.Native;
using SmartLocalization;
using Unity.Extensions.IO;
using UnityEngine;
using UnityEngine.UI;

public class DialogOptionBehaviour : Dialog
{
	private const string CONDITION_URL = "https://www.publisher.example/game-terms-and-conditions";

	public GameObject musicCheck;

	public GameObject sfxCheck;

	public GameObject notificationCheck;

	public GameObject analyticCheck;

	public Text txtNickname;

	/// <summary>
	/// When true, the back key closes webView instead of this dialog; see OnTouchBackKey.
	/// </summary>
	public bool isShowWebView;

	public WebviewSigninC4 webView;

	[Header("Google Play")]
	public Image btnGooglePlay;

	public Text textGooglePlay;

	/// <summary>
	/// ConnectSprite and DisConnectSprite are swapped onto btnGooglePlay to show the sign-in state,
	/// and every branch that changes that state also sets the matching label text.
	/// </summary>
	public Sprite ConnectSprite;

	public Sprite DisConnectSprite;

	[Header("Group")]
	public Transform GameCenterGroup;

	public Transform GooglePlayGroup;

	/// <summary>
	/// Shown only while signed in to Google Play; every disconnect path in this class hides it.
	/// </summary>
	public Transform AchivementButton;

	public Text languagebutton;

	protected override void Init()
	{
		base.Init();
		Transform child = transform.GetChild(3);
		// Builds a display name for the loaded culture: the native name with its first letter
		// raised, passed through ArabicFixer for Arabic and given a script prefix for the two
		// Chinese variants so they can be told apart.
		string text = LanguageManager.Instance.CurrentlyLoadedCulture.nativeName;
		text = GameUtils.UppercaseFirst(text);
		string languageCode = LanguageManager.Instance.CurrentlyLoadedCulture.languageCode;
		if ("ar" == languageCode)
		{
			text = ArabicSupport.ArabicFixer.Fix(text);
		}
		else if ("zh-CHT" == languageCode)
		{
			text = "繁體" + text;
		}
		else if ("zh-CHS" == languageCode)
		{
			text = "简体" + text;
		}
		// The nickname is read from the "FBName" preference. The default text covers a missing
		// key, and the check below also covers a saved empty string.
		txtNickname.text = PlayerPrefs.GetString("FBName", Singleton<GameText>.Instance.TEXT_DEFAULT_NICKNAME);
		if (string.IsNullOrEmpty(txtNickname.text))
		{
			txtNickname.text = Singleton<GameText>.Instance.TEXT_DEFAULT_NICKNAME;
		}
		// Offline takes precedence over the stored flag: with no network the connection is reset
		// and the achievement session logged out, even if AppManager still reports a connection.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			SetUpDisconnectFont();
			btnGooglePlay.sprite = DisConnectSprite;
			MonoSingleton<AppManager>.Instance.DisableConnectGooglePlay();
			Singleton<AchievementController>.Instance.Logout();
			AchivementButton.gameObject.SetActive(false);
		}
		else if (MonoSingleton<AppManager>.Instance.IsConnectGooglePlay)
		{
			btnGooglePlay.sprite = ConnectSprite;
			SetUpConnectedFont();
			AchivementButton.gameObject.SetActive(true);
		}
		else
		{
			SetUpDisconnectFont();
			btnGooglePlay.sprite = DisConnectSprite;
			AchivementButton.gameObject.SetActive(false);
		}
		// Only the Google Play group is shown here and the Game Center group is always hidden. The
		// panel is then given a fixed 1044 by 1759 size and moved to the parent's origin.
		GooglePlayGroup.gameObject.SetActive(true);
		GameCenterGroup.gameObject.SetActive(false);
		GetComponent<RectTransform>().sizeDelta = new Vector2(1044f, 1759f);
		base.GetComponent<RectTransform>().localPosition = Vector3.zero;
	}

	protected void UpdateLanguageButton()
	{
		// Looks for the supported language whose code matches GameUtils.GetLanguageCode and shows
		// its capitalised native name; if none matches, the button keeps its previous text.
		var supportedLanguages = LanguageManager.Instance.GetSupportedLanguages();
		for (int i = 0; i < supportedLanguages.Count; i++)
		{
			string languageCode = supportedLanguages[i].languageCode;
			if (languageCode == GameUtils.GetLanguageCode())
			{
				string text = supportedLanguages[i].nativeName;
				text = GameUtils.UppercaseFirst(text);
				languagebutton.text = text;
				languagebutton.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
				break;
			}
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// Child 1, then its child 0, holds the dialog title.
		Text text = AppManager.SafeGetChildComponent<Text>(base.transform, 1, 0);
		text.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		text.text = Singleton<GameText>.Instance.TEXT_PREFAB_OPTION_TITLE;
		// Runs on every enable, so the label follows connectivity changes made while the dialog
		// was hidden. Unlike Init, it only updates the text, not the sprite or the achievement
		// button.
		if (!MonoSingleton<AppManager>.Instance.IsConnectGooglePlay || Application.internetReachability == NetworkReachability.NotReachable)
		{
			SetUpDisconnectFont();
		}
		else
		{
			SetUpConnectedFont();
		}
		UpdateLanguageButton();
	}

	protected void SetUpDisconnectFont()
	{
		textGooglePlay.text = Singleton<GameText>.Instance.TEXT_DISCONNECTED;
		textGooglePlay.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
	}

	protected void SetUpConnectedFont()
	{
		textGooglePlay.text = Singleton<GameText>.Instance.TEXT_CONNECTED;
		textGooglePlay.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
	}

	public void OnTouchConnectGooglePlay()
	{
		// WaitingForPressGooglePlay blocks repeat taps. It stays set until the connect request
		// reports success or failure, or until the sign-out branch below clears it.
		if (!MonoSingleton<AppManager>.Instance.WaitingForPressGooglePlay)
		{
			MonoSingleton<AppManager>.Instance.WaitingForPressGooglePlay = true;
			// Tapping while signed out and online starts a sign-in. Tapping while signed in, or
			// while offline, signs out and logs out of achievements.
			if (!MonoSingleton<AppManager>.Instance.IsConnectGooglePlay && Application.internetReachability != NetworkReachability.NotReachable)
			{
				Singleton<AchievementController>.Instance.ConnectGooglePlay(delegate
				{
					MonoSingleton<AppManager>.Instance.EnableConnectGooglePlay();
					btnGooglePlay.sprite = ConnectSprite;
					SetUpConnectedFont();
					MonoSingleton<AppManager>.Instance.WaitingForPressGooglePlay = false;
					AchivementButton.gameObject.SetActive(true);
				}, delegate
				{
					MonoSingleton<AppManager>.Instance.DisableConnectGooglePlay();
					SetUpDisconnectFont();
					btnGooglePlay.sprite = DisConnectSprite;
					MonoSingleton<AppManager>.Instance.WaitingForPressGooglePlay = false;
					AchivementButton.gameObject.SetActive(false);
				});
			}
			else
			{
				MonoSingleton<AppManager>.Instance.DisableConnectGooglePlay();
				SetUpDisconnectFont();
				btnGooglePlay.sprite = DisConnectSprite;
				MonoSingleton<AppManager>.Instance.WaitingForPressGooglePlay = false;
				Singleton<AchievementController>.Instance.Logout();
				AchivementButton.gameObject.SetActive(false);
			}
		}
	}

	public void Refresh()
	{
		// Sets each check mark from the stored setting, so the marks match values that may have
		// changed elsewhere.
		musicCheck.SetActive(GameSetting.Instance.MusicEnable);
		sfxCheck.SetActive(GameSetting.Instance.SoundEnable);
		notificationCheck.SetActive(GameSetting.Instance.AllowPush);
		analyticCheck.SetActive(GameSetting.Instance.AllowTrack);
	}

	public override void OnTouchCloseButton()
	{
		Singleton<SoundController>.Instance.playButtonSound();
		hideWithAction(delegate
		{
			destroy();
			// A caller-supplied end action replaces the default of showing the simulation UI
			// again.
			if (mEndAction != null)
			{
				mEndAction();
			}
			else
			{
				MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(visible: true);
			}
		});
	}

	public void OnMusicClick()
	{
		// Flips the stored music flag, then resumes or pauses the background track to match it.
		GameSetting.Instance.MusicEnable = !GameSetting.Instance.MusicEnable;
		musicCheck.SetActive(GameSetting.Instance.MusicEnable);
		if (GameSetting.Instance.MusicEnable)
		{
			Singleton<SoundController>.Instance.resumeBackgroundMusic();
		}
		else
		{
			Singleton<SoundController>.Instance.pauseBackgroundMusic();
		}
		Singleton<SoundController>.Instance.playButtonSound();
	}

	public void OnSoundClick()
	{
		GameSetting.Instance.SoundEnable = !GameSetting.Instance.SoundEnable;
		sfxCheck.SetActive(GameSetting.Instance.SoundEnable);
		Singleton<SoundController>.Instance.playButtonSound();
	}

	public void OnNotificationClick()
	{
		GameSetting.Instance.AllowPush = !GameSetting.Instance.AllowPush;
		notificationCheck.SetActive(GameSetting.Instance.AllowPush);
		Singleton<SoundController>.Instance.playButtonSound();
	}

	public void OnAnalyticClick()
	{
		GameSetting.Instance.AllowTrack = !GameSetting.Instance.AllowTrack;
		analyticCheck.SetActive(GameSetting.Instance.AllowTrack);
		Singleton<SoundController>.Instance.playButtonSound();
	}

	public void OnReportClick()
	{
		Singleton<SoundController>.Instance.playButtonSound();
		MailHelper.SendMailFeedback();
	}

	public void OnCreditClick()
	{
		hideWithAction(delegate
		{
			destroy();
			AppManager.ShowDialog<CreditBehaviour>("prefabs/credit/Credits");
		});
	}

	public void OnFeedbackClick()
	{
		// Behaves exactly like the close button.
		OnTouchCloseButton();
	}

	public void OnShowLanguageSelectScreen()
	{
		Singleton<SoundController>.Instance.playButtonSound();
		hideWithAction(delegate
		{
			destroy();
			// As with closing, mEndAction takes precedence; the language selection dialog opens
			// only when no end action is set.
			if (mEndAction != null)
			{
				mEndAction();
			}
			else
			{
				AppManager.ShowDialog("prefabs/simulation/DialogLanguageSelection");
			}
		});
	}

	public void OnTermAndConditionsClick()
	{
		Application.OpenURL(CONDITION_URL);
	}

	public void OnLoginC4Click()
	{
	}

	public void OnTouchRestoreButton()
	{
		hideWithAction(delegate
		{
			Singleton<SoundController>.Instance.playButtonSound();
			// The alert opens only after this dialog has hidden. Both alert callbacks destroy this
			// dialog and show the simulation UI again, each wrapped in AppManager.SafeCall.
			AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_RESTORE_PURCHASE, Singleton<GameText>.Instance.TEXT_RESTORE_SUCCESSFUL, delegate
			{
				AppManager.SafeCall(delegate
				{
					Singleton<SoundController>.Instance.playButtonSound();
					destroy();
					MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(visible: true);
				});
			}, delegate
			{
				AppManager.SafeCall(delegate
				{
					Singleton<SoundController>.Instance.playButtonSound();
					destroy();
					MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(visible: true);
				});
			});
		});
	}

	public void OnTouchChangeNickNameButton()
	{
		hideWithAction(delegate
		{
			destroy();
			Singleton<SoundController>.Instance.playButtonSound();
			DialogChangeNickName dialogChangeNickName = AppManager.ShowDialog<DialogChangeNickName>("prefabs/simulation/DialogChangeNickName");
			// The nickname dialog is seeded with the same "FBName" value shown in txtNickname, and
			// it brings the simulation UI back when it finishes.
			dialogChangeNickName.Show(PlayerPrefs.GetString("FBName", Singleton<GameText>.Instance.TEXT_DEFAULT_NICKNAME), delegate
			{
				MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(visible: true);
			}, "Okie");
		});
	}

	public override void OnTouchBackKey()
	{
		// While a web view is open, the back key closes only that view and leaves this dialog up.
		if (isShowWebView)
		{
			webView.CloseWebView();
		}
		else
		{
			base.OnTouchBackKey();
		}
	}

	public void OnTouchAchievementButton()
	{
		Singleton<SoundController>.Instance.playButtonSound();
		Singleton<AchievementController>.Instance.ShowAchievementUI();
	}

	public void OpenTwitter()
	{
		Application.OpenURL("https://twitter.com/example_studio");
	}

	public void OpenFacebook()
	{
		Application.OpenURL("https://www.facebook.com/example.studio");
	}

	public void OpenMoreGame()
	{
		Application.OpenURL("market://search?q=pub:Example+Studio");
	}

	public void OpenLanguageDialog()
	{
		hideWithAction(delegate
		{
		});
	}
}
