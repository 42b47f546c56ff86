// Match-3 levels (State_Game): entering a level, swaps, goals, power-ups, more turns, win and lose.
using System;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test drives the running game with TestGame.Input commands (taps by object path, swipes
    /// in screen pixels, frame counts) and then reads the singletons the game leaves behind. Levels
    /// are entered from a fresh player made by TestGame.StartPlayer, so one test's board state
    /// never carries into the next.
    /// </summary>
    public class Match3Tests
    {
        /// <summary>
        /// These accessors read the singleton again on each use, so after a scene load they return
        /// the new scene's instance.
        /// </summary>
        static GameInstanceBehaviour Game => GameInstanceBehaviour.Instance;
        static BoardBehaviours Board => BoardBehaviours.Instance;
        static PlayerData Player => PlayerDataManager.Instance.Current;

        // From the garden, with map as the level the player has not finished yet (the one DialogPlayBehaviour's Play
        // picks): the HUD's Play, the dialog's Play, then frames until the board takes touches.
        internal static void EnterLevel(string map)
        {
            // Waits at most 600 frames for the garden and goes on even if it was not reached; the
            // taps after it then act on whatever scene is loaded.
            for (int i = 0; i < 600 && GameHost.SceneName != "State_Simulation"; i++) Engine.Step();
            TestGame.Input("frames 30");
            // The what's-new dialog can cover the HUD, so it is closed only when it is actually
            // showing.
            if (Engine.Find("Dialogs/WhatNew/Dialog").activeInHierarchy) TestGame.Input("tap Dialogs/WhatNew/Dialog/Close", "frames 60");
            // The map must be set before the HUD's Play is tapped, because the dialog's Play reads
            // it at that moment.
            Player.currentMapId = map;
            TestGame.Input("tap HUD/Buttons/Bot/Play", "frames 30", "tap Play/Dialog/Play");
            // Settle waits for the board to come to rest rather than for a fixed number of frames,
            // since cascades take a varying time.
            Settle();
        }

        // Frames until the board has been at rest (START) for half a second: a blocker broken by the first cascade may
        // set candies moving again after START.
        internal static void Settle()
        {
            // The state is read before each step: still counts frames in a row spent in START, and
            // any other state, or no game instance, resets it to 0. It ends at 30 in a row or
            // after 1200 frames, without failing in the second case.
            for (int i = 0, still = 0; i < 1200 && still < 30; i++, Engine.Step())
                still = Game != null && Game.state == GameInstanceBehaviour.State.START ? still + 1 : 0;
        }

        // Screen pixels of the centre of a board cell.
        static string Cell(int col, int row)
        {
            // A board-local cell position goes to world space through the board's transform, then
            // to screen pixels through the main camera.
            Vector3 p = Camera.main.WorldToScreenPoint(Board.transform.TransformPoint(Board.getBoardPositionWithColRow(col, row)));
            // Rounded to whole pixels and joined by a space (for example "360 640"), which is the
            // form the swipe command takes.
            return p.x.ToString("0") + " " + p.y.ToString("0");
        }

        // A plain candy's colour at a cell, else -1.
        static int Id(int col, int row)
        {
            // Off-board cells give -1, just like unplayable ones, so the line scan and swap search
            // treat the board edge as a blocker.
            if (col < 0 || row < 0 || col >= Board.boardColumn || row >= Board.boardRow) return -1;
            CandyBehaviour c = Board.getCandyScriptWithColRow(col, row);
            // Only the exact CandyBehaviour type counts (subclasses are excluded), and only when
            // it is not frozen, not a block and has mPow at most 1; anything else gives -1 and can
            // never be part of a line.
            return c != null && c.GetType() == typeof(CandyBehaviour) && c.iceCube == null && !c.isBlock && c.mPow <= 1 ? c.mID : -1;
        }

        /// <summary>
        /// An empty cell gives false instead of throwing.
        /// </summary>
        static bool IsFish(int col, int row) => Board.getCandyScriptWithColRow(col, row)?.isfish == true;

        // The line of three or more through a cell: 0 none, 1 a line, 2 a line with a fish in it.
        static int Line(int[,] ids, int col, int row)
        {
            // A -1 cell never starts a line, and since -1 differs from every real colour, it also
            // stops the scans below.
            int id = ids[col, row];
            if (id < 0) return 0;
            // l and rt grow left and right along the row, t and d grow up and down the column, for
            // as long as the colour stays the same.
            int l = col, rt = col, t = row, d = row;
            while (l > 0 && ids[l - 1, row] == id) l--;
            while (rt < ids.GetLength(0) - 1 && ids[rt + 1, row] == id) rt++;
            while (t > 0 && ids[col, t - 1] == id) t--;
            while (d < ids.GetLength(1) - 1 && ids[col, d + 1] == id) d++;
            // A run of three spans two steps: for example, l = 2 and rt = 4 covers cells 2, 3 and
            // 4.
            int found = 0;
            // The fish is read from the live board, not from ids, so during a trial swap it
            // reflects where things stood before the swap.
            if (rt - l >= 2) { found = 1; for (int c = l; c <= rt; c++) if (IsFish(c, row)) found = 2; }
            // Math.Max keeps a 2 already found on the row from being lowered by a plain vertical
            // line.
            if (d - t >= 2) { found = Math.Max(found, 1); for (int r = t; r <= d; r++) if (IsFish(col, r)) found = 2; }
            return found;
        }

        // A swap of a cell with its right or lower neighbour that makes no line (match false), a line without the
        // fish, or one with it (the fish is where the candies were before the swap).
        static (int, int, int, int) FindSwap(bool match, bool fish = false)
        {
            // The colours are copied into a grid so that swaps can be tried without touching the
            // board.
            int w = Board.boardColumn, h = Board.boardRow;
            int[,] ids = new int[w, h];
            for (int c = 0; c < w; c++) for (int r = 0; r < h; r++) ids[c, r] = Id(c, r);
            // Cells are scanned row by row and left to right, each paired with its right and then
            // its lower neighbour; the first fitting swap is returned, so the same board always
            // gives the same swap.
            for (int r = 0; r < h; r++)
                for (int c = 0; c < w; c++)
                    foreach ((int dc, int dr) in new[] { (1, 0), (0, 1) })
                    {
                        int c2 = c + dc, r2 = r + dr;
                        // Skips pairs off the board, pairs with an unplayable cell, and pairs of
                        // the same colour, since swapping those changes nothing.
                        if (c2 >= w || r2 >= h || ids[c, r] < 0 || ids[c2, r2] < 0 || ids[c, r] == ids[c2, r2]) continue;
                        (ids[c, r], ids[c2, r2]) = (ids[c2, r2], ids[c, r]);
                        // Swaps that move a fish are dropped below, because IsFish reads the board
                        // before the swap and would otherwise look at the wrong cell.
                        bool swappedFish = IsFish(c, r) || IsFish(c2, r2);
                        // Both cells are checked, as either one may be the one that completes a
                        // line.
                        int made = Math.Max(Line(ids, c, r), Line(ids, c2, r2));
                        (ids[c, r], ids[c2, r2]) = (ids[c2, r2], ids[c, r]);
                        if (swappedFish) continue;
                        // With fish false, made must be exactly 1, so a line that passes through a
                        // fish is not picked; with match false, made must be 0.
                        if (match ? made == (fish ? 2 : 1) : made == 0) return (c, r, c2, r2);
                    }
            // Thrown when the scan finds no pair of the kind asked for.
            throw new InvalidOperationException("no such swap on the board");
        }

        /// <summary>
        /// The 90 frames that follow a swipe do not guarantee a settled board; callers that need
        /// one call Settle.
        /// </summary>
        internal static void Swipe(int c1, int r1, int c2, int r2) => TestGame.Input("swipe " + Cell(c1, r1) + " " + Cell(c2, r2), "frames 90");

        /// <summary>
        /// Turns are compared as the text the HUD shows.
        /// </summary>
        static string Turns => Game.txtturn.text;

        [Fact]
        public void PlayTakesALifeAndLoadsTheLevel()
        {
            TestGame.StartPlayer();
            // Read before entering the level, because entering costs one life.
            int lives = Player.life;
            EnterLevel("Fish1");
            Assert.Equal("State_Game", GameHost.SceneName);
            Assert.Equal(lives - 1, Player.life);
            Assert.Equal(0, GameModel.Instance.currentMode);
            Assert.Equal("5", Turns);
            Assert.IsType<BoardBehaviours>(Board);
            Assert.Equal(7, Board.boardColumn);
            // Checks the fixed layout of Fish1: a rock at column 2, row 2 and a frozen candy at
            // column 1, row 5.
            Assert.IsType<RockBehaviour>(Board.getBoardObjectWithColRow(2, 2));
            Assert.NotNull(Board.getCandyScriptWithColRow(1, 5).iceCube);
        }

        [Fact]
        public void SwapThatMatchesScoresAndCostsAMove()
        {
            TestGame.StartPlayer();
            EnterLevel("Fish1");
            (int c1, int r1, int c2, int r2) = FindSwap(true);
            Swipe(c1, r1, c2, r2);
            // One matching swap takes the move count from 5 to 4.
            Assert.Equal("4", Turns);
            Assert.NotEqual(GameText.Instance.TEXT_SCORE_TITLE + ": 0", Game.txtscore.text);
        }

        [Fact]
        public void SwapWithoutMatchSwapsBack()
        {
            TestGame.StartPlayer();
            EnterLevel("Fish1");
            (int c1, int r1, int c2, int r2) = FindSwap(false);
            // The colours are recorded before the swipe, so that the swap back can be checked cell
            // by cell.
            int id1 = Id(c1, r1), id2 = Id(c2, r2);
            Swipe(c1, r1, c2, r2);
            Assert.Equal("5", Turns);
            Assert.Equal(id1, Id(c1, r1));
            Assert.Equal(id2, Id(c2, r2));
            Assert.Equal(GameInstanceBehaviour.State.START, Game.state);
        }

        /// <summary>
        /// Two matching moves, each searched on the board left by the one before; the tests that
        /// use it expect no moves left afterwards.
        /// </summary>
        static void MatchTwice()
        {
            for (int i = 0; i < 2; i++)
            {
                (int c1, int r1, int c2, int r2) = FindSwap(true);
                Swipe(c1, r1, c2, r2);
            }
            TestGame.Input("frames 120");
        }

        static string Dialog => AppManager.mCurrentActiveDialog?.GetType().Name;

        [Fact]
        public void OutOfMovesThenGiveUpLosesTheLevel()
        {
            TestGame.StartPlayer();
            EnterLevel("Locket1");
            // Lives are read after entering, so giving up should cost no further life.
            int lives = Player.life, losses = Player.TotalLoss;
            MatchTwice();
            Assert.Equal("DialogMoreTurnBehaviour", Dialog);
            TestGame.Input("tap DialogMoreTurn(Clone)/Dialog/Close", "frames 60");
            Assert.Equal("DialogPlayBehaviour", Dialog);
            TestGame.Input("tap DialogPlay/Dialog/Close", "frames 200");
            Assert.Equal("State_Simulation", Singleton<NewLoadingScreenBehaviour>.Instance.loadingScene);
            Assert.Equal(lives, Player.life);
            Assert.Equal(losses + 1, Player.TotalLoss);
            Assert.False(AppManager.Instance.IsVictory);
        }

        [Fact]
        public void MoreTurnsForDiamonds()
        {
            // Buying more turns here costs 5 diamonds: 7 goes to 2, and the count goes back to 5.
            TestGame.StartPlayer(p => p.diamond = 7);
            EnterLevel("Locket1");
            MatchTwice();
            TestGame.Input("tap DialogMoreTurn(Clone)/Dialog/Play", "frames 60");
            Assert.Equal("5", Turns);
            Assert.Equal(2, Player.diamond);
            Assert.Equal(GameInstanceBehaviour.State.START, Game.state);
        }

        [Fact]
        public void MoreTurnsWithoutDiamondsAsksToBuy()
        {
            // 4 diamonds is below that cost, so a buy prompt opens, and turns and diamonds stay as
            // they were.
            TestGame.StartPlayer(p => p.diamond = 4);
            EnterLevel("Locket1");
            MatchTwice();
            TestGame.Input("tap DialogMoreTurn(Clone)/Dialog/Play", "frames 60");
            Assert.Equal("DialogYesNo", Dialog);
            Assert.Equal("0", Turns);
            Assert.Equal(4, Player.diamond);
        }

        [Fact]
        public void CollectingTheFishWinsAndSaves()
        {
            // The save directory is kept so the test can reload the game and check what was
            // written to disk.
            string save = TestGame.StartPlayer();
            EnterLevel("Fish1");
            // Level * 10000 + exp makes one number that still grows across a level-up, as long as
            // exp stays below 10000.
            int stars = Player.star, wins = Player.TotalWins, lives = Player.life, exp = Player.Level * 10000 + Player.exp;
            (int c1, int r1, int c2, int r2) = FindSwap(true, true);
            Swipe(c1, r1, c2, r2);
            TestGame.Input("frames 600");
            Assert.Equal(GameInstanceBehaviour.State.REWARD, Game.state);
            // A swipe that starts and ends at the same point acts as a tap, here at 360, 300.
            TestGame.Input("swipe 360 300 360 300", "frames 200");
            Assert.Equal("State_Simulation", Singleton<NewLoadingScreenBehaviour>.Instance.loadingScene);
            TestGame.Start(save);
            Assert.True(Player.numOfFishCollected >= 1);
            Assert.Equal(stars + 1, Player.star);
            Assert.Equal(wins + 1, Player.TotalWins);
            // A win gives back the life that entering the level took.
            Assert.Equal(lives + 1, Player.life);
            Assert.True(Player.Level * 10000 + Player.exp > exp);
        }

        [Fact]
        public void CatPawBreaksTheTappedCandy()
        {
            TestGame.StartPlayer(p => p.powerupbreak = 2);
            EnterLevel("Fish1");
            // The candy is taken before the power-up is used, so its state can still be read after
            // it is broken.
            CandyBehaviour target = Board.getCandyScriptWithColRow(0, 4);
            TestGame.Input("tap PowerUps/CatPaw", "frames 60");
            Assert.Same(Game.BreakPieceCatPaw, PowerUpManager.Instance.mPowerUpInSelect);
            // A zero-length swipe on the cell taps it with the selected Cat Paw.
            TestGame.Input("swipe " + Cell(0, 4) + " " + Cell(0, 4), "frames 60");
            Assert.Equal(1, Player.powerupbreak);
            Assert.Null(PowerUpManager.Instance.mPowerUpInSelect);
            Assert.Equal("KNOCKOUT", target.getState());
            Assert.Equal("1", Game.BreakPieceCatPaw.txtNum.text);
        }
    
        // The sphere+square combo's effects go back to their own pools, so a later sphere+line combo or a
        // plain effect does not get them. The level is set up as the play dialog does (this map is not in the pack).
        [Fact]
        public void ComboEffectsReturnToTheirOwnPools()
        {
            TestGame.StartPlayer();
            Singleton<LoadChestHelper>.Instance.GenerateNewChest();
            // The mode is set from the pack directly, skipping the dialog, and then the game scene
            // is loaded.
            GameModel.Instance.setUpMode(GameModel.Instance.FindPackWithID("Combo54"));
            Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene("State_Game", 65);
            Settle();
            // In this map, this swap sets off the sphere+square combo.
            Swipe(0, 6, 1, 6);
            TestGame.Input("frames 300");
            // Assert.IsType checks the exact type, so a fusion effect left in the plain pool would
            // make one of the eight checks fail.
            Assert.IsType<EffectFusion53Behaviour>(EffectController.Instance.retrieveEffectFusion53FromPool());
            for (int i = 0; i < 8; i++) Assert.IsType<EffectBehaviour>(EffectController.Instance.retrieveEffectFromPool());
        }
    }
}
