using System;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class DressingRoomTests
    {
        [Fact]
        public void Scratch()
        {
            Engine.Logged += (k, t) => { if (k != "Log") Console.WriteLine(k + ": " + t); };
            TestGame.StartPlayer(p => p.coin = 5000);
            for (int i = 0; i < 600 && GameHost.SceneName != "State_Simulation"; i++) Engine.Step();
            if (GameHost.SceneName != "State_Simulation") { TutorialManager.Instance.Init(); SceneManager.LoadScene("State_Simulation"); }
            TestGame.Input("frames 60");
            Console.WriteLine(GameHost.Status()); foreach (var r in Engine.RootObjects()) Console.Write(r.name + " ");
            Engine.LogToConsole = true;
            TestGame.Input("tap Dialogs/WhatNew/Dialog/Close", "frames 30");
            Console.WriteLine("=== tap dog");
            TestGame.Input("tap Gardens/Garden0/Dogs/Beagle(Clone)", "frames 30");
            Engine.LogToConsole = false;
        }
    }
}
