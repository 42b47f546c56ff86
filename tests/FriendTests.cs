// Friends and social: publishing the player's house, visiting another player's gardens, reviews, the friend and visitor
// panel, the Facebook requests (nobody signed in), deep links, web sign-in and the nickname. The server is a file (the
// host's --server) that each test writes with two other players, Rex (first space) and Ann (second space), in the shape
// FirebaseManager publishes them; the player is the install's anonymous GetSocial user.
using System;
using System.IO;
using GetSocialSdk.Core;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    /// <summary>
    /// LogWatch supplies the exceptions list; this Dispose hides the base one, calls it first, then
    /// resets the static server file, Facebook login and GetSocial anonymity so the next test
    /// starts logged out with no server.
    /// </summary>
    public class FriendTests : LogWatch, IDisposable
    {
        /// <summary>
        /// Items are addressed as FriendItem(Clone)[n], with n counting same-named items from 1:
        /// item [1] has sibling index 0 in the restart test.
        /// </summary>
        const string Friends = "VisitorAndFriend/Panel/Friends/Content/";

        public FriendTests()
        {
            // Each test gets a new save folder, and its server file sits inside it, so players
            // written by one test never reach another; both players exist before any game starts.
            ServerFile = Path.Combine(NewSave(), "server.json");
            PutPlayer("rex", "Rex");
            PutPlayer("ann", "Ann", "BarkleyBay");
        }

        // Another player's house: three gardens (a Beagle in the first), building levels, and the summary for lists.
        static void PutPlayer(string id, string name, string space = "WooferDelta")
        {
            // dogList is written as parallel keys and values arrays; only the first two gardens
            // are unlocked, and only the first holds a dog (id 1, a Beagle).
            string gardens = "[{\"mID\":\"River Side\",\"mIndex\":0,\"isUnblock\":true,\"dogList\":{\"keys\":[1],\"values\":[{\"id\":1,\"name\":\"Beagle\",\"skin\":5,\"stomach\":10}]}},"
                + "{\"mID\":\"Tea House\",\"mIndex\":1,\"isUnblock\":true},{\"mID\":\"River City\",\"mIndex\":2}]";
            // One progress array per garden; the visit tests read the first garden's building
            // animation from these values.
            string progress = "[{\"progress\":[1,2,0,3]},{\"progress\":[0,1,0,0]},{\"progress\":[0,0,0,0]}]";
            // Shared by the summary and the house; level 7 and rating 12 are what the friend
            // zone's header shows when Rex is visited.
            string info = "\"displayName\":\"" + name + "\",\"avatarUrl\":\"\",\"level\":7,\"totalRating\":12,\"totalDog\":1,\"getSocialId\":\"" + id + "\",\"lastGarden\":\"Tea House\"";
            // The gardens and progress go in both the first-space and second-space fields;
            // currentSpaceLoading picks the scene, so Rex opens State_FriendZone and Ann, in
            // BarkleyBay, opens State_FriendZone_II.
            PutOnServer("getsocial_user/" + id, "{\"gardens\":" + gardens + ",\"listBuildingProgress\":" + progress + ",\"gardens2\":" + gardens
                + ",\"listBuildingProgress2\":" + progress + "," + info + ",\"currentSpaceLoading\":\"" + space + "\"}");
            // The summary record is what lists show; a player with only this record has no house
            // to visit.
            PutOnServer("basic_user_info/" + id, "{" + info + "}");
        }

        /// <summary>
        /// base.Dispose runs first, so its exception handling happens before the static settings
        /// are reset.
        /// </summary>
        public new void Dispose()
        {
            base.Dispose();
            ServerFile = null;
            Facebook.Unity.FB.IsLoggedIn = false;
            GetSocial.User.IsAnonymous = true;
        }

        static string Text(string path) => Engine.Find(path).GetComponent<Text>().text;

        /// <summary>
        /// Takes the first Spine animation under the component, inactive children included.
        /// </summary>
        static string Anim(Component c) => c.GetComponentsInChildren<SpineAnimationBehaviour>(true)[0].skeletonAnimation.AnimationName;

        static PlayerData Player => PlayerDataManager.Instance.Current;

        // A player who finished the tutorial and saw this version's news, in the garden, in a week that has begun (a new
        // week clears the reviews); the save's folder.
        static string InGarden(Action<PlayerData> edit = null)
        {
            string dir = StartPlayer(p =>
            {
                // Storing this version under the what's-new key means the news dialog does not
                // open; weekendTime is one day (86400 s) ahead, so the week has begun and reviews
                // are not cleared on start.
                PlayerPrefs.SetString("[WhatNew] Version", Version.strVersionNumber);
                p.weekendTime = GameUtils.getCurrentTimeSecondLocalTime() + 86400;
                // edit runs last, so a test can override these settings or write to the server
                // before the game starts.
                edit?.Invoke(p);
            });
            Input("frames 60");
            return dir;
        }

        // Opens the visitors and friends panel on its Friends page: friends first, then the line and suggested players.
        static void OpenFriends() => Input("tap VisitorAndFriend/Navi", "tap VisitorAndFriend/Panel/Tabs/Friends", "frames 40");

        [Fact]
        public void PublishHouseWhenTheGameIsLeft_OnlyWhenSignedIn()
        {
            // The first quit runs while the user is anonymous and must publish nothing; after the
            // user is given an id and made non-anonymous, the second quit publishes the summary
            // (name, level 9, id) and the house with the same dog keys and space.
            InGarden(p => p.level = 9);
            GameHost.Quit();
            // Two frames after Quit give the publish time to reach the server file.
            Input("frames 2");
            Assert.Null(OnServer("basic_user_info/" + GetSocial.User.Id));
            GetSocial.User.Id = "me";
            GetSocial.User.DisplayName = "Me";
            GetSocial.User.IsAnonymous = false;
            GameHost.Quit();
            Input("frames 2");
            FriendInfo info = JsonUtility.FromJson<FriendInfo>(OnServer("basic_user_info/me"));
            Assert.Equal(("Me", 9, "me"), (info.displayName, info.level, info.getSocialId));
            FriendData house = JsonUtility.FromJson<FriendData>(OnServer("getsocial_user/me"));
            Assert.Equal(Player.gardens[0].dogList.Keys, house.gardens[0].dogList.Keys);
            Assert.Equal("WooferDelta", house.currentSpaceLoading);
        }

        [Fact]
        public void SuggestedPlayers_AddFriend_StillAFriendAfterARestart()
        {
            string dir = InGarden();
            OpenFriends();
            // Neither player is a friend yet, so both appear as suggestions, Ann before Rex; Rex's
            // AddFriend stores "rex" in the save.
            Assert.Equal(("Ann", "Rex"), (Text(Friends + "FriendItem(Clone)[1]/txtName"), Text(Friends + "FriendItem(Clone)[2]/txtName")));
            Input("tap " + Friends + "FriendItem(Clone)[2]/AddFriend");
            Assert.Equal(new[] { "rex" }, Player.listFriendId);
            GameHost.Quit();
            // Restarting from the same folder checks that the friend was saved: Rex now comes
            // first among friends, at sibling index 0, with AddFriend hidden.
            Start(dir);
            Input("frames 60");
            OpenFriends();
            Assert.Equal("Rex", Text(Friends + "FriendItem(Clone)[1]/txtName"));
            Assert.Equal(0, Engine.Find(Friends + "FriendItem(Clone)[1]").transform.GetSiblingIndex());
            Assert.False(Engine.Find(Friends + "FriendItem(Clone)[1]/AddFriend").activeSelf);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void ReviewsForThisInstall_ShowAsVisitorsAndCountTowardsTheRating()
        {
            // The review is filed under this install's id before the game starts, so it appears on
            // the Visitors page and its rating of 5 becomes the player's total.
            InGarden(p => PutOnServer("review/" + GetSocial.User.Id + "/ann", "{\"getSocialId\":\"ann\",\"displayName\":\"Ann\",\"comment\":\"Wow\",\"rating\":5,\"level\":3}"));
            Input("tap VisitorAndFriend/Navi", "frames 30");
            Assert.Equal("Ann", Text("VisitorAndFriend/Panel/Visitors/Content/FriendItem(Clone)[1]/txtName"));
            Assert.Equal(5, Player.totalRating);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void VisitAFriend_GardensDogsBuildings_UnfriendAndGoHome()
        {
            InGarden(p => p.listFriendId.Add("rex"));
            OpenFriends();
            // 150 frames give the friend zone scene time to load.
            Input("tap " + Friends + "FriendItem(Clone)[1]/Visit", "frames 150");
            Assert.Equal("State_FriendZone", GameHost.SceneName);
            Assert.Equal(("Rex", "7", "12"), (Text("FriendZone/UI/FriendInfo/txtName"), Text("FriendZone/UI/FriendInfo/txtLevel"), Text("FriendZone/UI/FriendInfo/txtTotalRating")));
            Assert.Equal("RS_Decor2_Lv3_Idle", Anim(Engine.Find("Gardens/Garden0/Decor1").transform));
            Assert.NotNull(Engine.Find("Gardens/Garden0/MeowHolder/Beagle(Clone)"));
            // A drag from x 600 to x 100 moves to the next garden (index 1); the following swipe
            // has equal start and end points, so it acts as a touch and plays the touch effect.
            Input("swipe 600 640 100 640", "frames 20");
            Assert.Equal(1, Singleton<FriendZoneController>.Instance.currentScreenIndex);
            Input("swipe 360 900 360 900", "frames 5");
            Assert.StartsWith("Japan_", Anim(Engine.Find("EffectPool").transform.GetChild((int)EffectPool.effectsIndex.touch)));
            // Unfriending empties the saved friend list and shows AddFriend again; Home returns to
            // the garden with the just-visited flag set.
            Input("tap FriendZone/UI/FriendInfo/Unfriend", "frames 10");
            Assert.Empty(Player.listFriendId);
            Assert.True(Engine.Find("FriendZone/UI/FriendInfo/AddFriend").activeSelf);
            Input("tap FriendZone/UI/Home", "frames 90");
            Assert.Equal("State_Simulation", GameHost.SceneName);
            Assert.True(MonoSingleton<AppManager>.Instance.isJustVisitFriendHouse);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void VisitAPlayerInTheSecondSpace()
        {
            InGarden();
            OpenFriends();
            Input("tap " + Friends + "FriendItem(Clone)[1]/Visit", "frames 150");
            Assert.Equal("State_FriendZone_II", GameHost.SceneName);
            // Ann is item [1] because she sorts first; her house loads the second-space scene,
            // whose building animation starts RB_ rather than RS_.
            Assert.Equal("RB_Decor2_Lv3_Idle", Anim(Engine.Find("Gardens/Garden0/Decor1").transform));
        }

        [Fact]
        public void VisitAHouseNotPublishedYet_Alerts()
        {
            // Rex's house record holds null, so visiting him must raise an alert instead of
            // loading a scene.
            PutOnServer("getsocial_user/rex", "null");
            InGarden();
            OpenFriends();
            Input("tap " + Friends + "FriendItem(Clone)[2]/Visit", "frames 150");
            // Substring(7) drops the status's leading "scene: ", which is seven characters.
            Assert.Equal("State_Simulation | dialog: DialogAlert(Clone)", GameHost.Status().Substring(7));
            Input("tap DialogAlert(Clone)/Dialog/Ok", "frames 30");
            Assert.True(Engine.Find("VisitorAndFriend/Navi").activeSelf);
        }

        [Fact]
        public void RateAndCommentAVisitedGarden()
        {
            InGarden();
            OpenFriends();
            Input("tap " + Friends + "FriendItem(Clone)[2]/Visit", "frames 150");
            // Tapping the input opens the quick messages; choosing one and confirming closes them.
            // Paw3 and Home then file the review under Rex's id followed by this install's id.
            Input("tap FriendZone/UI/Review/Input", "frames 2");
            Assert.True(Engine.Find("FriendZone/UI/Review/QuickMessages").activeSelf);
            Input("tap FriendZone/UI/Review/QuickMessages/Message1", "tap FriendZone/UI/Review/Okie", "frames 30");
            Assert.False(Engine.Find("FriendZone/UI/Review/QuickMessages").activeSelf);
            Input("tap FriendZone/UI/Review/Paws/Paw3", "tap FriendZone/UI/Home", "frames 5");
            VisitorReview review = JsonUtility.FromJson<VisitorReview>(OnServer("review/rex/" + GetSocial.User.Id));
            // The comment and rating are what Message1 and Paw3 are expected to give.
            Assert.Equal((Player.getSocialId, "So cute!", 4), (review.getSocialId, review.comment, review.rating));
        }

        [Fact]
        public void NicknameSigns_AReviewWrittenAfterARestart()
        {
            string dir = InGarden();
            Input("tap HUD/Buttons/Top/Option", "frames 20", "tap DialogOption(Clone)/Dialog/Nickname", "frames 30");
            // The nickname is set through the options dialog, then the game restarts from the same
            // folder, so the review proves the name was saved.
            Input("type DialogChangeNickName(Clone)/Dialog/Name Sir Woof", "tap DialogChangeNickName(Clone)/Dialog/Yes", "frames 30");
            Start(dir);
            Input("frames 60");
            OpenFriends();
            Input("tap " + Friends + "FriendItem(Clone)[2]/Visit", "frames 150", "tap FriendZone/UI/Review/Paws/Paw3", "tap FriendZone/UI/Home", "frames 5");
            Assert.Equal("Sir Woof", JsonUtility.FromJson<VisitorReview>(OnServer("review/rex/" + GetSocial.User.Id)).displayName);
        }

        [Fact]
        public void VisitAPlayerWhoseHouseIsNotOnTheServer_SaidAtOnce()
        {
            // Bob has a summary but no house, and he sorts between Ann and Rex, making him item
            // [2].
            PutOnServer("basic_user_info/bob", "{\"displayName\":\"Bob\",\"avatarUrl\":\"\",\"level\":3,\"totalRating\":0,\"totalDog\":1,\"getSocialId\":\"bob\",\"lastGarden\":\"River Side\"}");
            InGarden();
            OpenFriends();
            // After only 10 frames the alert is already up and the scene is still the garden, so
            // the missing house is reported at once.
            Input("tap " + Friends + "FriendItem(Clone)[2]/Visit", "frames 10");
            Assert.Equal("scene: State_Simulation | dialog: DialogAlert(Clone)", GameHost.Status());
        }

        [Fact]
        public void ReviewCommentWithBadWords_MaskedWhenTheEditEnds()
        {
            InGarden();
            OpenFriends();
            Input("tap " + Friends + "FriendItem(Clone)[2]/Visit", "frames 150");
            // The comment is masked when the edit ends, one asterisk for each letter of the bad
            // word.
            Input("type FriendZone/UI/Review/Input Rex shit");
            Assert.Equal("Rex ****", Engine.Find("FriendZone/UI/Review/Input").GetComponent<InputField>().text);
        }

        [Fact]
        public void AskFriendsFromThePlayDialog_LoginOfferedAndFails()
        {
            InGarden();
            // Nobody is signed in to Facebook, so AskFriend offers a login dialog, and accepting
            // it ends in an alert.
            Input("tap HUD/Buttons/Bot/Play", "frames 30", "tap Play/Dialog/AskFriend", "frames 30");
            Assert.NotNull(Engine.Find("DialogYesNo(Clone)"));
            Input("tap DialogYesNo(Clone)/Dialog/Yes", "frames 30");
            Assert.Equal("State_Simulation | dialog: DialogAlert(Clone)", GameHost.Status().Substring(7));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void AskFriendsWithFacebook_FriendsTabSendsTheRequest()
        {
            InGarden();
            // Setting IsLoggedIn lets the ask-friends dialog open its Facebook tab; Send must
            // record a request keyed by the ask-for text as the last one sent, and close the
            // dialog.
            Facebook.Unity.FB.IsLoggedIn = true;
            Input("tap HUD/Buttons/Bot/Play", "frames 30", "tap Play/Dialog/AskFriend", "frames 30", "tap DialogAskFriends(Clone)/Dialog/Tabs/FC", "frames 2");
            Assert.True(Engine.Find("DialogAskFriends(Clone)/Dialog/Tabs/FC/On").activeSelf);
            Assert.True(Engine.Find("DialogAskFriends(Clone)/Dialog/FCFriends").activeSelf);
            Input("tap DialogAskFriends(Clone)/Dialog/Send", "frames 30");
            Assert.Equal(Singleton<GameText>.Instance.TEXT_SEND_MESSAGE_ASKFOR, Facebook.Unity.FB.SentRequests[^1].Key);
            Assert.Null(Engine.Find("DialogAskFriends(Clone)"));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void FacebookRequestsFromTheHud_NoneWithoutFacebook_CloseOffersPlay()
        {
            InGarden();
            // Without Facebook the requests list is empty; closing it brings up the Play dialog.
            Input("tap HUD/Buttons/Top/Requests", "frames 30");
            Assert.Equal(0, Engine.Find("DialogFBRequests(Clone)/Dialog/Requests/Content").transform.childCount);
            Input("tap DialogFBRequests(Clone)/Dialog/Close", "frames 30");
            Assert.Null(Engine.Find("DialogFBRequests(Clone)"));
            Assert.True(Engine.Find("Play/Dialog").activeInHierarchy);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void ChangeNickname_ShortNameRevertsAndBadWordsMasked()
        {
            InGarden();
            Input("tap HUD/Buttons/Top/Option", "frames 20", "tap DialogOption(Clone)/Dialog/Nickname", "frames 30");
            // A two-letter name puts the default nickname back; a name with a bad word is masked
            // and, on Yes, saved under the FBName preference.
            Input("type DialogChangeNickName(Clone)/Dialog/Name Al");
            Assert.Equal(Singleton<GameText>.Instance.TEXT_DEFAULT_NICKNAME, Engine.Find("DialogChangeNickName(Clone)/Dialog/Name").GetComponent<InputField>().text);
            Input("type DialogChangeNickName(Clone)/Dialog/Name Rex shit");
            Input("tap DialogChangeNickName(Clone)/Dialog/Yes", "frames 30");
            Assert.Equal("Rex ****", PlayerPrefs.GetString("FBName"));
            Assert.Null(Engine.Find("DialogChangeNickName(Clone)"));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void WebSignIn_PageFailsToLoad_NoReward()
        {
            InGarden(p => p.coin = 100);
            // The web view opens and reports that the page failed to load, so its close label
            // stays on the loading text; closing it destroys the view object and the 100 coins
            // stay unchanged.
            Input("tap HUD/Buttons/Top/Option", "frames 20", "tap DialogOption(Clone)/Dialog/WebView/SignIn", "frames 5");
            DialogOptionBehaviour options = Engine.Find("DialogOption(Clone)/Dialog").GetComponent<DialogOptionBehaviour>();
            Assert.True(options.isShowWebView);
            Assert.Equal("https://www.channel4.com/login", Engine.Find("WebViewObject").GetComponent<WebViewObject>().Url);
            Assert.Equal("Loading...", options.webView.txtClose.text);
            Input("tap DialogOption(Clone)/Dialog/WebView/Close", "frames 2");
            Assert.False(options.isShowWebView);
            Assert.Null(Engine.Find("WebViewObject"));
            Assert.Equal(100, Player.coin);
        }

        [Fact]
        public void RequestsWithoutFacebook_LoginOfferedAndFails()
        {
            InGarden();
            // The status has the form "scene: X | dialog: Y"; split on ": ", part 2 is the dialog,
            // so "none" means no dialog is open at start. A null deep-link reward list counts as
            // empty.
            Assert.Equal("none", GameHost.Status().Split(": ")[2]);
            Assert.Empty(Player.listRewardIdFromDeepLink ?? new System.Collections.Generic.List<string>());
            // Mail without Facebook offers a login; accepting it ends in an alert, with no
            // messages loaded and no requests sent.
            Input("tap HUD/Buttons/Top/Mail", "frames 20");
            Assert.NotNull(Engine.Find("DialogYesNo(Clone)"));
            Input("tap DialogYesNo(Clone)/Dialog/Yes", "frames 30");
            Assert.NotNull(Engine.Find("DialogAlert(Clone)"));
            Assert.Null(ClassSingleton<FBSocialProvider>.Instance.MessagesData);
            Assert.Empty(Facebook.Unity.FB.SentRequests);
        }
    }
}
