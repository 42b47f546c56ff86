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
            // At most 1800 frames, then asserted, so a step that never comes fails the test
            // instead of hanging it.
            for (int i = 0; i < 1800 && !done(); i++) Engine.Step();
            Assert.True(done());
        }

        // Taps the screen until the speech box has shown all its lines and gone.
        static void ReadBox()
        {
            // At most five rounds of 100 frames and a tap; a box with more lines than that fails
            // the assert.
            for (int i = 0; i < 5 && Tutorial.tutorialBox.gameObject.activeSelf; i++) TestGame.Input("frames 100", TapScreen);
            TestGame.Input("frames 30");
            Assert.False(Tutorial.tutorialBox.gameObject.activeSelf);
        }

        // The player quits (as the host does) and starts the game again on the same save, which holds savedSteps steps.
        static void Restart(int savedSteps)
        {
            // The running save's folder, read before the quit.
            string dir = Application.persistentDataPath;
            GameHost.Quit();
            TestGame.Start(dir);
            Assert.Equal(savedSteps, Data.listTutorialStepDone.Count);
            // The restarted game shows the splash again, and NewGame goes on with the saved steps
            // counted above.
            TestGame.Input("tap Splash/RestorePanel/NewGame");
        }

        // A new player's garden part: the first dog greets and begs, the player drags food to it, the second dog comes,
        // both eat and thank, the hand shows Play; Play opens the play dialog with the chest's speech box.
        // quit: the step during which the player quits and comes back: the greeting (Dog1_SayHello), or the thanks
        // (SayThankMaster: the first dog has eaten, the save holds the second dog and the food left).
        static void GardenSteps(TutorialStep quit = TutorialStep.NONE)
        {
            TestGame.Start();
            TestGame.Input("tap Splash/RestorePanel/NewGame");
            if (quit == TutorialStep.Dog1_SayHello)
            {
                // Quits as soon as the greeting is recorded, so the save holds that one step.
                Until(() => Done(TutorialStep.Dog1_SayHello));
                Restart(1);
            }
            Until(() => Done(TutorialStep.ShowDragFoodTut));
            Assert.True(Tutorial.tutorialHand.gameObject.activeSelf);
            Assert.False(Active("HUD/Buttons/Bot"));
            // Drags the food from the lower right up into the garden; the second dog comes at
            // once.
            TestGame.Input("frames 30", "swipe 600 120 360 500");
            Assert.True(Done(TutorialStep.Dog2_Appear));
            Assert.Equal(2, Data.gardens[0].dogList.Count);
            if (quit == TutorialStep.SayThankMaster)
            {
                Until(() => Done(TutorialStep.SayThankMaster));
                // Four steps are saved, with 20 food left in the first bowl.
                Restart(4);
                Assert.Equal(20, Data.fishBowls[0].NumOfFood);
                Until(() => Done(TutorialStep.SayThankMaster));
                // The bottom HUD buttons stay hidden after the restart, as they were before it.
                Assert.False(Active("HUD/Buttons/Bot"));
            }
            Until(() => Done(TutorialStep.TapPlayButtonTut));
            TestGame.Input("frames 90");
            // After 90 frames only Play shows; Inventory waits for later steps.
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
            // Seven steps by the end of the garden part.
            Assert.Equal(7, Data.listTutorialStepDone.Count);
            Assert.True(Tutorial.tutorialBox.gameObject.activeSelf);
            // The back key leaves the play dialog open while the chest's box is up.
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
            // Board position to world to screen; "0" rounds to whole pixels.
            Vector3 p = Camera.main.WorldToScreenPoint(Board.transform.TransformPoint(Board.getBoardPositionWithColRow(col, row)));
            return p.x.ToString("0") + " " + p.y.ToString("0");
        }

        // The first level, as the tutorial guides it, back to the garden. quit: as GardenSteps; after a quit during the
        // greeting the player quits again as the level starts, and comes back through Play to the level.
        static void FirstLevel(TutorialStep quit = TutorialStep.NONE)
        {
            GardenSteps(quit);
            ReadBox();
            TestGame.Input("tap Play/Dialog/Play");
            // The scene alone is not enough: the goal step marks the level as started.
            Until(() => GameHost.SceneName == "State_Game" && Done(TutorialStep.ShowGoalTut));
            if (quit == TutorialStep.Dog1_SayHello)
            {
                // Quitting at the level's start leaves six steps saved. The restart lands back in
                // the garden, where Play leads to the level again.
                Restart(6);
                Until(() => Tutorial.tutorialHand.gameObject.activeSelf);
                Assert.True(Active("HUD/Buttons/Bot/Play"));
                Assert.False(Active("HUD/Buttons/Bot/Inventory"));
                TestGame.Input("tap HUD/Buttons/Bot/Play");
                ReadBox();
                TestGame.Input("tap Play/Dialog/Play");
                Until(() => GameHost.SceneName == "State_Game" && Done(TutorialStep.ShowGoalTut));
            }
            Assert.Equal("Tutorial1", Tutorial.GetTutorialMapID());
            ReadBox();
            Until(() => Done(TutorialStep.ShowTipSwap));
            ReadBox();
            // Each guided swap gets 150 frames to settle. The turn counter reads 20 after the
            // first and 19 after the second.
            TestGame.Input("frames 60", "swipe " + Cell(0, 0) + " " + Cell(1, 0), "frames 150");
            Assert.Equal("20", GameInstanceBehaviour.Instance.txtturn.text);
            TestGame.Input("swipe " + Cell(5, 3) + " " + Cell(6, 3), "frames 150");
            Assert.Equal("19", GameInstanceBehaviour.Instance.txtturn.text);
            TestGame.Input("swipe " + Cell(1, 6) + " " + Cell(2, 6), "frames 150");
            ReadBox();
            // The third swap ends the level. After the box the game returns to the garden in phase
            // 2 with OpenInvenory recorded.
            Until(() => GameHost.SceneName == "State_Simulation" && Done(TutorialStep.OpenInvenory));
            Assert.Equal(TutorialPhase.SimulationPhase2, Tutorial.phase);
        }

        [Fact]
        public void NewPlayer_FirstLevel_GuidedSwapsWinAndLeadBackToGarden()
        {
            FirstLevel();
            Assert.Empty(exceptions);
        }

        // Quit during the greeting and during the first level: after each restart the tutorial goes on where it was, and
        // after the level the cloth goes on a dog and the photo ends the basic tutorial.
        [Fact]
        public void QuitDuringGreetingAndFirstLevel_RestartedTutorialReachesItsEnd()
        {
            FirstLevel(TutorialStep.Dog1_SayHello);
            Until(() => Active("HUD/Buttons/Bot/Inventory"));
            TestGame.Input("tap HUD/Buttons/Bot/Inventory");
            DragFirstItemToDog();
            Until(() => Done(TutorialStep.TakePhoto));
            Assert.True(Data.IsFinishBasicTutorial);
            Assert.Empty(exceptions);
        }

        // Quit after the second dog came: the restarted tutorial goes on from the thanks, on to the toy and building steps.
        [Fact]
        public void QuitAfterSecondDog_RestartedTutorialReachesItsEnd()
        {
            FirstLevel(TutorialStep.SayThankMaster);
            StepsAfterFirstLevel();
            Assert.Empty(exceptions);
        }

        // Quit during the second level: after the restart Play leads to Tutorial2 again, and its win to the toy and
        // building steps.
        [Fact]
        public void QuitDuringSecondLevel_RestartedTutorialReachesItsEnd()
        {
            FirstLevel();
            StepsAfterFirstLevel(TutorialStep.UsePowerup);
            Assert.Empty(exceptions);
        }

        // A building upgraded before the second level records its two steps, so the next start counts phase 3 before the toy
        // step was ever registered: the garden's start registers it and the toy step comes.
        [Fact]
        public void BuildingUpgradedBeforeSecondLevel_NextStartGivesTheToyStep()
        {
            TestGame.StartWith(p =>
            {
                // The first twelve step values, then the two building steps: a save that already
                // holds phase 3 steps.
                for (int i = 0; i < 12; i++) p.SetFinishTutorial((TutorialStep)i);
                p.SetFinishTutorial(TutorialStep.ShowHowToUpgradeBuildingTutorial);
                p.SetFinishTutorial(TutorialStep.UpgradeBuilding);
                p.gardens[0].dogList[1] = new DogProperties("Pug");
            });
            Until(() => GameHost.SceneName == "State_Simulation" && Done(TutorialStep.ShowToyTutorial));
            Assert.True(Tutorial.IsTutorialRuning);
        }

        // Screen pixels of a point in the garden.
        static string At(Vector3 world)
        {
            Vector3 p = Camera.main.WorldToScreenPoint(world);
            return p.x.ToString("0") + " " + p.y.ToString("0");
        }

        // Drags the first item of the open inventory up onto the upper dog (dropped over its head, within its reach).
        static void DragFirstItemToDog()
        {
            var dogs = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList;
            // The upper dog is the one with the larger y.
            Vector3 dog = dogs[0].transform.position.y > dogs[1].transform.position.y ? dogs[0].transform.position : dogs[1].transform.position;
            // From the inventory's first item at 90,100 to 3.2 units above the dog.
            TestGame.Input("frames 60", "swipe 90 100 " + At(dog + new Vector3(0, 3.2f, 0)), "frames 60");
        }

        // The swap of a cell with its right or upper neighbour that makes a line, one of the goal's colour (0) first.
        static string BestSwap()
        {
            int w = Board.boardColumn, h = Board.boardRow, best = 0;
            string found = null;
            int[,] ids = new int[w, h];
            for (int c = 0; c < w; c++)
                for (int r = 0; r < h; r++)
                {
                    CandyBehaviour k = Board.getCandyScriptWithColRow(c, r);
                    // Empty cells, special candies (subclasses of CandyBehaviour) and candies with
                    // mPow above 1 get −1 and never take part in a swap.
                    ids[c, r] = k != null && k.GetType() == typeof(CandyBehaviour) && k.mPow <= 1 ? k.mID : -1;
                }
            // Counts same-id cells from c,r in one direction, stopping at the edge or the first
            // other id.
            int Run(int c, int r, int dc, int dr) { int n = 0; for (int x = c + dc, y = r + dr; x >= 0 && y >= 0 && x < w && y < h && ids[x, y] == ids[c, r]; x += dc, y += dr) n++; return n; }
            // A cell scores only if it lines up with two more of its id in a row or column. It
            // scores 2 for the goal colour 0, 1 for any other, and 0 for no line.
            int Score(int c, int r) => ids[c, r] < 0 || (Run(c, r, 1, 0) + Run(c, r, -1, 0) < 2 && Run(c, r, 0, 1) + Run(c, r, 0, -1) < 2) ? 0 : ids[c, r] == 0 ? 2 : 1;
            for (int c = 0; c < w; c++)
                for (int r = 0; r < h; r++)
                    foreach ((int c2, int r2) in new[] { (c + 1, r), (c, r + 1) })
                    {
                        if (c2 >= w || r2 >= h || ids[c, r] < 0 || ids[c2, r2] < 0) continue;
                        (ids[c, r], ids[c2, r2]) = (ids[c2, r2], ids[c, r]);
                        // Scored with the two cells swapped, then swapped back, so ids always
                        // matches the board.
                        int score = Math.Max(Score(c, r), Score(c2, r2));
                        (ids[c, r], ids[c2, r2]) = (ids[c2, r2], ids[c, r]);
                        // Only a higher score replaces, so the first swap found with the best
                        // score wins. For example, row 0,0,1,0 with its last two cells swapped
                        // becomes 0,0,0,1, a line of the goal colour scoring 2.
                        if (score > best) { best = score; found = Cell(c, r) + " " + Cell(c2, r2); }
                    }
            // Null when no swap makes a line. The command is then just "swipe", which the host
            // answers with its usage before going on.
            return found;
        }

        // After the first level: the chest opened, its cloth goes on a dog, a photo, the second level (power-up step, then
        // swaps until it is won), the toy onto a dog, and at the next start the building upgrade: the tutorial ends.
        // quit: UsePowerup: the player quits during the second level and comes back through Play to it.
        static void StepsAfterFirstLevel(TutorialStep quit = TutorialStep.NONE)
        {
            Until(() => Active("HUD/Buttons/Bot/Inventory"));
            // The first level's chest was opened and gave one cloth.
            Assert.Single(Data.clothsList);
            Assert.Empty(Data.listChestCanOpen);
            TestGame.Input("tap HUD/Buttons/Bot/Inventory");
            DragFirstItemToDog();
            // Once dropped on the dog, the cloth leaves the list.
            Assert.Empty(Data.clothsList);
            Until(() => Done(TutorialStep.TakePhoto));
            Assert.True(Data.IsFinishBasicTutorial);
            TestGame.Input("frames 30", "swipe 610 260 360 700 15", "frames 30", "tap DialogAlbum(Clone)/Dialog/Close", "frames 30");
            Assert.True(Done(TutorialStep.TapPlayButtonTut2));
            TestGame.Input("frames 120", TapScreen, "tap HUD/Buttons/Bot/Play", "frames 30", "tap Play/Dialog/Play");
            // The second Play leads to Tutorial2 at the power-up step.
            Until(() => GameHost.SceneName == "State_Game" && Done(TutorialStep.UsePowerup));
            if (quit == TutorialStep.UsePowerup)
            {
                string dir = Application.persistentDataPath;
                GameHost.Quit();
                TestGame.Start(dir);
                // After the quit the game restarts in the garden, still in phase 2, and today's
                // reward dialog comes first.
                Until(() => GameHost.SceneName == "State_Simulation");
                Assert.Equal(TutorialPhase.SimulationPhase2, Tutorial.phase);
                TestGame.Input("frames 60", "tap DialogDailyReward(Clone)/Dialog/Claim", "frames 120", "tap HUD/Buttons/Bot/Play", "frames 30", "tap Play/Dialog/Play");
                Until(() => GameHost.SceneName == "State_Game" && Done(TutorialStep.UsePowerup));
            }
            Assert.Equal("Tutorial2", Tutorial.GetTutorialMapID());
            TestGame.Input("frames 60", TapScreen, "frames 120", TapScreen);
            ReadBox();
            TestGame.Input("tap PowerUps/CatPaw", "frames 60", "swipe " + Cell(4, 4) + " " + Cell(4, 4), "frames 60");
            ReadBox();
            // Up to 100 rounds, until a dialog appears: a swap when the board is in START,
            // otherwise 30 frames.
            for (int i = 0; i < 100 && AppManager.mCurrentActiveDialog == null; i++)
                TestGame.Input(GameInstanceBehaviour.Instance.state == GameInstanceBehaviour.State.START ? "swipe " + BestSwap() : "frames 30");
            TestGame.Input("tap DialogPlay/Dialog/Close");
            Until(() => GameHost.SceneName == "State_Simulation" && Done(TutorialStep.ShowToyTutorial));
            Assert.Equal(TutorialPhase.SimulationPhase3, Tutorial.phase);
            // Today's login reward comes at the first garden start after the basic tutorial (after a quit, the restart's).
            TestGame.Input("frames 60");
            if (quit != TutorialStep.UsePowerup) TestGame.Input("tap DialogDailyReward(Clone)/Dialog/Claim");
            TestGame.Input("frames 120", "tap HUD/Buttons/Bot/Inventory", "frames 60", "tap HUD/InventoryPanel/Tabs/Toys");
            DragFirstItemToDog();
            Assert.Empty(Data.toyList);
            Assert.False(Tutorial.IsTutorialRuning);
            // Started again on the same save, because the building step comes at this start.
            TestGame.Start(Application.persistentDataPath);
            Until(() => Done(TutorialStep.ShowHowToUpgradeBuildingTutorial) && Active("HUD/Buttons/Bot/Building"));
            TestGame.Input("tap HUD/Buttons/Bot/Building", "frames 120", "tap Dialogs/Building/Dialog/Decorations/Gardens/Garden0/Item0", "frames 240");
            // Sixteen steps in all; ShowDressingRoom is not among them.
            Assert.Equal(16, Data.listTutorialStepDone.Count);
            Assert.False(Done(TutorialStep.ShowDressingRoom));
            TestGame.Input("tap Dialogs/Building/Dialog/Close", "frames 60");
            Assert.False(Tutorial.IsTutorialRuning);
            Assert.True(Active("HUD/Buttons/Top") && Active("HUD/Buttons/Bot/Inventory"));
        }

        [Fact]
        public void NewPlayer_StepsAfterFirstLevel_ClothPhotoSecondLevelToyBuilding_EndFinished()
        {
            FirstLevel();
            StepsAfterFirstLevel();
            Assert.Empty(exceptions);
        }

        [Fact]
        public void SecondLevel_PowerUpStep_AdvancesOnCatPawUse()
        {
            // The player as the basic tutorial leaves them (steps up to the second Play), today's reward claimed, news seen.
            TestGame.StartWith(p =>
            {
                // Steps 0 through TapPlayButtonTut2 are added straight to the list.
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
            // During the step only the guided cell takes the paw; a tap on 0,0 uses nothing.
            Assert.False(Board.getCandyScriptWithColRow(0, 0).isTouchable);
            TestGame.Input("swipe " + Cell(0, 0) + " " + Cell(0, 0), "frames 60");
            Assert.False(Tutorial.isUsedPowerup);
            TestGame.Input("swipe " + Cell(4, 4) + " " + Cell(4, 4), "frames 60");
            Assert.True(Tutorial.isUsedPowerup);
            // One paw spent.
            Assert.Equal(paws - 1, Data.powerupbreak);
            ReadBox();
            // The board takes touches again after the box.
            Assert.True(Board.getCandyScriptWithColRow(0, 0).isTouchable);
            // The in-game menu, hidden during the step, is back: its quit leads to the garden.
            TestGame.Input("tap Menu/InGameMenu/Setting", "frames 10", "tap Menu/InGameMenu/Quit", "frames 30", "tap DialogYesNo(Clone)/Dialog/Yes", "frames 200");
            Assert.Equal("State_Simulation", GameHost.SceneName);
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
            // 300 frames give a tutorial time to show, if one would.
            TestGame.Input("frames 300");
            Assert.Equal(1, PlayerPrefs.GetInt("CloudRestore", 0));
            Assert.False(Tutorial.IsTutorialRuning);
            Assert.False(Tutorial.tutorialBox.gameObject.activeSelf);
            Assert.False(Tutorial.tutorialHand.gameObject.activeSelf);
            // Still the 12 steps saved: nothing was added.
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
