// Missions and rewards: daily login reward, daily/dress-up/dog/cloth missions, spin wheel, achievements.
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from a fresh or reloaded save and ends by checking that the exceptions
    /// collected are empty.
    /// </summary>
    public class MissionTests : LogWatch
    {
        /// <summary>
        /// Read again on each use, so after TestGame.Start reloads a save it returns the reloaded
        /// player.
        /// </summary>
        static PlayerData Data => PlayerDataManager.Instance.Current;

        // Into the garden, past the "what's new" dialog of the first visit.
        static void InGarden(string scene = "State_Simulation")
        {
            // If the scene is not reached within 600 frames, the tutorial manager is set up and
            // the scene is loaded directly.
            for (int i = 0; i < 600 && GameHost.SceneName != scene; i++) Engine.Step();
            if (GameHost.SceneName != scene)
            {
                TutorialManager.Instance.Init();
                SceneManager.LoadScene(scene);
            }
            TestGame.Input("frames 60");
            if (Engine.Find("Dialogs/WhatNew/Dialog").activeInHierarchy) TestGame.Input("tap Dialogs/WhatNew/Dialog/Close", "frames 60");
        }

        // A player (tutorial done) who has claimed today's login reward, with what edit changes.
        static string Player(System.Action<PlayerData> edit)
        {
            // LastDayReceive set to tomorrow keeps the daily reward dialog from opening; edit runs
            // after this, so a test can undo it. Returns the save directory used for reloads.
            string dir = TestGame.StartPlayer(p => { p.LastDayReceive = GameUtils.getTomorrowTimeSecond(); edit(p); });
            InGarden();
            return dir;
        }

        static DailyMissionData Mission(DailyMissionType type, int progress = 0)
        {
            // Uses the first config entry of the type and copies its fields into a new object, so
            // a test can change quantity or progress without changing the loaded config.
            DailyMissionData m = System.Array.Find(Resources.Load<DailyMissionConfig>("DailyMissionConfig").dailyMissionData, d => d.missionType == type);
            return new DailyMissionData { id = m.id, idString = m.idString, missionType = type, quantity = m.quantity, progress = progress, rewardType = m.rewardType,
                numRewward = m.numRewward, buttonType = m.buttonType, textInActionButton = m.textInActionButton };
        }

        static string Text(string path) => Engine.Find(path).GetComponent<Text>().text;

        // A text of a mission row (the row moves between the dialog and the notification holder).
        static string RowText<T>(string name) where T : Component => Object.FindObjectOfType<T>().transform.Find(name).GetComponent<Text>().text;

        [Fact]
        public void DailyReward_ClaimsToday_NextDayAfterTheLastClaimIsADayOld()
        {
            // LastDayReceive 0 makes the reward due; the day-3 claim raises fish from 50 to 140.
            string dir = TestGame.StartPlayer(p => { p.LastDayReceive = 0; p.currentDay = 3; p.fish = 50; });
            InGarden();
            TestGame.Input("tap DialogDailyReward(Clone)/Dialog/Claim", "frames 120");
            Assert.Equal(140, Data.fish);
            Assert.Equal("140", Text("HUD/FoodBowl/Text"));
            Assert.Equal(4, Data.currentDay);
            // A claim moves the next claim time to tomorrow, so reloading the same save shows no
            // dialog.
            Assert.Equal(GameUtils.getTomorrowTimeSecond(), Data.LastDayReceive);
            Assert.Equal("scene: State_Simulation | dialog: none", GameHost.Status());

            TestGame.Start(dir);
            InGarden();
            Assert.Null(Engine.Find("DialogDailyReward(Clone)"));

            // Moving the last claim back one day (86400 s) makes the reward due again; it is saved
            // before the reload so the change is on disk.
            Data.LastDayReceive -= 86400;
            PlayerDataManager.Instance.Save();
            TestGame.Start(dir);
            InGarden();
            int paws = Data.powerupbreak;
            TestGame.Input("tap DialogDailyReward(Clone)/Dialog/Claim", "frames 120");
            // The day-4 reward adds two Cat Paws.
            Assert.Equal(paws + 2, Data.powerupbreak);
            Assert.Equal(5, Data.currentDay);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void DailyReward_Day7StartsTheNextWeek_NoneAfterWeek12()
        {
            // Claiming day 7 of week 2 gives 30 diamonds and starts week 3 at day 1.
            string dir = TestGame.StartPlayer(p => { p.LastDayReceive = 0; p.currentDay = 7; p.currentWeek = 2; p.diamond = 0; });
            InGarden();
            TestGame.Input("tap DialogDailyReward(Clone)/Dialog/Claim", "frames 120");
            Assert.Equal(30, Data.diamond);
            Assert.Equal(1, Data.currentDay);
            Assert.Equal(3, Data.currentWeek);

            // Week 13 is past the last week, so no dialog opens even though LastDayReceive 0 would
            // otherwise make the reward due.
            Data.currentWeek = 13;
            Data.LastDayReceive = 0;
            PlayerDataManager.Instance.Save();
            TestGame.Start(dir);
            InGarden();
            Assert.Null(Engine.Find("DialogDailyReward(Clone)"));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void DailyMission_NewOneEachDay_ProgressFromEvents_RewardClaimed()
        {
            // With no mission saved, loading the game generates a new one.
            string dir = Player(p => p.dailyMissionData = null);
            DailyMissionData generated = Data.dailyMissionData;
            Assert.False(generated.isFinish);
            Assert.Equal(0, generated.progress);
            Assert.Equal(GameUtils.getTomorrowTimeSecond(), Data.timeToRefreshDailyMission);
            Assert.NotEqual("", RowText<DailyMissionItemBehaviour>("txtMissionContent"));

            // UseToy with 1 of 3 already done, so two more events finish it; coin is set to 0 so
            // the reward can be read directly as 300.
            Data.dailyMissionData = Mission(DailyMissionType.UseToy, 1);
            Data.coin = 0;
            PlayerDataManager.Instance.Save();
            TestGame.Start(dir);
            InGarden();
            EventDispatcher.Instance.PostEvent(EventID.OnUseToy);
            TestGame.Input("frames 60");
            Assert.Equal("2/3", RowText<DailyMissionItemBehaviour>("txtProgress"));
            EventDispatcher.Instance.PostEvent(EventID.OnUseToy);
            TestGame.Input("frames 300");
            Assert.True(Data.dailyMissionData.isFinish);
            Assert.Equal(300, Data.coin);
            // An event after the mission is finished leaves progress at 3.
            EventDispatcher.Instance.PostEvent(EventID.OnUseToy);
            Assert.Equal(3, Data.dailyMissionData.progress);

            // A refresh time a day earlier makes the next load replace the finished mission.
            Data.timeToRefreshDailyMission -= 86400;
            PlayerDataManager.Instance.Save();
            TestGame.Start(dir);
            InGarden();
            Assert.False(Data.dailyMissionData.isFinish);
            Assert.Equal(GameUtils.getTomorrowTimeSecond(), Data.timeToRefreshDailyMission);
            Assert.Empty(exceptions);
        }

        // A player holding today's mission (and a toy in the inventory), in the garden once its first notification is gone.
        static void PlayerWith(DailyMissionData mission, string toy = null)
        {
            Player(p =>
            {
                p.dailyMissionData = mission;
                p.timeToRefreshDailyMission = GameUtils.getTomorrowTimeSecond();
                // The toy is added to both the count dictionary and the list.
                if (toy != null) { p.toys[toy] = 1; p.toyList.Add(toy); }
            });
            // Waits for the mission notification shown at load to go away.
            TestGame.Input("frames 150");
        }

        // The inventory's first toy dragged up onto the beagle, put under the drop point.
        static void DragToyOntoDog()
        {
            TestGame.Input("tap HUD/Buttons/Bot/Inventory", "frames 30", "tap HUD/InventoryPanel/Tabs/Toys", "frames 30");
            // The beagle is placed at a fixed world position so that the swipe ends on it.
            Engine.Find("Gardens/Garden0/Dogs/Beagle(Clone)").transform.position = new Vector3(0, 1.1f, 0);
            // The swipe runs from the first inventory slot up to the beagle.
            TestGame.Input("swipe 90 100 360 900", "frames 30");
        }

        [Fact]
        public void DailyMission_TwoLevelsAndBackToTheGarden_ToyCountsOnce()
        {
            PlayerWith(Mission(DailyMissionType.UseToy), "SpringBoard");
            // Two rounds of entering a level and quitting, before the toy is used once; a progress
            // of 1 shows that the trips between scenes added no extra count.
            for (int i = 0; i < 2; i++)
                TestGame.Input("tap HUD/Buttons/Bot/Play", "frames 30", "tap Play/Dialog/Play", "frames 200", "tap Menu/InGameMenu/Setting", "frames 10",
                    "tap Menu/InGameMenu/Quit", "frames 30", "tap DialogYesNo(Clone)/Dialog/Yes", "frames 350");
            Assert.Equal("State_Simulation", GameHost.SceneName);
            DragToyOntoDog();
            Assert.Equal(1, Data.dailyMissionData.progress);
            Assert.Equal("1/3", RowText<DailyMissionItemBehaviour>("txtProgress"));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void DailyMission_BalloonUsedOnADog_Completes()
        {
            PlayerWith(Mission(DailyMissionType.PlayBalloon), "Candy");
            // Coins are cleared after setup so the reward reads as exactly 200.
            Data.coin = 0;
            DragToyOntoDog();
            TestGame.Input("frames 300");
            Assert.True(Data.dailyMissionData.isFinish);
            Assert.Equal(200, Data.coin);
            Assert.Empty(exceptions);
        }

        // Ten seconds short of the hour: the row checks every ten seconds.
        [Fact]
        public void DailyMission_PlayedAnHour_CompletesWithUnlimitedLives()
        {
            PlayerWith(Mission(DailyMissionType.TimePlay));
            // Sets the start so that totalTimePlay minus timeStartMission is 3590 seconds.
            Data.timeStartMission = (int)Data.totalTimePlay - 3590;
            TestGame.Input("frames 150");
            Assert.False(Data.dailyMissionData.isFinish);
            TestGame.Input("frames 450");
            Assert.True(Data.dailyMissionData.isFinish);
            Assert.True(GameUtils.IsUnlimitedHeart());
            Assert.Empty(exceptions);
        }

        // Two photos asked for, so that a photo counted twice would show.
        [Fact]
        public void DailyMission_PhotoTakenAndShared_CountsOnce()
        {
            DailyMissionData mission = Mission(DailyMissionType.SharePic);
            // The quantity is raised on the copy only, not on the config.
            mission.quantity = 2;
            PlayerWith(mission);
            // The photo is taken, shared and then closed; a progress of 1 shows that sharing did
            // not count it a second time.
            TestGame.Input("swipe 610 260 360 700 15", "frames 60", "tap DialogAlbum(Clone)/Dialog/Share", "frames 30", "tap DialogAlbum(Clone)/Dialog/Close", "frames 60");
            Assert.Equal(1, Data.dailyMissionData.progress);
            Assert.Equal("1/2", RowText<DailyMissionItemBehaviour>("txtProgress"));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void DressUpMission_DogWearingTheOutfit_CompletesAndPaysDiamonds()
        {
            Player(p =>
            {
                p.diamond = 0;
                p.dailyMissionData = Mission(DailyMissionType.BuyComboCloth);
                p.dressUpMissionId = 1;
                p.timeToRefreshDailyMission = GameUtils.getTomorrowTimeSecond();
                // Every dog in the first garden wears the hat and face the test expects for
                // dress-up mission 1.
                foreach (DogProperties dog in p.gardens[0].dogList.Values) { dog.hatId = "Crown"; dog.faceId = "PurpleGlasses"; }
            });
            TestGame.Input("frames 300");
            // Diamonds start at 0, so 10 is exactly the reward.
            Assert.Equal(10, Data.diamond);
            Assert.True(Data.dailyMissionData.isFinish);
            Assert.Contains(1, Data.listFinishDressUpMission);
            // Finishing clears the current dress-up id and records 1 among the finished ones.
            Assert.Equal(0, Data.dressUpMissionId);
            Assert.True(Engine.Find("Mission/Dialog/List/Daily/DressUp/Slot1/tick").activeSelf);
            Assert.False(Engine.Find("Mission/Dialog/List/Daily/DressUp/Slot2").activeSelf);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void DogMission_CharmsFromTheDailyReward_GiveTheMissionDog()
        {
            // Day 6's claim with 3 charms is expected to pay the dog mission: 2 charms used, 1
            // left, one new dog.
            TestGame.StartPlayer(p => { p.LastDayReceive = 0; p.currentDay = 6; p.dogCharm = 3; });
            InGarden();
            int dogs = Data.dogs.Count;
            TestGame.Input("tap DialogDailyReward(Clone)/Dialog/Claim", "frames 400");
            Assert.Equal(1, Data.dogMissionIndex);
            Assert.Equal(1, Data.dogCharm);
            Assert.Equal(dogs + 1, Data.dogs.Count);
            // The skin is compared by enum name.
            Assert.Equal(((DogSkin)8).ToString(), Data.dogs[Data.dogs.Count - 1].skin.ToString());
            Assert.Equal("1/10", RowText<DogMissionItemBehaviour>("txtProgress"));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void ClothMission_RowShowsTheSpoolsCollected()
        {
            Player(p => p.clothCharm = 3);
            TestGame.Input("tap HUD/Buttons/Mid/Mission", "frames 60");
            Assert.Equal("Dialog", AppManager.mCurrentActiveDialog.name);
            // 3 of 5 spools, as set at the start.
            Assert.Equal("3/5", RowText<ClothMissionItemBehaviour>("txtProgress"));
            Assert.True(MissionCenterController.Instance.IsHaveClothMission);
            TestGame.Input("tap Mission/Dialog/Close", "frames 60");
            Assert.Equal("scene: State_Simulation | dialog: none", GameHost.Status());
            Assert.True(Engine.Find("HUD/Buttons/Mid").activeSelf);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void SpinWheel_StopsOnTheItemDrawn()
        {
            Player(p => { });
            Transform wheel = Engine.Find("SpinWheel/Wheel").transform;
            TestGame.Input("tap SpinWheel/Spin", "frames 1500");
            // The angle is read after 1500 frames and again 60 frames later; an equal value shows
            // the wheel has stopped.
            float angle = wheel.rotation.eulerAngles.z;
            TestGame.Input("frames 60");
            Assert.Equal(angle, wheel.rotation.eulerAngles.z);
            // currentItem is private, so it is read by reflection.
            int item = (int)typeof(SpinWheelController).GetField("currentItem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(wheel.GetComponent<SpinWheelController>());
            // Each item takes a 45° sector: for item 3, the angle must lie between 90 and 135.
            Assert.InRange(angle, 45f * (item - 1), 45f * item);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Achievements_NotSignedIn_AskToSignInAndShowNothing()
        {
            Player(p => { });
            System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();
            System.Action<string, string> keep = (kind, text) => log.Add(text);
            // The handler is attached only around the tap, so later log lines are not collected.
            Engine.Logged += keep;
            TestGame.Input("tap HUD/Buttons/Top/Achievement", "frames 30");
            Engine.Logged -= keep;
            Assert.False(AndroidSync.AndroidService.IsLogin());
            Assert.DoesNotContain(log, l => l.StartsWith("[Achievements]"));
            Assert.Equal("scene: State_Simulation | dialog: none", GameHost.Status());
            Assert.Empty(exceptions);
        }

        [Fact]
        public void RatingReward_MidWeekOnlyTheRating_OnceTheWeekIsOverTheGardenPaysItsMilestones_ThenANewWeek()
        {
            // Points the server file into a new save directory, so the reviews put on it below
            // belong only to this test.
            TestGame.ServerFile = System.IO.Path.Combine(TestGame.NewSave(), "server.json");
            // The week ends in one day, and the reward list is loaded from config.
            string dir = Player(p => { p.coin = 0; p.diamond = 0; p.weekendTime = GameUtils.getCurrentTimeSecondLocalTime() + 86400;
                p.currentListRatingReward = new System.Collections.Generic.List<RatingReward>(Resources.Load<RatingRewardConfig>("RatingRewardConfig").listRatingReward);
                // Six 5-star reviews, stored under the player's social id.
                for (int i = 0; i < 6; i++) TestGame.PutOnServer("review/" + p.getSocialId + "/v" + i, "{\"getSocialId\":\"v" + i + "\",\"rating\":5}"); });
            Assert.Null(Engine.Find("DialogRatingReward(Clone)"));
            TestGame.Input("tap VisitorAndFriend/Navi", "frames 30");
            // 30 is what six ratings of 5 add up to.
            Assert.Equal("30", Text("VisitorAndFriend/Panel/Rewards/Total"));

            // The week end is moved a minute into the past, and both stores are saved before the
            // reload.
            Data.weekendTime = GameUtils.getCurrentTimeSecondLocalTime() - 60;
            PlayerDataManager.Instance.Save();
            PlayerPrefs.Save();
            TestGame.Start(dir);
            InGarden();
            // Cleared once the reload has read the reviews.
            TestGame.ServerFile = null;
            Assert.False(Engine.Find("DialogRatingReward(Clone)/Dialog/Rewards/Reward1/Cancel").activeSelf);
            Assert.True(Engine.Find("DialogRatingReward(Clone)/Dialog/Rewards/Reward2/Cancel").activeSelf);
            // Claimed once the day's mission notification, shown at the start beside the dialog, has given the HUD back.
            TestGame.Input("frames 90", "tap DialogRatingReward(Clone)/Dialog/Claim", "frames 90");
            // Coins and diamonds started at 0, so these are exactly the milestone payouts.
            Assert.Equal(500, Data.coin);
            Assert.Equal(10, Data.diamond);
            Assert.Null(Engine.Find("DialogRatingReward(Clone)"));
            Assert.True(Engine.Find("DialogRatingRewardReceiver(Clone)/Items2").activeSelf);
            TestGame.Input("tap DialogRatingRewardReceiver(Clone)/Black", "frames 180");
            Assert.Null(Engine.Find("DialogRatingRewardReceiver(Clone)"));
            // A rating total of 0 and a week end in the future show that a new week has started.
            Assert.Equal(0, Data.totalRating);
            Assert.True(Data.weekendTime > GameUtils.getCurrentTimeSecondLocalTime());
            Assert.Empty(exceptions);
        }
    }
}
