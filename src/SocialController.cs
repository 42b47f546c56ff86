using System;
using System.Text.RegularExpressions;
using Facebook.Unity;
using GetSocialSdk.Core;
using UnityEngine;

// The game's social wrapper: Facebook sign-in (friends, requests, the GetSocial identity), publishing the player's info,
// the bad-word filter for names and reviews, and the GetSocial views (invites, activity feed, notifications).
public class SocialController : MonoSingleton<SocialController>
{
    public bool isUserLoggedInFacebook()
    {
        return FB.IsLoggedIn;
    }

    // Signs in with the Facebook session: its profile gives the player's name (PlayerPrefs FBName, unless renamed) and GetSocial's identity.
    public void loginWithGetSocial(Action onSuccess, Action onFail)
    {
        // Without a session, this logs in first and runs again; the second pass finds
        // FB.IsLoggedIn true and reads the profile.
        if (!FB.IsLoggedIn)
        {
            FB.LogInWithReadPermissions(new[] { "public_profile", "user_friends" }, login =>
            {
                // A callback that reports success but leaves no session also fails here, because
                // running again would only start another login.
                if (login.Cancelled || login.Error != null || !FB.IsLoggedIn)
                {
                    AppManager.SafeCall(onFail);
                    return;
                }
                loginWithGetSocial(onSuccess, onFail);
            });
            return;
        }
        FB.API("/me?fields=id,name", HttpMethod.GET, result =>
        {
            object name;
            if (result.Error != null)
            {
                AppManager.SafeCall(onFail);
                return;
            }
            // A name already in FBName, such as one the player chose, is kept; the Facebook name
            // fills it only when it is empty.
            if (result.ResultDictionary.TryGetValue("name", out name) && string.IsNullOrEmpty(PlayerPrefs.GetString("FBName", string.Empty)))
            {
                PlayerPrefs.SetString("FBName", name as string);
            }
            Singleton<AnalyticManager>.Instance.SetGetSocialEvent("LOGIN_FACEBOOK");
            // This runs after FBName is written, so GetSocial and the published info get the new
            // name.
            UpdateInfo();
            AppManager.SafeCall(onSuccess);
        });
    }

    // Gives GetSocial the player's name (PlayerPrefs FBName) and publishes the player's info (name, level, gardens) for friends and visitors.
    public void UpdateInfo()
    {
        GetSocial.User.DisplayName = PlayerPrefs.GetString("FBName", string.Empty);
        Singleton<FirebaseManager>.Instance.SavePlayerDataGetsocial();
    }

    // Masks every bad word (GameModel.badWords, whole words, any case) with asterisks.
    public string FilterBadWord(string text)
    {
        foreach (string word in GameModel.Instance.badWords)
        {
            // Each word is matched literally (escaped) and only as a whole word: with "bad",
            // "Bad!" becomes "***!" while "badge" stays as it is.
            text = Regex.Replace(text, @"\b" + Regex.Escape(word) + @"\b", new string('*', word.Length), RegexOptions.IgnoreCase);
        }
        return text;
    }

    // Invites Facebook friends through DialogAskFriends (its Facebook tab sends invites); asks to log in first.
    public void ShowInviteFriendView()
    {
        if (!isUserLoggedInFacebook())
        {
            // After a successful login this method runs again and gets past the check.
            OfferLogin(Singleton<GameText>.Instance.TEXT_FACEBOOK_OFFER_LOGIN_MESSAGE, ShowInviteFriendView);
            return;
        }
        Singleton<AnalyticManager>.Instance.SetInviteFriendEvent(PlayerDataManager.Instance.Current.Level, "FACEBOOK");
        HideHUD();
        DialogAskFriendBehaviour dialog = AppManager.ShowDialog<DialogAskFriendBehaviour>(GameConsts.DEFAULT_PREFAB_DIALOG_ASK_FRIENDS);
        dialog.setAction(ShowHUD);
    }

    // GetSocial's activity feed (the players' shared photos); liking and commenting need a login.
    public void ShowGetSocialActivityView()
    {
        if (!isUserLoggedInFacebook())
        {
            OfferLogin(Singleton<GameText>.Instance.TEXT_FACEBOOK_OFFER_LOGIN_TO_USE_POST_COMMENT, ShowGetSocialActivityView);
            return;
        }
        OpenGetSocialView("ACTIVITY_FEED");
    }

    public void ShowNotificationCenterView()
    {
        OpenGetSocialView("NOTIFICATION_CENTER");
    }

    // GetSocial draws these views itself; there is none here to draw them, so the request is logged.
    void OpenGetSocialView(string view)
    {
        Singleton<AnalyticManager>.Instance.SetGetSocialEvent(view);
        Debug.Log("[GetSocial] " + view + " for " + GetSocial.User.Id);
    }

    void OfferLogin(string message, Action then)
    {
        // The HUD stays hidden while the question is up. Every way out except a successful login
        // passes ShowHUD to bring it back; `then` runs with the HUD still hidden.
        HideHUD();
        AppManager.ShowYesNo(Singleton<GameText>.Instance.TEXT_FACEBOOK_LOGIN_REQUIRE, message, () =>
        {
            loginWithGetSocial(then, () =>
            {
                AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_LOGIN_ERROR_TITLE, Singleton<GameText>.Instance.TEXT_LOGIN_ERROR_MESSAGE, ShowHUD, ShowHUD);
            });
        }, ShowHUD, ShowHUD);
    }

    static void HideHUD()
    {
        // With no SimulationInstanceBehaviour there is no HUD, so nothing is done.
        if (MonoSingleton<SimulationInstanceBehaviour>.Instance != null)
        {
            MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true, true);
        }
    }

    static void ShowHUD()
    {
        if (MonoSingleton<SimulationInstanceBehaviour>.Instance != null)
        {
            MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
        }
    }
}
