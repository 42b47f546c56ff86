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

        [Fact]
        public void Debug()
        {
            TestGame.StartPlayer();
            System.IO.File.WriteAllText("/tmp/m3log.txt", "");
            Engine.Logged += (k, t) => System.IO.File.AppendAllText("/tmp/m3log.txt", "[" + k + "] " + t + "\n");
            EnterLevel("Fish1");
            System.IO.File.AppendAllText("/tmp/m3log.txt", GameHost.Status() + " state " + (Game != null ? Game.state.ToString() : "none"));
            string d = "";
            for (int c = 0; c < Board.boardColumn; c++) for (int r = 0; r < Board.boardRow; r++) { var o = Board.getBoardObjectWithColRow(c, r); d += c + "," + r + ":" + (o == null ? "null" : o.name + "/" + (o is CandyBehaviour cb ? cb.getState() : o.IsInNormalState().ToString())) + " "; }
            System.IO.File.AppendAllText("/tmp/m3log.txt", "\n" + d + " top " + Board.IsBoardNullAtTop() + " normal " + Board.IsAllCandyInNormalState() + " cross " + Board.IsBoardHaveCrossCandyToFill());
            Assert.Equal(GameInstanceBehaviour.State.START, Game.state);
        }
    }
}
