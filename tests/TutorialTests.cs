// The first tutorial (TutorialManager): a new player's steps advance on the actions they wait for, in the garden and
// the first level; a finished tutorial stays finished after a restart.
using System;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TutorialTests : LogWatch
    {
        // A tap anywhere on the screen: what the speech box waits for to go on.
        const string TapScreen = "swipe 360 1100 360 1100";

        static PlayerData Data => PlayerDataManager.Instance.Current;
        static TutorialManager Tutorial => TutorialManager.Instance;
        static BoardBehaviours Board => BoardBehaviours.Instance;
        static bool Done(TutorialStep step) => Data.listTutorialStepDone.Contains(step);
        static bool Active(string path) => Engine.Find(path).activeInHierarchy;

        static void Until(Func<bool> done)
        {
            for (int i = 0; i < 1800 && !done(); i++) Engine.Step();
            Assert.True(done());
        }

        // Taps the screen until the speech box has shown all its lines and gone.
        static void ReadBox()
        {
            for (int i = 0; i < 5 && Tutorial.tutorialBox.gameObject.activeSelf; i++) TestGame.Input("frames 100", TapScreen);
            TestGame.Input("frames 30");
            Assert.False(Tutorial.tutorialBox.gameObject.activeSelf);
        }

        // A new player's garden part: the first dog greets and begs, the player drags food to it, the second dog comes,
        // both eat and thank, the hand shows Play; Play opens the play dialog with the chest's speech box.
        static void GardenSteps()
        {
            TestGame.Start();
            TestGame.Input("tap Splash/RestorePanel/NewGame");
            Until(() => Done(TutorialStep.ShowDragFoodTut));
            Assert.True(Tutorial.tutorialHand.gameObject.activeSelf);
            Assert.False(Active("HUD/Buttons/Bot"));
            TestGame.Input("frames 30", "swipe 600 120 360 500");
            Assert.True(Done(TutorialStep.Dog2_Appear));
            Assert.Equal(2, Data.gardens[0].dogList.Count);
            Until(() => Done(TutorialStep.TapPlayButtonTut));
            TestGame.Input("frames 90");
            Assert.True(Active("HUD/Buttons/Bot/Play"));
            Assert.False(Active("HUD/Buttons/Bot/Inventory"));
            TestGame.Input("tap HUD/Buttons/Bot/Play");
            Assert.True(Done(TutorialStep.IntroduceChest));
            Assert.Equal(MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPlay, AppManager.mCurrentActiveDialog);
        }

        [Fact]
        public void NewPlayer_GardenSteps_AdvanceOnFeedingAndPlay()
        {
            GardenSteps();
            Assert.Equal(7, Data.listTutorialStepDone.Count);
            Assert.True(Tutorial.tutorialBox.gameObject.activeSelf);
            TestGame.Input("key escape");
            Assert.NotNull(AppManager.mCurrentActiveDialog);
            ReadBox();
            Assert.True(Tutorial.tutorialHand.gameObject.activeSelf);
            Assert.False(Data.IsFinishBasicTutorial);
            Assert.Empty(exceptions);
        }

        // Screen pixels of a board cell's centre.
        static string Cell(int col, int row)
        {
            Vector3 p = Camera.main.WorldToScreenPoint(Board.transform.TransformPoint(Board.getBoardPositionWithColRow(col, row)));
            return p.x.ToString("0") + " " + p.y.ToString("0");
        }

        [Fact]
        public void NewPlayer_FirstLevel_GuidedSwapsWinAndLeadBackToGarden()
        {
            GardenSteps();
            ReadBox();
            TestGame.Input("tap Play/Dialog/Play");
            Until(() => GameHost.SceneName == "State_Game" && Done(TutorialStep.ShowGoalTut));
            Assert.Equal("Tutorial1", Tutorial.GetTutorialMapID());
            ReadBox();
            Until(() => Done(TutorialStep.ShowTipSwap));
            ReadBox();
            TestGame.Input("frames 60", "swipe " + Cell(0, 0) + " " + Cell(1, 0), "frames 150");
            Assert.Equal("20", GameInstanceBehaviour.Instance.txtturn.text);
            TestGame.Input("swipe " + Cell(5, 3) + " " + Cell(6, 3), "frames 150");
            Assert.Equal("19", GameInstanceBehaviour.Instance.txtturn.text);
            TestGame.Input("swipe " + Cell(1, 6) + " " + Cell(2, 6), "frames 150");
            ReadBox();
            Until(() => GameHost.SceneName == "State_Simulation" && Done(TutorialStep.OpenInvenory));
            Assert.Equal(TutorialPhase.SimulationPhase2, Tutorial.phase);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void SecondLevel_PowerUpStep_AdvancesOnCatPawUse()
        {
            // The player as the basic tutorial leaves them (steps up to the second Play), today's reward claimed, news seen.
            TestGame.StartWith(p =>
            {
                for (int i = 0; i <= (int)TutorialStep.TapPlayButtonTut2; i++) p.listTutorialStepDone.Add((TutorialStep)i);
                p.LastDayReceive = GameUtils.getTomorrowTimeSecond();
                PlayerPrefs.SetString("[WhatNew] Version", Version.strVersionNumber);
            });
            Until(() => GameHost.SceneName == "State_Simulation");
            TestGame.Input("frames 60", "tap HUD/Buttons/Bot/Play", "frames 30", "tap Play/Dialog/Play");
            Until(() => GameHost.SceneName == "State_Game" && Done(TutorialStep.UsePowerup));
            Assert.Equal("Tutorial2", Tutorial.GetTutorialMapID());
            int paws = Data.powerupbreak;
            TestGame.Input("frames 60", TapScreen, "frames 120", TapScreen);
            ReadBox();
            Assert.True(Tutorial.tutorialHand.gameObject.activeSelf);
            TestGame.Input("tap PowerUps/CatPaw", "frames 60");
            Assert.False(Board.getCandyScriptWithColRow(0, 0).isTouchable);
            TestGame.Input("swipe " + Cell(0, 0) + " " + Cell(0, 0), "frames 60");
            Assert.False(Tutorial.isUsedPowerup);
            TestGame.Input("swipe " + Cell(4, 4) + " " + Cell(4, 4), "frames 60");
            Assert.True(Tutorial.isUsedPowerup);
            Assert.Equal(paws - 1, Data.powerupbreak);
            ReadBox();
            Assert.True(Board.getCandyScriptWithColRow(0, 0).isTouchable);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void FinishedTutorial_NotShownAgainAfterRestart()
        {
            // The basic steps as the tutorial records them, up to the second Play; today's login reward claimed.
            TestGame.StartWith(p =>
            {
                for (int i = 0; i <= (int)TutorialStep.TapPlayButtonTut2; i++) p.listTutorialStepDone.Add((TutorialStep)i);
                p.LastDayReceive = GameUtils.getTomorrowTimeSecond();
            });
            Until(() => GameHost.SceneName == "State_Simulation");
            TestGame.Input("frames 300");
            Assert.Equal(1, PlayerPrefs.GetInt("CloudRestore", 0));
            Assert.False(Tutorial.IsTutorialRuning);
            Assert.False(Tutorial.tutorialBox.gameObject.activeSelf);
            Assert.False(Tutorial.tutorialHand.gameObject.activeSelf);
            Assert.Equal(12, Data.listTutorialStepDone.Count);
            // What's new shows instead, and the back key (ignored during the tutorial) closes it.
            Assert.Equal("WhatNew", AppManager.mCurrentActiveDialog.transform.parent.name);
            TestGame.Input("key escape", "frames 60");
            Assert.Null(AppManager.mCurrentActiveDialog);
            Assert.True(Active("HUD/Buttons/Bot/Inventory") && Active("HUD/Buttons/Top"));
            Assert.Empty(exceptions);
        }
    }
}
