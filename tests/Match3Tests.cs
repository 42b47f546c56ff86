// Match-3 levels (State_Game): entering a level, swaps, goals, power-ups, more turns, win and lose.
using System;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class Match3Tests
    {
        static GameInstanceBehaviour Game => GameInstanceBehaviour.Instance;
        static BoardBehaviours Board => BoardBehaviours.Instance;
        static PlayerData Player => PlayerDataManager.Instance.Current;

        // What DialogPlayBehaviour's Play does: the level set up, a life taken, State_Game loaded; then frames until
        // the board takes touches.
        static void EnterLevel(string map)
        {
            if (Player.currentChest == null || !Player.currentChest.inited) Singleton<LoadChestHelper>.Instance.GenerateNewChest();
            GameModel.Instance.setUpMode(GameModel.Instance.FindPackWithID(map));
            Player.life = Mathf.Clamp(Player.life - 1, 0, int.MaxValue);
            GameUtils.SetTimeRefreshLife();
            Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene("State_Game", 65);
            for (int i = 0; i < 1200 && !(Game != null && Game.state == GameInstanceBehaviour.State.START); i++) Engine.Step();
        }

        // Screen pixels of the centre of a board cell.
        static string Cell(int col, int row)
        {
            Vector3 p = Camera.main.WorldToScreenPoint(Board.transform.TransformPoint(Board.getBoardPositionWithColRow(col, row)));
            return p.x.ToString("0") + " " + p.y.ToString("0");
        }

        // A plain candy's colour at a cell, else -1.
        static int Id(int col, int row)
        {
            if (col < 0 || row < 0 || col >= Board.boardColumn || row >= Board.boardRow) return -1;
            CandyBehaviour c = Board.getCandyScriptWithColRow(col, row);
            return c != null && c.GetType() == typeof(CandyBehaviour) && c.iceCube == null && !c.isBlock && c.mPow <= 1 ? c.mID : -1;
        }

        static bool Line(int[,] ids, int col, int row)
        {
            int id = ids[col, row];
            if (id < 0) return false;
            int h = 1, v = 1;
            for (int c = col - 1; c >= 0 && ids[c, row] == id; c--) h++;
            for (int c = col + 1; c < ids.GetLength(0) && ids[c, row] == id; c++) h++;
            for (int r = row - 1; r >= 0 && ids[col, r] == id; r--) v++;
            for (int r = row + 1; r < ids.GetLength(1) && ids[col, r] == id; r++) v++;
            return h >= 3 || v >= 3;
        }

        // A swap of a cell with its right or lower neighbour that makes a line of three (match) or none.
        static (int, int, int, int) FindSwap(bool match)
        {
            int w = Board.boardColumn, h = Board.boardRow;
            int[,] ids = new int[w, h];
            for (int c = 0; c < w; c++) for (int r = 0; r < h; r++) ids[c, r] = Id(c, r);
            for (int r = 0; r < h; r++)
                for (int c = 0; c < w; c++)
                    foreach ((int dc, int dr) in new[] { (1, 0), (0, 1) })
                    {
                        int c2 = c + dc, r2 = r + dr;
                        if (c2 >= w || r2 >= h || ids[c, r] < 0 || ids[c2, r2] < 0 || ids[c, r] == ids[c2, r2]) continue;
                        (ids[c, r], ids[c2, r2]) = (ids[c2, r2], ids[c, r]);
                        bool made = Line(ids, c, r) || Line(ids, c2, r2);
                        (ids[c, r], ids[c2, r2]) = (ids[c2, r2], ids[c, r]);
                        if (made == match) return (c, r, c2, r2);
                    }
            throw new InvalidOperationException("no such swap on the board");
        }

        static void Swipe(int c1, int r1, int c2, int r2) => TestGame.Input("swipe " + Cell(c1, r1) + " " + Cell(c2, r2), "frames 90");

        static string Turns => Game.txtturn.text;

        [Fact]
        public void PlayTakesALifeAndLoadsTheLevel()
        {
            TestGame.StartPlayer();
            int lives = Player.life;
            EnterLevel("Fish1");
            Assert.Equal("State_Game", GameHost.SceneName);
            Assert.Equal(lives - 1, Player.life);
            Assert.Equal(0, GameModel.Instance.currentMode);
            Assert.Equal("20", Turns);
            Assert.IsType<BoardBehaviours>(Board);
            Assert.Equal(7, Board.boardColumn);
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
            Assert.Equal("19", Turns);
            Assert.NotEqual(GameText.Instance.TEXT_SCORE_TITLE + ": 0", Game.txtscore.text);
        }

        [Fact]
        public void SwapWithoutMatchSwapsBack()
        {
            TestGame.StartPlayer();
            EnterLevel("Fish1");
            (int c1, int r1, int c2, int r2) = FindSwap(false);
            int id1 = Id(c1, r1), id2 = Id(c2, r2);
            Swipe(c1, r1, c2, r2);
            Assert.Equal("20", Turns);
            Assert.Equal(id1, Id(c1, r1));
            Assert.Equal(id2, Id(c2, r2));
            Assert.Equal(GameInstanceBehaviour.State.START, Game.state);
        }

        [Fact]
        public void Debug()
        {
            TestGame.StartPlayer();
            System.IO.File.WriteAllText("/tmp/m3log.txt", "");
            Engine.Logged += (k, t) => System.IO.File.AppendAllText("/tmp/m3log.txt", "[" + k + "] " + t + "\n");
            EnterLevel("Fish1");
            System.IO.File.AppendAllText("/tmp/m3log.txt", GameHost.Status() + " state " + (Game != null ? Game.state.ToString() : "none"));
            (int c1, int r1, int c2, int r2) = FindSwap(true);
            string a = Cell(c1, r1), b = Cell(c2, r2);
            string[] pa = a.Split(' ');
            Vector2 cr = Board.GetColRowWithPosition(new Vector3(float.Parse(pa[0]), float.Parse(pa[1]), 0));
            System.IO.File.AppendAllText("/tmp/m3log.txt", $"\nswap {c1},{r1}->{c2},{r2} px {a} -> {b} colrow {cr} touch {Board.IsBoardTouchable} pos {Board.transform.position} scale {Board.transform.localScale}");
            string g = ""; for (int r = 0; r < 7; r++) { g += "\n"; for (int c = 0; c < 7; c++) g += Id(c, r) + " "; }
            System.IO.File.AppendAllText("/tmp/m3log.txt", g);
            GameHost.Swipe(new Vector2(float.Parse(pa[0]), float.Parse(pa[1])), new Vector2(float.Parse(b.Split(' ')[0]), float.Parse(b.Split(' ')[1])));
            System.IO.File.AppendAllText("/tmp/m3log.txt", $"\nmid {Game.state} {Turns} {Id(c1, r1)} {Id(c2, r2)}");
            TestGame.Input("frames 90");
            System.IO.File.AppendAllText("/tmp/m3log.txt", $"\nafter {Game.state} {Turns} {Id(c1, r1)} {Id(c2, r2)}");
            Assert.Equal(GameInstanceBehaviour.State.START, Game.state);
        }
    }
}
