// Match-3 around the board: the garden's play dialog and lives, the power-up shop, the in-game menu, the chest of stars.
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class Match3PlayTests : LogWatch
    {
        static PlayerData Player => PlayerDataManager.Instance.Current;
        static string Dialog => AppManager.mCurrentActiveDialog?.GetType().Name;
        static bool Active(string path) => Engine.Find(path).activeInHierarchy;

        // A player in the garden with the play dialog open.
        static void OpenPlay(System.Action<PlayerData> edit)
        {
            // Stores the current version under the WhatNew key before the caller's edits, so the
            // garden opens without the WhatNew dialog that EnterLevel has to close.
            TestGame.StartPlayer(p => { PlayerPrefs.SetString("[WhatNew] Version", Version.strVersionNumber); edit(p); });
            // Waits up to 600 frames for the garden scene; it does not fail on its own, so a
            // missing garden shows up as a failed assert later.
            for (int i = 0; i < 600 && GameHost.SceneName != "State_Simulation"; i++) Engine.Step();
            TestGame.Input("frames 30", "tap HUD/Buttons/Bot/Play", "frames 30");
        }

        [Fact]
        public void OutOfLivesRefillsForDiamonds()
        {
            // 25 diamonds with 5 left after the refill means a refill costs 20 diamonds and gives
            // 5 lives.
            OpenPlay(p => { p.life = 0; p.diamond = 25; });
            // With no lives the dialog's Play panel stays hidden until lives come back.
            Assert.False(Active("Play/Dialog/Play"));
            TestGame.Input("tap Play/Dialog/OutOfLives/Refill", "frames 60");
            Assert.Equal(5, Player.life);
            Assert.Equal(5, Player.diamond);
            Assert.True(Active("Play/Dialog/Play"));
            Assert.False(Active("Play/Dialog/OutOfLives"));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void RefillWithoutDiamondsAsksToBuy()
        {
            // 19 is one short of the 20 a refill costs, so nothing may be taken and a yes/no offer
            // to buy shows instead.
            OpenPlay(p => { p.life = 0; p.diamond = 19; });
            TestGame.Input("tap Play/Dialog/OutOfLives/Refill", "frames 60");
            Assert.Equal("DialogYesNo", Dialog);
            Assert.Equal(0, Player.life);
            Assert.Equal(19, Player.diamond);
            Assert.Empty(exceptions);
        }
    
        // The in-game menu's sound and music switches are kept in PlayerPrefs, the music stops and stays off back in the
        // garden; quitting the level counts a loss.
        [Fact]
        public void InGameMenuSwitchesSoundsOffAndQuitsToTheGarden()
        {
            TestGame.StartPlayer();
            Match3Tests.EnterLevel("Fish1");
            int losses = Player.TotalLoss;
            // The first AudioSource on the sound controller is taken as the music.
            AudioSource music = Singleton<SoundController>.Instance.gameObject.GetComponents<AudioSource>()[0];
            TestGame.Input("tap Menu/InGameMenu/Setting", "frames 10");
            Assert.True(music.isPlaying);
            TestGame.Input("tap Menu/InGameMenu/Sound", "tap Menu/InGameMenu/Music", "frames 60");
            // The default of 1 makes a missing key fail the assert instead of passing as 0.
            Assert.Equal(0, PlayerPrefs.GetInt("SOUND", 1));
            Assert.Equal(0, PlayerPrefs.GetInt("MUSIC", 1));
            Assert.False(music.isPlaying);
            // Quit asks for confirmation; the 200 frames cover loading the garden.
            TestGame.Input("tap Menu/InGameMenu/Quit", "frames 30", "tap DialogYesNo(Clone)/Dialog/Yes", "frames 200");
            Assert.Equal("State_Simulation", GameHost.SceneName);
            Assert.Equal(losses + 1, Player.TotalLoss);
            Assert.False(music.isPlaying);
            Assert.Empty(exceptions);
        }
    
        // Cat Paw tapped with none left opens the level's shop; one bought there, the shop closed, the game takes it.
        [Fact]
        public void PowerUpWithoutStockOpensTheShopThenTheBoughtOneIsPicked()
        {
            // 50 diamonds down to 45 means one paw costs 5.
            TestGame.StartPlayer(p => { p.powerupbreak = 0; p.diamond = 50; });
            Match3Tests.EnterLevel("Fish1");
            TestGame.Input("tap PowerUps/CatPaw", "frames 30");
            Assert.IsType<ShopManager>(AppManager.mCurrentActiveDialog);
            TestGame.Input("tap Shop/Dialog/Featured/Contents/Paw/Normal", "frames 30", "tap Shop/Dialog/Close", "frames 60");
            Assert.Null(AppManager.mCurrentActiveDialog);
            Assert.Equal(1, Player.powerupbreak);
            Assert.Equal(45, Player.diamond);
            Assert.Equal("1", GameInstanceBehaviour.Instance.BreakPieceCatPaw.txtNum.text);
            // The board must take touches again once the shop closes, or the second tap could not
            // select the paw.
            Assert.True(BoardBehaviours.Instance.IsBoardTouchable);
            TestGame.Input("tap PowerUps/CatPaw", "frames 30");
            Assert.Same(GameInstanceBehaviour.Instance.BreakPieceCatPaw, PowerUpManager.Instance.mPowerUpInSelect);
            Assert.Empty(exceptions);
        }
    
        // Wins the baking level of one move (the chocolate cat freed by a line in the bottom row), then frames until the
        // end of the win shows.
        static void WinBakingLevel()
        {
            Match3Tests.EnterLevel("BakingWin");
            // Makes the one line in the bottom row that frees the chocolate cat.
            Match3Tests.Swipe(3, 6, 2, 6);
            // Up to 1500 frames for the win to reach REWARD, then 400 more for the end of the win
            // to show.
            for (int i = 0; i < 1500 && GameInstanceBehaviour.Instance.state != GameInstanceBehaviour.State.REWARD; i++) Engine.Step();
            TestGame.Input("frames 400");
        }

        // The first chest takes one star: the win fills it, and back in the garden it opens (its coins and rewards given),
        // a chest of two stars comes next.
        [Fact]
        public void WinFillsTheChestThatOpensInTheGarden()
        {
            TestGame.StartPlayer();
            int coins = Player.coin;
            WinBakingLevel();
            // Further frames for the garden to load and the chest to open there.
            TestGame.Input("frames 300");
            Assert.Equal("State_Simulation", GameHost.SceneName);
            Assert.Equal(1, Player.numOfUnboxedGift);
            Assert.Empty(Player.listChestCanOpen);
            Assert.True(Player.coin > coins);
            // Once the one-star chest opens, the next one needs two stars and starts empty.
            Assert.Equal(2, Player.currentChest.starToUnlock);
            Assert.Equal(0, Player.currentChest.progress);
            Assert.Empty(exceptions);
        }

        // A chest of two stars gets one from the win and stays shut; the play dialog shows it, closed it goes home.
        [Fact]
        public void WinAdvancesAChestOfTwoStars()
        {
            // Index 1 is the chest of two stars, so a single win cannot fill it.
            TestGame.StartPlayer(p => p.currentChestIndex = 1);
            WinBakingLevel();
            // The chest stays shut, so the win ends on the play dialog rather than going straight
            // home.
            Assert.Equal("DialogPlayBehaviour", Dialog);
            Assert.Equal(1, Player.currentChest.progress);
            Assert.Equal(2, Player.currentChest.starToUnlock);
            TestGame.Input("tap DialogPlay/Dialog/Close", "frames 300");
            Assert.Equal("State_Simulation", GameHost.SceneName);
            Assert.Empty(Player.listChestCanOpen);
            Assert.Equal(0, Player.numOfUnboxedGift);
            Assert.Equal(1, Player.currentChest.progress);
            Assert.Empty(exceptions);
        }
    }
}
