// Friends and social: publishing the player's house, visiting another player's gardens, reviews, the friend and visitor
// panels, asking friends for lives, deep links, web sign-in and the nickname. The Firebase stand-in is the server.
using System;
using Firebase.Database;
using GetSocialSdk.Core;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    public class FriendTests : IDisposable
    {
        static FirebaseDatabase Server => FirebaseDatabase.DefaultInstance;

        // Another player's house in the shape FirebaseManager publishes it.
        static void PutPlayer(string id, string name, string space = "WooferDelta", int level = 7, int rating = 12)
        {
            string gardens = "[{\"mID\":\"River Side\",\"mIndex\":0,\"isUnblock\":true},{\"mID\":\"Tea House\",\"mIndex\":1,\"isUnblock\":true},{\"mID\":\"River City\",\"mIndex\":2}]";
            string progress = "[{\"progress\":[1,2,0,3]},{\"progress\":[0,1,0,0]},{\"progress\":[0,0,0,0]}]";
            Server.LoadJson("getsocial_user/" + id, "{\"gardens\":" + gardens + ",\"listBuildingProgress\":" + progress + ",\"gardens2\":" + gardens.Replace("River Side", "Royal Backyard")
                + ",\"listBuildingProgress2\":" + progress + ",\"displayName\":\"" + name + "\",\"level\":" + level + ",\"totalRating\":" + rating
                + ",\"totalDog\":0,\"getSocialId\":\"" + id + "\",\"lastGarden\":\"Tea House\",\"currentSpaceLoading\":\"" + space + "\"}");
            Server.LoadJson("basic_user_info/" + id, "{\"displayName\":\"" + name + "\",\"avatarUrl\":\"\",\"level\":" + level + ",\"totalRating\":" + rating
                + ",\"totalDog\":0,\"getSocialId\":\"" + id + "\",\"lastGarden\":\"Tea House\"}");
        }

        static void SignIn(string id, string name)
        {
            GetSocial.User.Id = id;
            GetSocial.User.DisplayName = name;
            GetSocial.User.IsAnonymous = false;
        }

        public void Dispose()
        {
            Server.LoadJson("", "null");
            GetSocial.User.Id = GetSocial.User.DisplayName = GetSocial.User.AvatarUrl = string.Empty;
            GetSocial.User.IsAnonymous = true;
        }

        static T Find<T>(string path) where T : Component => Engine.Find(path).GetComponent<T>();

        static string Anim(string path) => Find<SpineAnimationBehaviour>(path).skeletonAnimation.AnimationName;

        // What a friend row's Visit button does: fetch the house, then the loading screen into the friend zone.
        static void Visit(string id)
        {
            Singleton<FirebaseManager>.Instance.FetchPlayerDataGetsocialFromId(id);
            Input("frames 150");
        }

        // The garden scene the splash brings the player to (loaded as the splash does while the splash is not there).
        static void InGarden(string scene = "State_Simulation")
        {
            for (int i = 0; i < 300 && GameHost.SceneName != scene; i++) Engine.Step();
            if (GameHost.SceneName != scene) UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
            Input("frames 60");
        }

        static Transform Rows(string page) => Engine.Find("VisitorAndFriend/Panel/" + page + "/Content").transform;

        [Fact]
        public void FriendPanelListsVisitorsFriendsAndSuggestions()
        {
            SignIn("me", "Me");
            PutPlayer("rex", "Rex");
            PutPlayer("ann", "Ann", level: 3);
            Server.LoadJson("review/me/ann", "{\"getSocialId\":\"ann\",\"displayName\":\"Ann\",\"comment\":\"Wow\",\"rating\":5,\"level\":3}");
            StartPlayer(p => { p.listFriendId.Add("rex"); p.weekendTime = GameUtils.getCurrentTimeSecondLocalTime() + 86400; });
            Engine.LogToConsole = true;
            InGarden();
            Input("tap VisitorAndFriend/Navi", "frames 30");
            Assert.Equal("Ann", Rows("Visitors").GetChild(0).Find("txtName").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal(5, PlayerDataManager.Instance.Current.totalRating);
            Input("tap VisitorAndFriend/Panel/Tabs/Friends", "frames 5");
            Transform friends = Rows("Friends");
            Assert.Equal("Rex", friends.GetChild(0).Find("txtName").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal("Ann", friends.GetChild(2).Find("txtName").GetComponent<UnityEngine.UI.Text>().text);
            GameHost.Tap(friends.GetChild(2).Find("AddFriend").gameObject);
            Assert.Contains("ann", PlayerDataManager.Instance.Current.listFriendId);
        }

        [Fact]
        public void RateAndCommentAVisitedGarden()
        {
            SignIn("me", "Me");
            PutPlayer("rex", "Rex");
            StartPlayer();
            Engine.LogToConsole = true;
            Visit("rex");
            Input("tap FriendZone/UI/Review/Input", "frames 2");
            Assert.True(Engine.Find("FriendZone/UI/Review/QuickMessages").activeSelf);
            Input("tap FriendZone/UI/Review/QuickMessages/Message1", "tap FriendZone/UI/Review/Okie", "frames 30");
            Assert.False(Engine.Find("FriendZone/UI/Review/QuickMessages").activeSelf);
            Input("tap FriendZone/UI/Review/Paws/Paw3", "tap FriendZone/UI/Home", "frames 5");
            VisitorReview review = JsonUtility.FromJson<VisitorReview>(Server.GetJson("review/rex/me"));
            Assert.Equal(("Me", "So cute!", 4), (review.displayName, review.comment, review.rating));
        }

        [Fact]
        public void VisitTheSecondSpace()
        {
            PutPlayer("rex", "Rex", "BarkleyBay");
            Server.LoadJson("getsocial_user/rex/gardens2", "[{\"mID\":\"Royal Backyard\",\"mIndex\":0,\"isUnblock\":true}]");
            StartPlayer();
            Engine.LogToConsole = true;
            Visit("rex");
            Assert.Equal("State_FriendZone_II", GameHost.SceneName);
            Assert.Equal("RB_Decor2_Lv3_Idle", Anim("Gardens/Garden0/Decor1"));
            FriendData friend = Singleton<FriendZoneController>.Instance.friendData;
            Console.WriteLine(friend.gardens.Count + " " + friend.gardens2.Count + " " + friend.gardens[0].mID + " " + (friend.gardens == friend.gardens2) + " " + friend.gardens2[2].mID);
        }

        [Fact]
        public void VisitShowsTheFriendsGardensAndGoesHome()
        {
            PutPlayer("rex", "Rex");
            StartPlayer();
            Engine.LogToConsole = true;
            Visit("rex");
            Assert.Equal("State_FriendZone", GameHost.SceneName);
            Assert.Equal("Rex", Find<UnityEngine.UI.Text>("FriendZone/UI/FriendInfo/txtName").text);
            Assert.Equal("RS_Decor2_Lv3_Idle", Anim("Gardens/Garden0/Decor1"));
            Input("swipe 600 640 100 640", "frames 20");
            Assert.Equal(1, Singleton<FriendZoneController>.Instance.currentScreenIndex);
            Input("swipe 360 900 360 900", "frames 5");
            Assert.StartsWith("Japan_", Engine.Find("EffectPool").transform.GetChild((int)EffectPool.effectsIndex.touch).GetComponentInChildren<SpineAnimationBehaviour>().skeletonAnimation.AnimationName);
            Input("tap FriendZone/UI/Home", "frames 90");
            Assert.Equal("State_Simulation", GameHost.SceneName);
        }
    }
}
