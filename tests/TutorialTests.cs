using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TutorialTests
    {
        [Fact]
        public void Scratch()
        {
            var log = new StreamWriter("/tmp/tut/log.txt");
            Engine.Logged += (k, t) => log.WriteLine("[" + k + "] " + t);
            TestGame.Start();
            TestGame.Input("tap Splash/RestorePanel/NewGame");
            Action dump = () => { var tm = TutorialManager.Instance; log.WriteLine($"t={Time.time} scene={GameHost.SceneName} step={tm.currentStep} running={tm.IsTutorialRuning} phase={tm.phase} done=[{string.Join(",", PlayerDataManager.Instance.Current.listTutorialStepDone)}] dialog={AppManager.mCurrentActiveDialog}"); log.Flush(); };
            for (int i = 0; i < 10; i++) { TestGame.Input("frames 30"); dump(); }
            TestGame.Input("swipe 600 120 360 500"); dump();
            for (int i = 0; i < 20; i++) { TestGame.Input("frames 30"); dump(); }
            log.Close();
        }
    }
}
