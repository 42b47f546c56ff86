// Missions and rewards (issue 11): daily login reward, daily/dress-up/dog/cloth missions, spin wheel, achievements.
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MissionTests : LogWatch
    {
        static PlayerData Data => PlayerDataManager.Instance.Current;

        // Into the garden, past the "what's new" dialog of the first visit.
        static void InGarden(string scene = "State_Simulation")
        {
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
            string dir = TestGame.StartPlayer(p => { p.LastDayReceive = GameUtils.getTomorrowTimeSecond(); edit(p); });
            InGarden();
            return dir;
        }

        static DailyMissionData Mission(DailyMissionType type, int progress = 0)
        {
            DailyMissionData m = System.Array.Find(Resources.Load<DailyMissionConfig>("DailyMissionConfig").dailyMissionData, d => d.missionType == type);
            return new DailyMissionData { id = m.id, idString = m.idString, missionType = type, quantity = m.quantity, progress = progress, rewardType = m.rewardType,
                numRewward = m.numRewward, buttonType = m.buttonType, textInActionButton = m.textInActionButton };
        }

        static string Text(string path) => Engine.Find(path).GetComponent<Text>().text;

        [Fact]
        public void DailyReward_ClaimsToday_NextDayAfterTheLastClaimIsADayOld()
        {
            string dir = TestGame.StartPlayer(p => { p.currentDay = 3; p.fish = 50; });
            InGarden();
            TestGame.Input("tap DialogDailyReward(Clone)/Dialog/Claim", "frames 120");
            Assert.Equal(140, Data.fish);
            Assert.Equal("140", Text("HUD/FoodBowl/Text"));
            Assert.Equal(4, Data.currentDay);
            Assert.Equal(GameUtils.getTomorrowTimeSecond(), Data.LastDayReceive);
            Assert.Equal("scene: State_Simulation | dialog: none", GameHost.Status());

            TestGame.Start(dir);
            InGarden();
            Assert.Null(Engine.Find("DialogDailyReward(Clone)"));

            Data.LastDayReceive -= 86400;
            PlayerDataManager.Instance.Save();
            TestGame.Start(dir);
            InGarden();
            int paws = Data.powerupbreak;
            TestGame.Input("tap DialogDailyReward(Clone)/Dialog/Claim", "frames 120");
            Assert.Equal(paws + 2, Data.powerupbreak);
            Assert.Equal(5, Data.currentDay);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void DailyReward_Day7StartsTheNextWeek_NoneAfterWeek12()
        {
            string dir = TestGame.StartPlayer(p => { p.currentDay = 7; p.currentWeek = 2; p.diamond = 0; });
            InGarden();
            TestGame.Input("tap DialogDailyReward(Clone)/Dialog/Claim", "frames 120");
            Assert.Equal(30, Data.diamond);
            Assert.Equal(1, Data.currentDay);
            Assert.Equal(3, Data.currentWeek);

            Data.currentWeek = 13;
            Data.LastDayReceive = 0;
            PlayerDataManager.Instance.Save();
            TestGame.Start(dir);
            InGarden();
            Assert.Null(Engine.Find("DialogDailyReward(Clone)"));
            Assert.Empty(exceptions);
        }
    }
}
