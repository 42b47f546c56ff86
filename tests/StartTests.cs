// The start: boot, the splash's restore offer, the first garden by the saved space, the save across runs.
using AndroidSync;
using Host;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Keeps the exceptions the game logs during a test (Unity logs and goes on; a job's path must have none).
    public abstract class LogWatch : System.IDisposable
    {
        /// <summary>
        /// Filled by Keep from Engine.Logged with the text of each entry whose kind is "Exception";
        /// other kinds are ignored.
        /// </summary>
        protected readonly System.Collections.Generic.List<string> exceptions = new System.Collections.Generic.List<string>();
        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards. Each list
        /// therefore covers one test, and Dispose unsubscribes before the next test.
        /// </summary>
        protected LogWatch() { Engine.Logged += Keep; }
        void Keep(string kind, string text) { if (kind == "Exception") exceptions.Add(text); }
        public void Dispose() => Engine.Logged -= Keep;
    }

    public class StartTests : LogWatch
    {
        static GameObject Find(string path) => Engine.Find(path);

        [Fact]
        public void NewPlayer_OffersRestore_NewGameReachesDefaultSpace()
        {
            // NewSave gives an empty save, so the splash shows the restore panel.
            string dir = TestGame.NewSave();
            TestGame.Start(dir);
            Assert.Equal("State_Splash", GameHost.SceneName);
            Assert.True(Find("Splash/RestorePanel").activeSelf);
            // A command missing its numbers only gets its usage: the host goes on.
            TestGame.Input("frames", "swipe 1 2");
            TestGame.Input("tap Splash/RestorePanel/NewGame", "frames 30");
            Assert.Equal("State_Simulation", GameHost.SceneName);
            // A new game loads the default space and writes the save file.
            Assert.Equal("WooferDelta", PlayerDataManager.Instance.Current.currentSpaceLoading);
            Assert.NotNull(MonoSingleton<SimulationInstanceBehaviour>.Instance);
            Assert.True(System.IO.File.Exists(PlayerDataManager.Instance.SaveFilePath));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void SavedPlayerInBarkleyBay_ReachesSimulationII()
        {
            // A saved BarkleyBay space leads to State_Simulation_II and sets AppManager's current
            // space.
            TestGame.StartPlayer(p => p.currentSpaceLoading = "BarkleyBay");
            Assert.Equal("State_Simulation_II", GameHost.SceneName);
            Assert.Equal(NameOfSpace.BarkleyBay, MonoSingleton<AppManager>.Instance.currentSpace);
            Assert.NotNull(MonoSingleton<SimulationInstanceBehaviour>.Instance);
        }

        [Fact]
        public void PlayerData_SurvivesQuitAndRestart()
        {
            string dir = TestGame.StartPlayer(p => p.coin = 100);
            Assert.Equal("State_Simulation", GameHost.SceneName);
            // The values are changed in memory only, so reading them back after the restart shows
            // the quit wrote them.
            PlayerDataManager.Instance.Current.coin = 4321;
            PlayerDataManager.Instance.Current.level = 3;
            GameHost.Quit();
            TestGame.Start(dir);
            Assert.Equal(4321, PlayerDataManager.Instance.Current.coin);
            Assert.Equal(3, PlayerDataManager.Instance.Current.level);
            Assert.Equal("State_Simulation", GameHost.SceneName);
        }

        [Fact]
        public void Restore_NotSignedIn_StaysOnSplashUntilNewGame()
        {
            TestGame.Start();
            TestGame.Input("tap Splash/RestorePanel/Restore", "frames 30");
            Assert.Equal("State_Splash", GameHost.SceneName);
            Assert.True(Find("Splash/RestorePanel").activeSelf);
            // Without sign-in, Restore leaves CloudRestore at 0 and the panel up, and NewGame
            // still proceeds.
            Assert.Equal(0, PlayerPrefs.GetInt("CloudRestore", 0));
            TestGame.Input("tap Splash/RestorePanel/NewGame", "frames 30");
            Assert.Equal("State_Simulation", GameHost.SceneName);
        }

        [Fact]
        public void Restore_SignedIn_LoadsCloudSaveIntoBarkleyBay()
        {
            PlayerData cloud = new PlayerData { coin = 777, currentSpaceLoading = "BarkleyBay" };
            AndroidService.SignedIn = true;
            // The cloud save is serialized with PlayerDataManager.Settings. The finally block
            // resets both statics for later tests.
            AndroidService.CloudSave = JsonConvert.SerializeObject(cloud, PlayerDataManager.Settings);
            try
            {
                string dir = TestGame.NewSave();
                TestGame.Start(dir);
                TestGame.Input("tap Splash/RestorePanel/Restore", "frames 30");
                // Restoring loads the cloud player's space and sets CloudRestore. The restart from
                // the same dir then shows 777 coins, so the restored player reached the local
                // save.
                Assert.Equal("State_Simulation_II", GameHost.SceneName);
                Assert.Equal(1, PlayerPrefs.GetInt("CloudRestore", 0));
                TestGame.Start(dir);
                Assert.Equal(777, PlayerDataManager.Instance.Current.coin);
                Assert.Equal("State_Simulation_II", GameHost.SceneName);
            }
            finally
            {
                AndroidService.SignedIn = false;
                AndroidService.CloudSave = null;
            }
        }

        [Fact]
        public void SignedInWithoutCloudSave_ShowsRestoreDialogAgain()
        {
            // Signed in with no cloud save, Restore keeps the splash and opens its restore dialog.
            AndroidService.SignedIn = true;
            try
            {
                TestGame.Start();
                TestGame.Input("tap Splash/RestorePanel/Restore", "frames 30");
                Assert.Equal("State_Splash", GameHost.SceneName);
                Assert.True(Find("Splash/RestorePanel/RestoreDialog").activeSelf);
            }
            finally
            {
                AndroidService.SignedIn = false;
            }
        }
    }
}
