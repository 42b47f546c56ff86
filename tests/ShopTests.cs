// The garden shop (ShopManager and its sections) and purchases: through the host's scenes and taps.
using System;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ShopTests
    {
        const string Shop = "Shop/Dialog/";
        const string Featured = Shop + "Featured/Contents/";

        // A player who finished the tutorial, in the first garden with the shop open from the HUD's Shop button.
        static void InShop(Action<PlayerData> edit = null)
        {
            TestGame.StartPlayer(edit);
            Engine.LogToConsole = true;
            for (int i = 0; i < 600 && GameHost.SceneName != "State_Simulation"; i++) Engine.Step();
            if (GameHost.SceneName != "State_Simulation")
            {
                TutorialManager.Instance.Init();
                SceneManager.LoadScene("State_Simulation");
            }
            TestGame.Input("frames 60");
            if (AppManager.mCurrentActiveDialog is DialogWhatNew) TestGame.Input("tap Dialogs/WhatNew/Dialog/Close", "frames 30");
            TestGame.Input("tap HUD/Buttons/Bot/Shop", "frames 30");
        }

        static string TextAt(string path) => Engine.Find(path).GetComponent<Text>().text;

        [Fact]
        public void ShopOpensFromHud()
        {
            InShop(p => p.coin = 20000);
            Assert.IsType<ShopManager>(AppManager.mCurrentActiveDialog);
            TestGame.Input("tap " + Featured + "Cats/Common/Buy", "frames 30");
            Assert.IsType<ShopDetails>(AppManager.mCurrentActiveDialog);
            Console.WriteLine("DBG " + TextAt(Shop + "Details/UINameItems") + " " + PlayerDataManager.Instance.Current.coin);
            TestGame.Input("tap " + Shop + "Details/Board/Normal/Buy", "frames 30");
            Console.WriteLine("DBG " + PlayerDataManager.Instance.Current.coin + " " + AppManager.mCurrentActiveDialog);
            foreach (GardenInfo g in PlayerDataManager.Instance.Current.gardens) Console.WriteLine("DBG " + g.dogList.Count);
            Console.WriteLine("DBG inv " + string.Join(",", PlayerDataManager.Instance.Current.dogs.ConvertAll(d => d.skin.ToString())));
        }
    }
}
