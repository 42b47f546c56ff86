// The garden shop (ShopManager and its sections), purchases and offers: through the host's scenes and taps.
using System;
using System.Collections.Generic;
using Billing;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Unlike the other test classes, this one does not derive from LogWatch, so exceptions the
    /// game logs do not fail these tests.
    /// </summary>
    public class ShopTests
    {
        /// <summary>
        /// Shop prefixes controls of the open shop dialog, and Featured prefixes the featured tab's
        /// sections.
        /// </summary>
        const string Shop = "Shop/Dialog/";
        const string Featured = Shop + "Featured/Contents/";
        /// <summary>
        /// Passed unchanged as the OfferString of the offer saved in SavedOfferBoughtWithCash. The
        /// test only checks what buying it grants.
        /// </summary>
        const string Offer = "CASH/com.examplestudio.fancydogs.offer1_Starter_FFFFFF_31/12/2099_24_2_COIN/1000_DIAMOND/50";

        /// <summary>
        /// Read on each use, so after Saved restarts the game it returns the newly loaded player.
        /// </summary>
        static PlayerData Data => PlayerDataManager.Instance.Current;

        // A player past the tutorial who has seen this version's news, in the first garden; open: with the shop opened by the HUD's Shop button.
        static string InGarden(Action<PlayerData> edit = null, bool open = true)
        {
            string dir = TestGame.StartPlayer(p =>
            {
                PlayerPrefs.SetString("[WhatNew] Version", Version.strVersionNumber);
                edit?.Invoke(p);
            });
            // Steps up to 600 frames waiting for the garden scene. If the scene never comes, the
            // tutorial manager is initialised and the scene loaded directly, so each test still
            // starts in the garden.
            for (int i = 0; i < 600 && GameHost.SceneName != "State_Simulation"; i++) Engine.Step();
            if (GameHost.SceneName != "State_Simulation")
            {
                TutorialManager.Instance.Init();
                SceneManager.LoadScene("State_Simulation");
            }
            // Waits up to 600 frames for the HUD bar, since taps sent before it shows would miss.
            // Neither wait fails on timeout; a later Find or assertion does.
            for (int i = 0; i < 600 && !Engine.Find("HUD/Bar").activeInHierarchy; i++) Engine.Step();
            // open=false leaves the shop closed for tests that open it some other way.
            if (open) TestGame.Input("tap HUD/Buttons/Bot/Shop", "frames 30");
            return dir;
        }

        static string TextAt(string path) => Engine.Find(path).GetComponent<Text>().text;

        // The saved player, as the next start reads it.
        static PlayerData Saved(string dir)
        {
            // Starting again from dir reloads the player from its save, so callers see what was
            // written, not what was in memory.
            TestGame.Start(dir);
            return Data;
        }

        [Fact]
        public void ShopOpensTabsAndCloses()
        {
            InGarden();
            Assert.IsType<ShopManager>(AppManager.mCurrentActiveDialog);
            // Opening the shop switches to the shop camera, and closing it brings back the main
            // camera.
            Assert.True(SimulationInstanceBehaviour.Instance.shopCamera.enabled);
            // Opening the shop stores today's day of month under "[Day]ShopReseting".
            // SaleStaysTheSameDay relies on this value.
            Assert.Equal(DateTime.Now.Day, PlayerPrefs.GetInt("[Day]ShopReseting"));
            TestGame.Input("tap " + Shop + "Tabs/Toys", "frames 30");
            // Switching to Toys hides the Featured section and fills the toy content with slot
            // clones.
            Assert.False(Engine.Find(Shop + "Featured").activeSelf);
            Assert.NotNull(Engine.Find(Shop + "Toys/Content/ToySlot(Clone)"));
            TestGame.Input("tap " + Shop + "Tabs/Featured", "frames 30", "tap " + Shop + "Close", "frames 30");
            Assert.Null(AppManager.mCurrentActiveDialog);
            Assert.False(Engine.Find("Shop").transform.Find("Dialog").gameObject.activeSelf);
            Assert.True(SimulationInstanceBehaviour.Instance.mainCamera.enabled);
        }

        [Fact]
        public void CoinButtonOpensShopAtCoinPacks()
        {
            InGarden(null, false);
            TestGame.Input("tap HUD/Bar/Coin", "frames 30");
            Assert.IsType<ShopManager>(AppManager.mCurrentActiveDialog);
            // The coin button opens the shop scrolled so the coin packs' label sits level with
            // Lock, within 1 unit of y.
            Assert.Equal(Engine.Find(Shop + "Lock").transform.position.y, Engine.Find(Featured + "Coins/Label").transform.position.y, 1);
        }

        [Fact]
        public void BuyDogWithCoins()
        {
            InGarden(p => p.coin = 20000);
            // For this player the Cats Common slot holds a Corgi. Buying it takes 10000 of the
            // 20000 coins and adds a Corgi to dogs.
            TestGame.Input("tap " + Featured + "Cats/Common/Buy", "frames 30");
            Assert.Equal("Corgi", TextAt(Shop + "Details/UINameItems"));
            TestGame.Input("tap " + Shop + "Details/Board/Normal/Buy", "frames 30");
            Assert.Equal(10000, Data.coin);
            Assert.Contains(Data.dogs, d => d.skin == DogSkin.Corgi);
        }

        [Fact]
        public void BuyChestWithDiamondsOpensItOnClose()
        {
            string dir = InGarden(p => { p.diamond = 100; p.coin = 0; });
            // The Common gift costs 60 diamonds (100 − 60 = 40) and goes into listChestCanOpen
            // unopened.
            TestGame.Input("tap " + Featured + "Gifts/Common/Buy", "frames 30", "tap " + Shop + "Details/Board/Normal/Buy", "frames 30");
            Assert.Equal(40, Data.diamond);
            Assert.Single(Data.listChestCanOpen);
            // Closing the shop with a chest waiting opens it, and the 150 frames let the opening
            // finish. It yields 60 coins from 0, and the save counts one unboxed gift.
            TestGame.Input("tap " + Shop + "Details/Board/Normal/Close", "frames 30", "tap " + Shop + "Close", "frames 150");
            Assert.Empty(Data.listChestCanOpen);
            Assert.Equal(60, Data.coin);
            Assert.Equal(1, Saved(dir).numOfUnboxedGift);
        }

        [Fact]
        public void NotEnoughDiamondsAsksToBuyDiamonds()
        {
            InGarden(p => p.diamond = 10);
            // With 10 diamonds the Legend gift asks whether to buy diamonds, taking nothing. Yes
            // closes the question, keeps the shop current and adds no chest.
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
            // DayExpires ten seconds in the past makes the featured dogs rotate on opening. The
            // list becomes just Pug, the old dogs go to LastDogsFeatureInShop, and the new expiry
            // is over 86400 seconds, a day, ahead.
            InGarden(p => { p.DogsInFeature = new List<string> { "Corgi", "Poodle", "Husky" }; p.DayExpires = GameUtils.getCurrentTimeSecond() - 10; });
            Assert.Equal(new[] { "Pug" }, Data.DogsInFeature);
            Assert.Contains("Corgi", Data.LastDogsFeatureInShop);
            Assert.True(Data.DayExpires > GameUtils.getCurrentTimeSecond() + 86400);
            Assert.Equal("5000", TextAt(Featured + "Cats/Common/price"));
        }

        [Fact]
        public void DogShopKeepsDogsBeforeTwoDays()
        {
            // With expiry an hour ahead the same three dogs stay, and the Legend slot shows 25000.
            InGarden(p => { p.DogsInFeature = new List<string> { "Corgi", "Poodle", "Husky" }; p.DayExpires = GameUtils.getCurrentTimeSecond() + 3600; });
            Assert.Equal(new[] { "Corgi", "Poodle", "Husky" }, Data.DogsInFeature);
            Assert.Equal("25000", TextAt(Featured + "Cats/Legend/price"));
        }

        [Fact]
        public void SaleClothBoughtAtSalePrice()
        {
            string dir = InGarden(p => { p.coin = 5000; p.diamond = 0; });
            // The sale percent and the sale cloth's id are read from prefs the shop wrote on
            // opening.
            int sale = PlayerPrefs.GetInt("[SALEOFF]Value");
            string id = PlayerPrefs.GetString("[CommonIDClothes]ID");
            Assert.Equal(sale + "%", TextAt(Featured + "Sale/UILableSaleOFF"));
            int price = int.Parse(TextAt(Featured + "Sale/Common/UIPrice"));
            TestGame.Input("tap " + Featured + "Sale/Common", "frames 30");
            int cost = int.Parse(TextAt(Shop + "Details/UISellOriginPrice"));
            // Integer arithmetic, multiplying before dividing: a cost of 1000 at 30 percent gives
            // 1000 − 30000 / 100 = 700.
            Assert.Equal(cost - sale * cost / 100, price);
            TestGame.Input("tap " + Shop + "Details/Board/Normal/Buy", "frames 30");
            Assert.Equal(5000 - price, Data.coin);
            // cloths maps to inner dictionaries keyed by cloth id, and the bought id must be in
            // one of the saved ones.
            Assert.Contains(Saved(dir).cloths.Values, c => c.ContainsKey(id));
        }

        [Fact]
        public void SaleStaysTheSameDay()
        {
            InGarden(null, false);
            // Writing today's day before the shop opens makes it treat the sale as already set
            // today. It then shows the stored 77 instead of choosing a new value.
            PlayerPrefs.SetInt("[Day]ShopReseting", DateTime.Now.Day);
            PlayerPrefs.SetInt("[SALEOFF]Value", 77);
            TestGame.Input("tap HUD/Buttons/Bot/Shop", "frames 30");
            Assert.Equal("77%", TextAt(Featured + "Sale/UILableSaleOFF"));
        }

        [Fact]
        public void DiamondPackFailsUnpaid()
        {
            InGarden(p => p.diamond = 5);
            // With payment not succeeding (the host's default) the pack shows an alert and adds
            // nothing. Ok returns to the shop.
            TestGame.Input("tap " + Featured + "Diamonds/Pack0", "frames 30");
            Assert.IsType<DialogAlert>(AppManager.mCurrentActiveDialog);
            Assert.Equal(5, Data.diamond);
            TestGame.Input("tap DialogAlert(Clone)/Dialog/Ok", "frames 30");
            Assert.IsType<ShopManager>(AppManager.mCurrentActiveDialog);
        }

        [Fact]
        public void DiamondPackPaidGivesDiamonds()
        {
            string dir = InGarden(p => p.diamond = 5);
            // PaymentSucceeds is static, so finally resets it. Pack1 adds 250 diamonds (5 + 250 =
            // 255 in the save) and shows the thank-you dialog.
            BillingService.PaymentSucceeds = true;
            try { TestGame.Input("tap " + Featured + "Diamonds/Pack1", "frames 30"); }
            finally { BillingService.PaymentSucceeds = false; }
            Assert.IsType<DialogThankYouBehaviour>(AppManager.mCurrentActiveDialog);
            Assert.Equal(255, Saved(dir).diamond);
        }

        [Fact]
        public void CoinPackForDiamonds()
        {
            string dir = InGarden(p => { p.diamond = 15; p.coin = 0; });
            // Coin Pack0 costs 10 diamonds (15 − 10 = 5) and the 1000 coins reach the save.
            TestGame.Input("tap " + Featured + "Coins/Pack0", "frames 30");
            Assert.Equal(5, Data.diamond);
            Assert.Equal(1000, Saved(dir).coin);
        }

        [Fact]
        public void ToyBoughtAndLockedAboveLevel()
        {
            InGarden(p => { p.coin = 1000; p.level = 1; });
            TestGame.Input("tap " + Shop + "Tabs/Toys", "frames 30");
            Transform slots = Engine.Find(Shop + "Toys/Content").transform;
            // At level 1 the first slot shows its cost, while the third needs Lv.2 and hides it.
            Assert.True(slots.GetChild(0).Find("Cost").gameObject.activeSelf);
            Assert.Equal("Lv.2", slots.GetChild(2).Find("Level").GetComponent<Text>().text);
            Assert.False(slots.GetChild(2).Find("Cost").gameObject.activeSelf);
            // Find returns the first slot clone. Buying it costs 300 (1000 − 300 = 700) and adds
            // one SpringBoard.
            TestGame.Input("tap " + Shop + "Toys/Content/ToySlot(Clone)/Buy", "frames 30", "tap " + Shop + "Details/Toys/Buy", "frames 30");
            Assert.Equal(700, Data.coin);
            Assert.Equal(1, Data.toys["SpringBoard"]);
        }

        [Fact]
        public void MonetizrItemShowsProduct()
        {
            InGarden();
            TestGame.Input("tap " + Shop + "Tabs/Monetizr", "frames 30", "tap " + Shop + "Monetizr/Content/MonetizrItem(Clone)", "frames 5");
            // Tapping the item appends its product to ProductsShown, so the last entry is checked.
            Assert.Equal("fancydogs-artist-tshirt", Monetizr.Instance.ProductsShown[Monetizr.Instance.ProductsShown.Count - 1]);
        }


        // An offer engaged in an earlier session (kept in PlayerPrefs), opened from the HUD's offer button and paid.
        [Fact]
        public void SavedOfferBoughtWithCash()
        {
            string dir = InGarden(p =>
            {
                p.coin = 0;
                p.diamond = 0;
                // The offer is saved during setup, before the game starts, so it is read from
                // PlayerPrefs as if from an earlier session. Its end date five hours ahead keeps
                // it active.
                GameUtils.SaveOffer(new DDNAOffer { DecisionPoint = "OfferDecisionPoint", OfferString = Offer, EndDate = DateTime.UtcNow.AddHours(5) }, "TimeOffer");
            }, false);
            // The first cash tap, with payment failing, shows an alert and gives nothing. After Ok
            // the offer dialog is still there for the paid second try.
            TestGame.Input("tap HUD/Buttons/Top/Offer", "frames 30", "tap DialogDDNAOffer(Clone)/Dialog/Cash", "frames 30");
            Assert.IsType<DialogAlert>(AppManager.mCurrentActiveDialog);
            Assert.Equal(0, Data.coin);
            TestGame.Input("tap DialogAlert(Clone)/Dialog/Ok", "frames 30");
            BillingService.PaymentSucceeds = true;
            try { TestGame.Input("tap DialogDDNAOffer(Clone)/Dialog/Cash", "frames 30"); }
            finally { BillingService.PaymentSucceeds = false; }
            Assert.Null(Engine.Find("DialogDDNAOffer(Clone)/Dialog"));
            // The paid tap closes the dialog and marks the offer bought. The save holds the 1000
            // coins and 50 diamonds it granted from zero.
            Assert.True(GameConsts.TimeOffer.IsBought);
            PlayerData saved = Saved(dir);
            Assert.Equal(1000, saved.coin);
            Assert.Equal(50, saved.diamond);
        }

        // In a level, the Angel power-up tapped with none left opens the level's shop at the power-ups.
        [Fact]
        public void PowerUpBoughtInLevelShop()
        {
            // The player has powerupdestroy at 0 and 20 diamonds. A chest is generated and the
            // Fish1 pack set up before the level scene loads.
            string dir = TestGame.StartPlayer(p => { p.powerupdestroy = 0; p.diamond = 20; });
            Singleton<LoadChestHelper>.Instance.GenerateNewChest();
            GameModel.Instance.setUpMode(GameModel.Instance.FindPackWithID("Fish1"));
            Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene("State_Game", 65);
            // Steps up to 1200 frames until the level's instance exists and reaches START. Taps
            // sent earlier would not reach the power-ups.
            for (int i = 0; i < 1200 && !(GameInstanceBehaviour.Instance != null && GameInstanceBehaviour.Instance.state == GameInstanceBehaviour.State.START); i++) Engine.Step();
            TestGame.Input("tap PowerUps/CatAngel", "frames 30");
            Assert.IsType<ShopManager>(AppManager.mCurrentActiveDialog);
            // Normal then SaleB leaves a yes/no dialog open. It also costs 15 diamonds (20 − 15 =
            // 5) and saves one powerupdestroy.
            TestGame.Input("tap Shop/Dialog/Featured/Contents/Angel/Normal", "frames 30", "tap Shop/Dialog/Featured/Contents/Angel/SaleB", "frames 30");
            Assert.NotNull(Engine.Find("DialogYesNo(Clone)/Dialog"));
            Assert.Equal(5, Data.diamond);
            Assert.Equal(1, Saved(dir).powerupdestroy);
        }
    }
}
