// Match-3 board rules (State_Game): special candies, combos, refill, hint, shuffle, each mode's goal, blockers, power-ups.
using System;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class BoardTests : LogWatch
    {
        static GameInstanceBehaviour Game => GameInstanceBehaviour.Instance;
        static BoardBehaviours Board => BoardBehaviours.Instance;
        static PlayerData Player => PlayerDataManager.Instance.Current;

        // What the garden's Play does (a chest for the level, the level set up, State_Game loaded); then frames until the
        // board takes touches. Exceptions logged before (the previous game torn down at boot) are not this test's.
        void EnterLevel(string map)
        {
            exceptions.Clear();
            // A chest is made only when there is none or it was never set up, so an existing chest
            // is reused.
            if (Player.currentChest == null || !Player.currentChest.inited) Singleton<LoadChestHelper>.Instance.GenerateNewChest();
            GameModel.Instance.setUpMode(GameModel.Instance.FindPackWithID(map));
            Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene("State_Game", 65);
            Until(() => Game != null && Game.state == GameInstanceBehaviour.State.START, 1200);
        }

        static bool Until(Func<bool> done, int frames = 600)
        {
            // The condition is checked before each step and once more after the last one. A
            // condition met on the final frame still counts, and with 0 frames it is checked once
            // without stepping.
            for (int i = 0; i < frames; i++) { if (done()) return true; Engine.Step(); }
            return done();
        }

        static string Cell(int col, int row)
        {
            Vector3 p = Camera.main.WorldToScreenPoint(Board.transform.TransformPoint(Board.getBoardPositionWithColRow(col, row)));
            // Screen position rounded to whole pixels, as "x y" (for example "412 300"), which is
            // the form the input commands take.
            return p.x.ToString("0") + " " + p.y.ToString("0");
        }

        /// <summary>
        /// The 30 frames let the swap animation start before the test reads the board.
        /// </summary>
        static void Swipe(int c1, int r1, int c2, int r2) => TestGame.Input("swipe " + Cell(c1, r1) + " " + Cell(c2, r2), "frames 30");
        static CandyBehaviour At(int col, int row) => Board.getCandyScriptWithColRow(col, row);
        void NoExceptions() => Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));

        /// <summary>
        /// Any of these states counts as a hit: exploding, being knocked out, collected or merged.
        /// </summary>
        static readonly CandyBehaviour.State[] Gone = { CandyBehaviour.State.WAITEXPLODE, CandyBehaviour.State.EXPLODE, CandyBehaviour.State.SPECIALDISAPPEAR,
            CandyBehaviour.State.KNOCKOUT, CandyBehaviour.State.CATCHOUT, CandyBehaviour.State.SCALE, CandyBehaviour.State.DISCONNECT, CandyBehaviour.State.UNIFY, CandyBehaviour.State.WAITUNIFY };

        // Runs an input command and steps frames: which candies of the board before it were hit meanwhile (exploded,
        // knocked out, collected), and their colours then (-1: no candy).
        static bool[,] Hits(string command, int frames, out int[,] ids)
        {
            int w = Board.boardColumn, h = Board.boardRow;
            CandyBehaviour[,] was = new CandyBehaviour[w, h];
            bool[,] hit = new bool[w, h];
            ids = new int[w, h];
            // The candy objects are taken before the input, so a candy that falls into a cell
            // later is never counted for that cell.
            for (int c = 0; c < w; c++) for (int r = 0; r < h; r++) { was[c, r] = At(c, r); ids[c, r] = was[c, r]?.mID ?? -1; }
            TestGame.Input(command);
            // frames + 1 checks, each before a step. The |= keeps a hit once seen, because a candy
            // can leave these states before the run ends.
            for (int i = 0; i <= frames; i++)
            {
                for (int c = 0; c < w; c++) for (int r = 0; r < h; r++) hit[c, r] |= was[c, r] != null && Array.IndexOf(Gone, was[c, r].state) >= 0;
                Engine.Step();
            }
            return hit;
        }

        // A swap that makes four in a row, an L or five in a row turns the moved candy into a line, square or sphere candy.
        [Theory]
        [InlineData(2, 5, 2, 6, 3)]
        [InlineData(6, 1, 6, 2, 4)]
        [InlineData(2, 2, 2, 3, 5)]
        public void MatchOfFourLOrFiveMakesASpecialCandy(int c1, int r1, int c2, int r2, int pow)
        {
            TestGame.StartPlayer();
            EnterLevel("Specials1");
            CandyBehaviour moved = At(c1, r1);
            // pow 3, 4 and 5 follow the comment's order: line, square, sphere.
            // SpecialCandyGoingOffIsNoGift also uses 4 as the square.
            int id = moved.mID;
            Swipe(c1, r1, c2, r2);
            Assert.True(Until(() => moved.mPow == pow, 300));
            // The special is the moved candy itself and keeps its colour; it is not replaced by a
            // new object.
            Assert.Equal(id, moved.mID);
            NoExceptions();
        }

        // Two specials swapped together: lines and squares blast rows, columns and areas (the metal stays); a sphere
        // takes every candy of its partner's colour, or the whole board with another sphere.
        [Theory]
        [InlineData("ComboLL", new[] { 0, 6, 6, 6, 1, 1, 0, 0 })]
        [InlineData("ComboLS", new[] { 0, 6, 5, 6, 0, 2, 0, 6 })]
        [InlineData("ComboSS", new[] { 0, 3, 4, 6 })]
        [InlineData("Combo5N", null)]
        [InlineData("Combo53", null)]
        [InlineData("Combo54", null)]
        [InlineData("Combo55", new[] { 0, 6, 0, 6 })]
        public void SpecialsSwappedTogetherCombine(string map, int[] areas)
        {
            TestGame.StartPlayer();
            EnterLevel(map);
            // The colour of the partner cell (1,6), read before the swap. With null areas, every
            // candy of this colour must be hit.
            int id = At(1, 6).mID;
            bool[,] hit = Hits("swipe " + Cell(0, 6) + " " + Cell(1, 6), 400, out int[,] ids);
            for (int c = 0; c < 7; c++)
                for (int r = 0; r < 7; r++)
                {
                    bool inArea = false;
                    // areas holds groups of four, inclusive: first column, last column, first row,
                    // last row. For example {0, 6, 6, 6} is all of row 6, and {0, 3, 4, 6} is
                    // columns 0–3 of rows 4–6.
                    for (int a = 0; areas != null && a < areas.Length; a += 4) inArea |= c >= areas[a] && c <= areas[a + 1] && r >= areas[a + 2] && r <= areas[a + 3];
                    // Empty cells are skipped. Cells outside the areas may be hit too; only the
                    // areas are required.
                    if (ids[c, r] >= 0 && (areas == null ? ids[c, r] == id : inArea)) Assert.True(hit[c, r], map + " " + c + "," + r);
                }
            if (ids[2, 6] < 0) Assert.IsType<MetalBehaviour>(Board.getBoardObjectWithColRow(2, 6));
            NoExceptions();
        }

        // The cleared cells fill: candies fall, new ones come from the top, and the cells under the metal (which nothing
        // passes) fill diagonally from the columns beside.
        [Fact]
        public void ClearedCellsFillFromTheTopAndDiagonallyUnderBlockers()
        {
            TestGame.StartPlayer();
            EnterLevel("Fill1");
            Swipe(4, 5, 3, 5);
            Assert.True(Until(() => Game.state == GameInstanceBehaviour.State.START, 600));
            // Every cell but the metal at (3,2) must hold a settled candy, including the ones
            // under the metal.
            for (int c = 0; c < 7; c++)
                for (int r = 0; r < 7; r++)
                    if (c != 3 || r != 2) Assert.True(At(c, r) != null && At(c, r).IsInNormalState(), c + "," + r);
            Assert.IsType<MetalBehaviour>(Board.getBoardObjectWithColRow(3, 2));
            Assert.Equal("29", Game.txtturn.text);
            NoExceptions();
        }

        // After the idle time the board shows a move: two neighbours that make a line when swapped.
        [Fact]
        public void IdleShowsAHint()
        {
            TestGame.StartPlayer();
            EnterLevel("Specials1");
            TestGame.Input("frames 120");
            // The hint appears between 120 and 160 idle frames.
            Assert.False(Board.isShowingHint);
            TestGame.Input("frames 40");
            Assert.True(Board.isShowingHint);
            var hinted = new System.Collections.Generic.List<CandyBehaviour>();
            for (int c = 0; c < 7; c++)
                for (int r = 0; r < 7; r++)
                    if (At(c, r).skeletonAnimation.AnimationState.GetCurrent(0).Animation.Name.StartsWith("hint_")) hinted.Add(At(c, r));
            Assert.Equal(2, hinted.Count);
            Swipe(hinted[0].mCol, hinted[0].mRow, hinted[1].mCol, hinted[1].mRow);
            // Swapping the hinted pair is a real move, so the turn text drops to 29, as after the
            // swap in the Fill test.
            Assert.Equal("29", Game.txtturn.text);
            NoExceptions();
        }

        // A board without a move is shuffled before the player plays: afterwards it has a move.
        [Fact]
        public void BoardWithoutMovesIsShuffled()
        {
            TestGame.StartPlayer();
            EnterLevel("NoMoves1");
            // At least one cell must break the colour pattern (col + 2·row) % 5. For example, cell
            // (3,1) gives (3 + 2) % 5 = 0.
            Assert.Contains(Enumerable.Range(0, 49), i => At(i % 7, i / 7).mID != (i % 7 + 2 * (i / 7)) % 5);
            // Counted again, so the check reads the board after the shuffle.
            Board.CountAllBoardHintCandy();
            Assert.True(Board.getListHintCount() > 0);
            NoExceptions();
        }

        // Each mode's goal reached through play wins the level, a win and not a loss: gifts 1x1, 2x2 and 3x3 dropped to the
        // bottom; lockets broken by matches beside them; baking pieces collected (jam jars in two waves, a chocolate cat
        // freed from jelly).
        [Theory]
        [InlineData("GiftDrop", 3, 6, 2, 6, "1/1 1/1 1/1")]
        [InlineData("LocketBreak", 0, 3, 1, 3, "1/1 1/1 1/1")]
        [InlineData("BakingWin", 3, 6, 2, 6, "0 0")]
        public void ReachingTheModesGoalWins(string map, int c1, int r1, int c2, int r2, string goals)
        {
            TestGame.StartPlayer();
            EnterLevel(map);
            // Read before the swipe; the check is exactly one more win and no more losses.
            int wins = Player.TotalWins, losses = Player.TotalLoss;
            Swipe(c1, r1, c2, r2);
            Assert.True(Until(() => Game.state == GameInstanceBehaviour.State.END, 2000));
            // The text of each shown goal slot, in order: "1/1" is a goal done, and the baking
            // goals show "0" left.
            Assert.Equal(goals, string.Join(" ", new[] { Game.gift1Transform, Game.gift2Transform, Game.gift3Transform }
                .Where(t => t.gameObject.activeSelf).Select(t => t.GetChild(0).GetComponent<Text>().text)));
            Assert.Equal(wins + 1, Player.TotalWins);
            Assert.Equal(losses, Player.TotalLoss);
            Assert.True(AppManager.Instance.IsVictory);
            NoExceptions();
        }

        // Cat Paw sets off a square candy while the gift stands at the top of the board: no gift is counted, the level
        // goes on.
        [Fact]
        public void SpecialCandyGoingOffIsNoGift()
        {
            // One Cat Paw in stock.
            TestGame.StartPlayer(p => p.powerupbreak = 1);
            EnterLevel("GiftPaw");
            BoardGiftBehaviour board = (BoardGiftBehaviour)Board;
            Assert.Equal(4, At(6, 6).mPow);
            TestGame.Input("tap PowerUps/CatPaw", "frames 30");
            // A swipe from a cell to itself is a tap. A hit at (5,5), beside the square candy at
            // (6,6), shows the candy went off.
            Assert.True(Hits("swipe " + Cell(6, 6) + " " + Cell(6, 6), 300, out _)[5, 5]);
            Assert.True(Until(() => Game.state == GameInstanceBehaviour.State.START, 600));
            // The gift is still on the board, uncollected.
            Assert.Single(board.giftList);
            Assert.False(board.isHaveReward());
            NoExceptions();
        }

        // A match beside blockers: the ladybug biscuit flies off, the cupcake goes, the ice breaks and frees its candy;
        // the rock (broken only by specials) and the metal stay.
        [Fact]
        public void MatchBesideBlockers()
        {
            TestGame.StartPlayer();
            EnterLevel("Blockers1");
            Assert.IsType<Blocker11Behaviour>(Board.getBoardObjectWithColRow(1, 6));
            Assert.IsType<CupcakeBehaviour>(Board.getBoardObjectWithColRow(5, 6));
            CandyBehaviour iced = At(3, 5);
            Assert.True(iced.isBlock);
            Swipe(4, 5, 4, 6);
            Assert.True(Until(() => Game.state == GameInstanceBehaviour.State.START, 600));
            // Searched over the whole board, not only the starting cell.
            for (int c = 0; c < 7; c++) for (int r = 0; r < 7; r++) Assert.IsNotType<Blocker11Behaviour>(Board.getBoardObjectWithColRow(c, r));
            for (int c = 0; c < 7; c++) for (int r = 0; r < 7; r++) Assert.IsNotType<CupcakeBehaviour>(Board.getBoardObjectWithColRow(c, r));
            // The same candy object, now freed from its ice.
            Assert.Null(iced.iceCube);
            Assert.False(iced.isBlock);
            Assert.IsType<RockBehaviour>(Board.getBoardObjectWithColRow(2, 5));
            Assert.IsType<MetalBehaviour>(Board.getBoardObjectWithColRow(0, 6));
            NoExceptions();
        }

        // Cat Gallop with stock, tapped on a row, blasts it: the rock breaks, the bento trap opens, the sphere goes off
        // (every candy of a colour), the metal stays.
        [Fact]
        public void CatGallopBlastsTheTappedRow()
        {
            // Two in stock, so one use must leave 1, both in the data and in the counter text.
            TestGame.StartPlayer(p => p.powerupclear = 2);
            EnterLevel("PowerUps1");
            CandyBehaviour trapped = At(2, 3);
            Assert.True(trapped.isBlock);
            TestGame.Input("tap PowerUps/CatGallop", "frames 30");
            Assert.Same(Game.BreakPieceCatGallob, PowerUpManager.Instance.mPowerUpInSelect);
            bool[,] hit = Hits("swipe " + Cell(5, 3) + " " + Cell(5, 3), 300, out int[,] ids);
            Assert.Equal(1, Player.powerupclear);
            Assert.Equal("1", Game.BreakPieceCatGallob.txtNum.text);
            // Only columns 3–6 are required: (0,3) is the metal, (1,3) the rock and (2,3) the
            // trapped candy.
            for (int c = 3; c < 7; c++) Assert.True(hit[c, 3]);
            Assert.False(trapped.isBlock);
            Assert.IsNotType<RockBehaviour>(Board.getBoardObjectWithColRow(1, 3));
            Assert.IsType<MetalBehaviour>(Board.getBoardObjectWithColRow(0, 3));
            // Some colour 0–4 must have had every one of its candies hit: the sphere's work. Cells
            // with no candy (-1) match no colour.
            Assert.Contains(Enumerable.Range(0, 5), k => Enumerable.Range(0, 49).All(i => ids[i % 7, i / 7] != k || hit[i % 7, i / 7]));
            NoExceptions();
        }

        // Cat Angel with stock, tapped on a candy, takes every candy of its colour.
        [Fact]
        public void CatAngelTakesEveryCandyOfTheTappedColour()
        {
            TestGame.StartPlayer(p => p.powerupdestroy = 2);
            EnterLevel("PowerUps1");
            int id = At(3, 5).mID;
            TestGame.Input("tap PowerUps/CatAngel", "frames 30");
            bool[,] hit = Hits("swipe " + Cell(3, 5) + " " + Cell(3, 5), 300, out int[,] ids);
            Assert.Equal(1, Player.powerupdestroy);
            Assert.Equal("1", Game.BreakPieceCatAngle.txtNum.text);
            // Only candies of the tapped colour are checked; other candies may be hit as well.
            for (int c = 0; c < 7; c++) for (int r = 0; r < 7; r++) if (ids[c, r] == id) Assert.True(hit[c, r], c + "," + r);
            NoExceptions();
        }
    }
}
