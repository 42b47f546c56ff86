// Options, language and the common dialogs. The options dialog opens from the garden HUD's button.
using DeltaDNA;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class OptionsTests : LogWatch
    {
        const string OpenOptions = "tap HUD/Buttons/Top/Option", Opt = "DialogOption(Clone)/Dialog/";

        /// <summary>
        /// Looks up the "Dialog" child of the named prefab's first clone and returns its component
        /// of type T. The ?. operator gives null instead of throwing when no such object exists.
        /// </summary>
        static T Shown<T>(string root) where T : Component => Engine.Find(root + "(Clone)/Dialog")?.GetComponent<T>();

        // A player in the garden, past the tutorial, who has seen this version's news.
        static string Garden(System.Action<PlayerData> edit = null) => TestGame.StartPlayer(p =>
        {
            // Storing the running version under this key before the game starts marks the news as
            // already seen. No what's-new dialog is then left over the garden to catch the taps
            // the tests send.
            PlayerPrefs.SetString("[WhatNew] Version", Version.strVersionNumber);
            // edit runs after the version is stored, inside the same player setup, so callers can
            // change player data such as coins before the game first reads it.
            edit?.Invoke(p);
        });

        static void Tap(params string[] paths)
        {
            // Each path becomes a tap followed by a 30-frame wait. A path that starts with
            // "frames" passes through as its own wait, so Tap("X", "frames 60") taps X, waits 30
            // frames, then waits 60 more.
            foreach (string p in paths) TestGame.Input(p.StartsWith("frames") ? p : "tap " + p, "frames 30");
        }

        [Fact]
        public void Options_TogglesKeptInPrefsAcrossRestart()
        {
            // dir keeps the save directory so the same player can be started again after the quit
            // below.
            string dir = Garden();
            TestGame.Input(OpenOptions, "frames 30");
            DialogOptionBehaviour options = Shown<DialogOptionBehaviour>("DialogOption");
            // A fresh player starts with all four toggles on, and each tap below flips one of
            // them.
            Assert.True(options.musicCheck.activeSelf && options.sfxCheck.activeSelf && options.notificationCheck.activeSelf && options.analyticCheck.activeSelf);
            Tap(Opt + "Music", Opt + "Sound", Opt + "Notification", Opt + "Analytic");
            Assert.False(options.musicCheck.activeSelf || options.sfxCheck.activeSelf || options.notificationCheck.activeSelf || options.analyticCheck.activeSelf);
            // GetInt would return its default of 1 for a key never written, so a 0 shows each
            // toggle was stored and not just drawn.
            foreach (string key in new[] { "MUSIC", "SOUND", "ALLOW_PUSH", "ALLOW_ANALYTIC" }) Assert.Equal(0, PlayerPrefs.GetInt(key, 1));
            // Quitting and starting the same directory again checks that the newly built dialog
            // reads the toggles back from prefs.
            GameHost.Quit();
            TestGame.Start(dir);
            TestGame.Input(OpenOptions, "frames 30");
            options = Shown<DialogOptionBehaviour>("DialogOption");
            Assert.False(options.musicCheck.activeSelf || options.sfxCheck.activeSelf || options.notificationCheck.activeSelf || options.analyticCheck.activeSelf);
            Tap(Opt + "Sound");
            // The read defaults to 0 here, so a 1 must have been written by this tap. Switching a
            // toggle back on is therefore stored as well.
            Assert.Equal(1, PlayerPrefs.GetInt("SOUND", 0));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Options_SwitchedOffSettingsAreHonoured()
        {
            Garden();
            // Clearing the list first means the emptiness check after quitting counts only what
            // this session scheduled.
            LocalNotification.Scheduled.Clear();
            AudioSource[] sources = Singleton<SoundController>.Instance.gameObject.GetComponents<AudioSource>();
            // The music must be playing on the controller's first AudioSource before switching
            // off, or the later false would prove nothing.
            Assert.True(sources[0].isPlaying);
            TestGame.Input(OpenOptions, "frames 30");
            Tap(Opt + "Music", Opt + "Sound", Opt + "Notification", Opt + "Analytic");
            // The extra 40 frames give the music time to stop after the toggle.
            TestGame.Input("frames 40");
            Assert.False(sources[0].isPlaying);
            TestGame.Input("tap " + Opt + "Close", "frames 30");
            // With sound off, the close tap must not leave clip 17 as the last one-shot of the
            // controller's last AudioSource.
            Assert.NotSame(Singleton<SoundController>.Instance.audioClips[17], sources[sources.Length - 1].lastOneShot);
            int events = DDNA.Instance.RecordedEvents.Count;
            // With analytics off, a rating event sent directly must not add to the recorded
            // events, so the count taken before the call still holds.
            Singleton<AnalyticManager>.Instance.SetRatingEvent("NONE", true);
            Assert.Equal(events, DDNA.Instance.RecordedEvents.Count);
            GameHost.Quit();
            // The check comes after GameHost.Quit, so anything scheduled while the game shuts down
            // is included.
            Assert.Empty(LocalNotification.Scheduled);
        }

        [Fact]
        public void Options_GooglePlayNotSignedInStaysDisconnected()
        {
            Garden();
            TestGame.Input(OpenOptions, "frames 30");
            Tap(Opt + "GooglePlay");
            DialogOptionBehaviour options = Shown<DialogOptionBehaviour>("DialogOption");
            Assert.Equal(GameText.Instance.TEXT_DISCONNECTED, options.textGooglePlay.text);
            // The state is kept as a string under "[GooglePlay]". The "" default means a match
            // shows the disconnected value was written, and the achievement button stays hidden.
            Assert.Equal("DisConnect", PlayerPrefs.GetString("[GooglePlay]", ""));
            Assert.False(options.AchivementButton.gameObject.activeSelf);
            Assert.False(MonoSingleton<AppManager>.Instance.WaitingForPressGooglePlay);
        }

        [Fact]
        public void Options_RestorePurchasesShowsSuccessThenClosesToGarden()
        {
            Garden();
            TestGame.Input(OpenOptions, "frames 30");
            Tap(Opt + "Restore");
            // The restore finishes within the tap's 30 frames and reports success in an alert.
            Assert.Equal(GameText.Instance.TEXT_RESTORE_SUCCESSFUL, Shown<DialogAlert>("DialogAlert").mDescription.text);
            Tap("DialogAlert(Clone)/Dialog/Ok");
            // Confirming the alert also closes the options dialog, leaving the garden with its
            // option button active again.
            Assert.Null(Engine.Find("DialogOption(Clone)"));
            Assert.True(Engine.Find("HUD/Buttons/Top/Option").activeInHierarchy);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Options_LinksOpenThroughTheDevice()
        {
            Garden();
            // The mail counter is read before the dialog opens, so the check below counts only the
            // report tap.
            int mails = MailHelper.FeedbackMailsOpened;
            TestGame.Input(OpenOptions, "frames 30");
            Tap(Opt + "Terms");
            // Application.lastOpenedURL holds the last address handed to the device, so each link
            // button is checked in turn by what it opened.
            Assert.Equal("https://www.publisher.example/game-terms-and-conditions", Application.lastOpenedURL);
            Tap(Opt + "Twitter");
            Assert.Equal("https://twitter.com/example_studio", Application.lastOpenedURL);
            Tap(Opt + "Facebook");
            Assert.Equal("https://www.facebook.com/example.studio", Application.lastOpenedURL);
            Tap(Opt + "MoreGames");
            Assert.Equal("market://search?q=pub:Example+Studio", Application.lastOpenedURL);
            Tap(Opt + "Report");
            // The report button opens a feedback mail rather than an address.
            Assert.Equal(mails + 1, MailHelper.FeedbackMailsOpened);
        }

        [Fact]
        public void Language_SwitchReloadsTextsAndFontsAndSurvivesRestart()
        {
            string dir = Garden();
            TestGame.Input(OpenOptions, "frames 30");
            Tap(Opt + "Language");
            // The language dialog disables the button of the current language, which for a fresh
            // player is the first entry.
            Assert.False(Engine.Find("DialogLanguageSelection(Clone)/Dialog/Languages/Language0").GetComponent<UnityEngine.UI.Button>().interactable);
            // Picking the second entry stores "vi" under LANG_CODE and reloads the text table at
            // once, as the yes text shows.
            Tap("DialogLanguageSelection(Clone)/Dialog/Languages/Language1", "frames 30");
            Assert.Equal("vi", PlayerPrefs.GetString("LANG_CODE", ""));
            Assert.Equal("Có", GameText.Instance.TEXT_DIALOG_YES);
            DialogOptionBehaviour options = Shown<DialogOptionBehaviour>("DialogOption");
            // The options dialog still open behind it relabels its language button and gives it
            // the Vietnamese PoesenOne font without being reopened.
            Assert.Equal("Tiếng Việt", options.languagebutton.text);
            Assert.Same(FontManager.Instance.fontVi[(int)FontType.PoesenOne], options.languagebutton.font);
            GameHost.Quit();
            // After the restart the stored code is read back: texts are Vietnamese again and
            // GetFont returns fonts from the Vietnamese set.
            TestGame.Start(dir);
            Assert.Equal("Có", GameText.Instance.TEXT_DIALOG_YES);
            Assert.Same(FontManager.Instance.fontVi[(int)FontType.ChaleOne], FontManager.Instance.GetFont(FontType.ChaleOne));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Credits_ShowCreditTextAndCloseOnTap()
        {
            Garden();
            TestGame.Input(OpenOptions, "frames 30");
            Tap(Opt + "Credit");
            CreditBehaviour credits = Shown<CreditBehaviour>("Credits");
            Assert.Contains(Version.strVersionNumber, credits.credtiInfo.text);
            // A tap anywhere on the credits deactivates their parent object and leaves no dialog
            // current.
            Tap("Credits(Clone)/Dialog");
            Assert.False(credits.transform.parent.gameObject.activeSelf);
            Assert.Null(AppManager.mCurrentActiveDialog);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Rating_LikeThenRateOpensStoreOnce()
        {
            Garden();
            // Enable shows the rating heart. Tapping the heart opens the rating dialog and hides
            // the heart.
            RateController.Instance.Enable();
            Tap("InitInstance/RateController/Heart");
            DialogRating rating = Shown<DialogRating>("DialogRating");
            Assert.NotNull(rating);
            Assert.False(Engine.Find("InitInstance/RateController/Heart").activeSelf);
            // Accept is tapped twice, once per question of the rating flow. After both taps the
            // store page was opened and "[Rate Pressed]" holds 1.
            Tap("DialogRating(Clone)/Dialog/Accept", "DialogRating(Clone)/Dialog/Accept");
            Assert.Equal("market://details?id=com.example.fancydogs", Application.lastOpenedURL);
            Assert.Equal(1, PlayerPrefs.GetInt("[Rate Pressed]", 0));
            Assert.False(rating.transform.parent.gameObject.activeSelf);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Rating_DislikeLeadsToFeedbackMail()
        {
            Garden();
            int mails = MailHelper.FeedbackMailsOpened;
            RateController.Instance.Enable();
            // Cancel on the first question sends the next Accept to a feedback mail. The mail
            // count rises by one and "[Rate Pressed]" stays unset.
            Tap("InitInstance/RateController/Heart", "DialogRating(Clone)/Dialog/Cancel", "DialogRating(Clone)/Dialog/Accept");
            Assert.Equal(mails + 1, MailHelper.FeedbackMailsOpened);
            Assert.Equal(0, PlayerPrefs.GetInt("[Rate Pressed]", 0));
        }


        [Fact]
        public void FreeStuff_FacebookLikeRewardsOnce()
        {
            // Starting from 100 coins makes the reward an exact sum: 100 + 500 = 600 after the
            // like.
            Garden(p => p.coin = 100);
            // FacebookAppInstalled is static host state, so the finally block resets it for later
            // tests even when an assertion fails.
            ShareApp.FacebookAppInstalled = true;
            try
            {
                AppManager.ShowDialog("prefabs/simulation/DialogFreeStuff");
                // The 60 extra frames let the like finish and its reward alert appear before Ok is
                // tapped.
                Tap("DialogFreeStuff(Clone)/Dialog/Facebook", "frames 60");
                Tap("DialogAlert(Clone)/Dialog/Ok");
                Assert.Equal(600, PlayerDataManager.Instance.Current.coin);
                Assert.Equal(1, PlayerPrefs.GetInt("record_free_stuff_fb", 0));
                // A second dialog reads the "record_free_stuff_fb" mark: only the Facebook button
                // is disabled, after five frames of setup.
                DialogFreeStuffBehaviour again = AppManager.ShowDialog<DialogFreeStuffBehaviour>("prefabs/simulation/DialogFreeStuff");
                TestGame.Input("frames 5");
                Assert.False(again.btnFB.enabled);
                Assert.True(again.btnTW.enabled);
                Assert.Empty(exceptions);
            }
            finally
            {
                ShareApp.FacebookAppInstalled = false;
            }
        }

        [Fact]
        public void FreeStuff_WithoutTwitterAppAsksToInstallIt()
        {
            Garden(p => p.coin = 100);
            AppManager.ShowDialog("prefabs/simulation/DialogFreeStuff");
            // Without the Twitter app (the host's default) the tap only shows an install alert.
            Tap("DialogFreeStuff(Clone)/Dialog/Twitter");
            Assert.Equal(GameText.Instance.TEXT_ALERT_TWITTER_APP_INSTALL, Shown<DialogAlert>("DialogAlert").mDescription.text);
            Tap("DialogAlert(Clone)/Dialog/Ok", "frames 60");
            // Coins stay at 100 and the tw record stays unset, so no reward is given without the
            // app.
            Assert.Equal(100, PlayerDataManager.Instance.Current.coin);
            Assert.Equal(0, PlayerPrefs.GetInt("record_free_stuff_tw", 0));
        }

        [Fact]
        public void ForceUpdate_WaitsForNoDialogThenUpdateOpensStore()
        {
            Garden();
            Singleton<CheckUpdateAvailable>.Instance.ShowUpdatePopUp("News", "A new version", "GAMEUPDATE", null);
            // With no other dialog open in the garden, the update popup shows within 30 frames,
            // with the update-now text on Ok.
            TestGame.Input("frames 30");
            DialogForceUpdate update = Engine.Find("DialogForceUpdate(Clone)/Dialog").GetComponent<DialogForceUpdate>();
            Assert.True(update.gameObject.activeSelf);
            Assert.Equal(GameText.Instance.NEW_UPDATE_BUTTON_UPDATE_NOW, update.btnOkText.text);
            Tap("DialogForceUpdate(Clone)/Dialog/Ok");
            // Ok opens CheckUpdateAvailable.STORE_URL and removes the dialog.
            Assert.Equal(CheckUpdateAvailable.STORE_URL, Application.lastOpenedURL);
            Assert.Null(Engine.Find("DialogForceUpdate(Clone)"));
            Assert.Empty(exceptions);
        }
    }
}
