// Test helpers: a fresh save folder and the host's boot, as the program starts the game.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Host;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class TestGame
    {
        // The game reads the device clock (DateTime.Now/Today) and the tests expect the same local day throughout (today's
        // reward claimed, tomorrow's mission refresh, the shop's day): a run crossing midnight fails. So the test process
        // keeps its local time at midday, in a fixed-offset zone (Etc/GMT, no daylight saving) 12 hours from UTC's hour.
        // The saves of an earlier run go first.
        [ModuleInitializer]
        internal static void LocalMidday()
        {
            int hours = 12 - DateTime.UtcNow.Hour;
            // Etc/GMT names carry the inverted sign. At 03:xx UTC, hours is 9 and "Etc/GMT-9" is
            // UTC+9, local 12:xx; at 20:xx UTC, "Etc/GMT+8" is UTC−8. Hours runs from −11 to 12,
            // within the zones that exist.
            Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (hours > 0 ? "-" : "+") + Math.Abs(hours));
            // Without this, TimeZoneInfo.Local keeps the zone it cached before TZ changed.
            TimeZoneInfo.ClearCachedData();
            if (Directory.Exists(Root)) Directory.Delete(Root, true);
        }

        static readonly string Root = Path.Combine(Path.GetTempPath(), "game-tests");

        // A folder for a new player's save.
        public static string NewSave()
        {
            // 32 hex digits without hyphens: a folder no other save shares.
            string dir = Path.Combine(Root, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        // The Firebase server's file the game starts with (the host's --server), null for an empty server in memory.
        public static string ServerFile;

        // Puts JSON ("null": nothing) at a path of the server file's tree, as a user edits the file.
        public static void PutOnServer(string path, string json)
        {
            JObject tree = File.Exists(ServerFile) ? JObject.Parse(File.ReadAllText(ServerFile)) : new JObject();
            JObject node = tree;
            string[] keys = path.Split('/');
            // Missing objects along the path are created: "a/b/c" with "5" on an empty file gives
            // {"a":{"b":{"c":5}}}. A key on the way that holds a non-object makes the cast throw.
            for (int i = 0; i < keys.Length - 1; i++) node = (JObject)(node[keys[i]] ??= new JObject());
            node[keys[keys.Length - 1]] = JToken.Parse(json);
            File.WriteAllText(ServerFile, tree.ToString());
        }

        // The JSON that the server file holds at a path, null when nothing is there.
        public static string OnServer(string path)
        {
            JToken token = JObject.Parse(File.ReadAllText(ServerFile));
            // A missing key gives null, and null stays null to the end.
            foreach (string key in path.Split('/')) token = token?[key];
            // Formatting.None gives compact JSON without indentation.
            return token?.ToString(Newtonsoft.Json.Formatting.None);
        }

        // Starts the game as the host does, with the save in dir (a new player when dir is new).
        public static void Start(string dir = null)
        {
            Engine.LogToConsole = false;
            GameHost.Boot(dir ?? NewSave(), ServerFile);
        }

        // Starts a saved player: a new player's save, changed by edit and saved, then the game started again on it.
        public static string StartWith(Action<PlayerData> edit)
        {
            string dir = NewSave();
            // The first start makes the new player whose data edit changes.
            Start(dir);
            edit(PlayerDataManager.Instance.Current);
            PlayerDataManager.Instance.Save();
            // Keeps PlayerPrefs written by edit, such as the what's-new version or a saved offer,
            // for the second start.
            PlayerPrefs.Save();
            // The second start reads the edited save as a returning player.
            Start(dir);
            return dir;
        }

        // A player who has done the basic tutorial (every step recorded) and claimed today's login reward, with what
        // edit changes.
        public static string StartPlayer(Action<PlayerData> edit = null)
        {
            return StartWith(p =>
            {
                foreach (TutorialStep step in Enum.GetValues(typeof(TutorialStep))) p.SetFinishTutorial(step);
                // A reward time of tomorrow counts today's reward as claimed.
                p.LastDayReceive = GameUtils.getTomorrowTimeSecond();
                edit?.Invoke(p);
            });
        }

        // Runs the host's input commands, as a player types them.
        public static void Input(params string[] commands)
        {
            foreach (string c in commands) GameHost.Run(c);
        }
    }
}
