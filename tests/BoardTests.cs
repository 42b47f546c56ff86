// Match-3 board rules (State_Game): special candies, combos, refill, hint, shuffle, each mode's goal, blockers, power-ups.
using System;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class BoardTests
    {
        readonly ITestOutputHelper log;
        public BoardTests(ITestOutputHelper o) { log = o; }
        static GameInstanceBehaviour Game => GameInstanceBehaviour.Instance;
        static BoardBehaviours Board => BoardBehaviours.Instance;
        static PlayerData Player => PlayerDataManager.Instance.Current;

        static void EnterLevel(string map)
        {
            if (Player.currentChest == null || !Player.currentChest.inited) Singleton<LoadChestHelper>.Instance.GenerateNewChest();
            GameModel.Instance.setUpMode(GameModel.Instance.FindPackWithID(map));
            Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene("State_Game", 65);
            Until(() => Game != null && Game.state == GameInstanceBehaviour.State.START, 1200);
        }

        static bool Until(Func<bool> done, int frames = 600)
        {
            for (int i = 0; i < frames; i++) { if (done()) return true; Engine.Step(); }
            return done();
        }

        static string Cell(int col, int row)
        {
            Vector3 p = Camera.main.WorldToScreenPoint(Board.transform.TransformPoint(Board.getBoardPositionWithColRow(col, row)));
            return p.x.ToString("0") + " " + p.y.ToString("0");
        }

        static void Swipe(int c1, int r1, int c2, int r2) => TestGame.Input("swipe " + Cell(c1, r1) + " " + Cell(c2, r2), "frames 30");
        static CandyBehaviour At(int col, int row) => Board.getCandyScriptWithColRow(col, row);

        string Dump()
        {
            var s = "";
            for (int r = 0; r < Board.boardRow; r++)
            {
                for (int c = 0; c < Board.boardColumn; c++)
                {
                    var o = Board.getBoardObjectWithColRow(c, r);
                    var cd = o as CandyBehaviour;
                    s += o == null ? " .  " : cd != null ? $" {cd.mID}{(cd.mPow > 1 ? "p" + cd.mPow : "  ")}" : " " + o.GetType().Name.Substring(0, 3);
                }
                s += "\n";
            }
            return s + Game.state;
        }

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
            for (int c = 0; c < w; c++) for (int r = 0; r < h; r++) { was[c, r] = At(c, r); ids[c, r] = was[c, r]?.mID ?? -1; }
            TestGame.Input(command);
            for (int i = 0; i <= frames; i++)
            {
                for (int c = 0; c < w; c++) for (int r = 0; r < h; r++) hit[c, r] |= was[c, r] != null && Array.IndexOf(Gone, was[c, r].state) >= 0;
                Engine.Step();
            }
            return hit;
        }

        string Show(bool[,] hit)
        {
            string s = "";
            for (int r = 0; r < hit.GetLength(1); r++) { for (int c = 0; c < hit.GetLength(0); c++) s += hit[c, r] ? "X" : "."; s += "\n"; }
            return s;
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
            int id = moved.mID;
            Swipe(c1, r1, c2, r2);
            Assert.True(Until(() => moved.mPow == pow, 300));
            Assert.Equal(id, moved.mID);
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
            int id = At(1, 6).mID;
            bool[,] hit = Hits("swipe " + Cell(0, 6) + " " + Cell(1, 6), 400, out int[,] ids);
            for (int c = 0; c < 7; c++)
                for (int r = 0; r < 7; r++)
                {
                    bool inArea = false;
                    for (int a = 0; areas != null && a < areas.Length; a += 4) inArea |= c >= areas[a] && c <= areas[a + 1] && r >= areas[a + 2] && r <= areas[a + 3];
                    if (ids[c, r] >= 0 && (areas == null ? ids[c, r] == id : inArea)) Assert.True(hit[c, r], map + " " + c + "," + r);
                }
            if (ids[2, 6] < 0) Assert.IsType<MetalBehaviour>(Board.getBoardObjectWithColRow(2, 6));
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
            for (int c = 0; c < 7; c++)
                for (int r = 0; r < 7; r++)
                    if (c != 3 || r != 2) Assert.True(At(c, r) != null && At(c, r).IsInNormalState(), c + "," + r);
            Assert.IsType<MetalBehaviour>(Board.getBoardObjectWithColRow(3, 2));
            Assert.Equal("29", Game.txtturn.text);
        }

        // After the idle time the board shows a move: two neighbours that make a line when swapped.
        [Fact]
        public void IdleShowsAHint()
        {
            TestGame.StartPlayer();
            EnterLevel("Specials1");
            TestGame.Input("frames 120");
            Assert.False(Board.isShowingHint);
            TestGame.Input("frames 40");
            Assert.True(Board.isShowingHint);
            var hinted = new System.Collections.Generic.List<CandyBehaviour>();
            for (int c = 0; c < 7; c++)
                for (int r = 0; r < 7; r++)
                    if (At(c, r).skeletonAnimation.AnimationState.GetCurrent(0).Animation.Name.StartsWith("hint_")) hinted.Add(At(c, r));
            Assert.Equal(2, hinted.Count);
            Swipe(hinted[0].mCol, hinted[0].mRow, hinted[1].mCol, hinted[1].mRow);
            Assert.Equal("29", Game.txtturn.text);
        }

        // A board without a move is shuffled before the player plays: afterwards it has a move.
        [Fact]
        public void BoardWithoutMovesIsShuffled()
        {
            TestGame.StartPlayer();
            GameModel.Instance.setUpMode(GameModel.Instance.FindPackWithID("NoMoves1"));
            Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene("State_Game", 65);
            bool shuffled = false;
            Assert.True(Until(() => (shuffled |= Game?.state == GameInstanceBehaviour.State.SHUFFLE) && Game.state == GameInstanceBehaviour.State.START, 1500));
            Board.CountAllBoardHintCandy();
            Assert.True(Board.getListHintCount() > 0);
        }

        // Each mode's goal reached through play wins the level: gifts 1x1, 2x2 and 3x3 dropped to the bottom; lockets
        // broken by matches beside them; baking pieces collected (jam jars in two waves, a chocolate cat freed from jelly).
        [Theory]
        [InlineData("GiftDrop", 3, 6, 2, 6, "1/1 1/1 1/1")]
        [InlineData("LocketBreak", 0, 3, 1, 3, "1/1 1/1 1/1")]
        [InlineData("BakingWin", 3, 6, 2, 6, "0 0")]
        public void ReachingTheModesGoalWins(string map, int c1, int r1, int c2, int r2, string goals)
        {
            TestGame.StartPlayer();
            EnterLevel(map);
            int wins = Player.TotalWins;
            Swipe(c1, r1, c2, r2);
            Assert.True(Until(() => Game.state == GameInstanceBehaviour.State.END, 2000));
            Assert.Equal(goals, string.Join(" ", new[] { Game.gift1Transform, Game.gift2Transform, Game.gift3Transform }
                .Where(t => t.gameObject.activeSelf).Select(t => t.GetChild(0).GetComponent<Text>().text)));
            Assert.Equal(wins + 1, Player.TotalWins);
            Assert.True(AppManager.Instance.IsVictory);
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
            for (int c = 0; c < 7; c++) for (int r = 0; r < 7; r++) Assert.IsNotType<Blocker11Behaviour>(Board.getBoardObjectWithColRow(c, r));
            for (int c = 0; c < 7; c++) for (int r = 0; r < 7; r++) Assert.IsNotType<CupcakeBehaviour>(Board.getBoardObjectWithColRow(c, r));
            Assert.Null(iced.iceCube);
            Assert.False(iced.isBlock);
            Assert.IsType<RockBehaviour>(Board.getBoardObjectWithColRow(2, 5));
            Assert.IsType<MetalBehaviour>(Board.getBoardObjectWithColRow(0, 6));
        }
    }
}
