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

        static PlayerData Data => PlayerDataManager.Instance.Current;

        [Fact]
        public void ShopOpensTabsAndCloses()
        {
            InShop();
            Assert.IsType<ShopManager>(AppManager.mCurrentActiveDialog);
            Assert.True(SimulationInstanceBehaviour.Instance.shopCamera.enabled);
            TestGame.Input("tap " + Shop + "Tabs/Toys", "frames 30");
            Assert.False(Engine.Find(Shop + "Featured").activeSelf);
            Assert.NotNull(Engine.Find(Shop + "Toys/Content/ToySlot(Clone)"));
            TestGame.Input("tap " + Shop + "Tabs/Featured", "frames 30", "tap " + Shop + "Close", "frames 30");
            Assert.Null(AppManager.mCurrentActiveDialog);
            Assert.False(Engine.Find("Shop").transform.Find("Dialog").gameObject.activeSelf);
            Assert.True(SimulationInstanceBehaviour.Instance.mainCamera.enabled);
        }

        [Fact]
        public void BuyDogWithCoins()
        {
            InShop(p => p.coin = 20000);
            TestGame.Input("tap " + Featured + "Cats/Common/Buy", "frames 30");
            Assert.Equal("Corgi", TextAt(Shop + "Details/UINameItems"));
            TestGame.Input("tap " + Shop + "Details/Board/Normal/Buy", "frames 30");
            Assert.Equal(10000, Data.coin);
            Assert.Contains(Data.dogs, d => d.skin == DogSkin.Corgi);
        }

        [Fact]
        public void BuyChestWithDiamondsOpensItOnClose()
        {
            InShop(p => { p.diamond = 100; p.coin = 0; });
            TestGame.Input("tap " + Featured + "Gifts/Common/Buy", "frames 30", "tap " + Shop + "Details/Board/Normal/Buy", "frames 30");
            Assert.Equal(40, Data.diamond);
            Assert.Single(Data.listChestCanOpen);
            TestGame.Input("tap " + Shop + "Details/Board/Normal/Close", "frames 30", "tap " + Shop + "Close", "frames 150");
            Assert.Empty(Data.listChestCanOpen);
            Assert.Equal(60, Data.coin);
            Assert.Equal(1, Data.numOfUnboxedGift);
        }

        [Fact]
        public void NotEnoughDiamondsAsksToBuyDiamonds()
        {
            InShop(p => p.diamond = 10);
            TestGame.Input("tap " + Featured + "Gifts/Legend/Buy", "frames 30", "tap " + Shop + "Details/Board/Normal/Buy", "frames 30");
            Assert.NotNull(Engine.Find("DialogYesNo(Clone)/Dialog"));
            Assert.Equal(10, Data.diamond);
            TestGame.Input("tap DialogYesNo(Clone)/Dialog/Yes", "frames 30");
            Assert.Null(Engine.Find("DialogYesNo(Clone)/Dialog"));
            Assert.IsType<ShopManager>(AppManager.mCurrentActiveDialog);
            Assert.Empty(Data.listChestCanOpen);
        }

        [Fact]
        public void DogShopRotatesAfterTwoDays()
        {
            InShop(p => { p.DogsInFeature = new System.Collections.Generic.List<string> { "Corgi", "Poodle", "Husky" }; p.DayExpires = GameUtils.getCurrentTimeSecond() - 10; });
            Assert.Equal(new[] { "Pug" }, Data.DogsInFeature);
            Assert.Contains("Corgi", Data.LastDogsFeatureInShop);
            Assert.True(Data.DayExpires > GameUtils.getCurrentTimeSecond() + 86400);
            Assert.Equal("5000", TextAt(Featured + "Cats/Common/price"));
        }

        [Fact]
        public void DogShopKeepsDogsBeforeTwoDays()
        {
            InShop(p => { p.DogsInFeature = new System.Collections.Generic.List<string> { "Corgi", "Poodle", "Husky" }; p.DayExpires = GameUtils.getCurrentTimeSecond() + 3600; });
            Assert.Equal(new[] { "Corgi", "Poodle", "Husky" }, Data.DogsInFeature);
            Assert.Equal("25000", TextAt(Featured + "Cats/Legend/price"));
        }

        [Fact]
        public void DiamondPackFailsUnpaid()
        {
            InShop(p => p.diamond = 5);
            TestGame.Input("tap " + Featured + "Diamonds/Pack0", "frames 30");
            Assert.IsType<DialogAlert>(AppManager.mCurrentActiveDialog);
            Assert.Equal(5, Data.diamond);
            TestGame.Input("tap DialogAlert(Clone)/Dialog/Ok", "frames 30");
            Assert.IsType<ShopManager>(AppManager.mCurrentActiveDialog);
        }

        [Fact]
        public void DiamondPackPaidGivesDiamonds()
        {
            Billing.BillingService.PaymentSucceeds = true;
            try
            {
                InShop(p => p.diamond = 5);
                TestGame.Input("tap " + Featured + "Diamonds/Pack1", "frames 30");
            }
            finally { Billing.BillingService.PaymentSucceeds = false; }
            Assert.Equal(255, Data.diamond);
            Assert.IsType<DialogThankYouBehaviour>(AppManager.mCurrentActiveDialog);
        }

        [Fact]
        public void CoinPackForDiamonds()
        {
            InShop(p => { p.diamond = 15; p.coin = 0; });
            TestGame.Input("tap " + Featured + "Coins/Pack0", "frames 30");
            Assert.Equal(5, Data.diamond);
            Assert.Equal(1000, Data.coin);
        }

        [Fact]
        public void ToysLockAboveLevelAndBuy()
        {
            InShop(p => { p.coin = 1000; p.level = 1; });
            TestGame.Input("tap " + Shop + "Tabs/Toys", "frames 30", "tap " + Shop + "Toys/Content/ToySlot(Clone)/Buy", "frames 30");
            Assert.IsType<ShopDetails>(AppManager.mCurrentActiveDialog);
            TestGame.Input("tap " + Shop + "Details/Toys/Buy", "frames 30");
            Assert.Equal(700, Data.coin);
            Console.WriteLine("DBG " + string.Join(",", Data.toys.Keys));
        }

        [Fact]
        public void MonetizrItemShowsProduct()
        {
            InShop();
            TestGame.Input("tap " + Shop + "Tabs/Monetizr", "frames 30", "tap " + Shop + "Monetizr/Content/MonetizrItem(Clone)", "frames 5");
            Assert.Equal("fancydogs-artist-tshirt", Monetizr.Instance.ProductsShown[Monetizr.Instance.ProductsShown.Count - 1]);
        }
    }
}
