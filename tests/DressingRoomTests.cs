// The dressing room (DressingRoomBehaviour): a tapped garden dog tries on, buys and takes off clothes, through the host's taps.
using System;
using System.Collections.Generic;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterwards, so the constructor's
    /// subscription to Engine.Logged and Dispose's check cover exactly one test's run.
    /// </summary>
    public class DressingRoomTests : IDisposable
    {
        const string Beagle = "Gardens/Garden0/Dogs/Beagle(Clone)";
        /// <summary>
        /// Text of every exception logged since this instance subscribed; Dispose fails the test if
        /// any are here.
        /// </summary>
        readonly List<string> errors = new List<string>();

        public DressingRoomTests() { Engine.Logged += Log; }

        /// <summary>
        /// Only entries of kind "Exception" are kept; any other kind of log line is ignored.
        /// </summary>
        void Log(string kind, string text) { if (kind == "Exception") errors.Add(text); }

        public void Dispose()
        {
            // The handler is removed before the assertion, so a failing assertion still leaves
            // Engine.Logged without this instance's handler for the tests that follow.
            Engine.Logged -= Log;
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }

        /// <summary>
        /// Both properties read the singletons on every access, so after OpenRoom restarts the game
        /// from a save they refer to the new run's room and player.
        /// </summary>
        static DressingRoomBehaviour Room => DressingRoomBehaviour.Instance;
        static PlayerData Data => PlayerDataManager.Instance.Current;

        // A player past the tutorial in the garden (save in the returned folder), the dressing room open on the Beagle.
        static string OpenRoom(Action<PlayerData> edit = null, string dir = null)
        {
            // Without a folder a new player starts with 1000 coins and no diamonds; edit runs
            // after those two settings, so a test can raise diamonds or preset a dog's clothes.
            // With a folder the saved player is started again, which is how persistence is
            // checked.
            if (dir == null) dir = TestGame.StartPlayer(p => { p.coin = 1000; p.diamond = 0; edit?.Invoke(p); });
            else TestGame.Start(dir);
            // Waits up to 600 frames for the garden scene; if it has not come by then, the
            // tutorial manager is initialised and the garden loaded directly, so every test begins
            // in the same place.
            for (int i = 0; i < 600 && GameHost.SceneName != "State_Simulation"; i++) Engine.Step();
            if (GameHost.SceneName != "State_Simulation")
            {
                TutorialManager.Instance.Init();
                SceneManager.LoadScene("State_Simulation");
            }
            // Closes the what's-new dialog shown on entering the garden, then taps the Beagle to
            // open the room; each wait lets the preceding tap's transition finish before the next
            // input.
            TestGame.Input("frames 60", "tap Dialogs/WhatNew/Dialog/Close", "frames 30", "tap " + Beagle, "frames 30");
            return dir;
        }

        /// <summary>
        /// Searches the given type's shop panel, inactive slots included, and taps every slot whose
        /// cloth id matches; an id not in the list taps nothing and only the 30 frames pass.
        /// </summary>
        static void TapCloth(ShopType type, string id)
        {
            foreach (ClothShopSlot s in Engine.Find("DressingRoom/Panel/Panels/" + type + "/Content").GetComponentsInChildren<ClothShopSlot>(true))
                if (s.mChild.mID == id) GameHost.Tap(s.gameObject);
            TestGame.Input("frames 30");
        }

        /// <summary>
        /// Defaults to the Beagle; this is the dog standing in the garden, not the room's preview,
        /// so its slots show only what was bought or put on.
        /// </summary>
        static DogBehaviour GardenDog(string path = Beagle) => Engine.Find(path).GetComponent<DogBehaviour>();

        // The attachment shown in a slot of a dog's Spine art (garden dog or the dressing room's renderer).
        static string Worn(DogAttachClothHelper dog, string slot) => dog.skeletonAnimation.Skeleton.FindSlot(slot).Attachment?.Name;

        /// <summary>
        /// Owned count of one cloth, 0 when the id is not a key of that type's table.
        /// </summary>
        static int InInventory(string type, string id) => Data.cloths[type].TryGetValue(id, out int n) ? n : 0;

        [Fact]
        public void TappedDogOpensRoomWithItsClothes()
        {
            // A Crown preset on the first dog must appear as a child named Crown under the Hat
            // slot, while the empty Face slot has no child at all.
            OpenRoom(p => p.gardens[0].dogList[0].hatId = "Crown");
            Assert.Equal(DressingRoomBehaviour.DressingRoomState.AppearPanel, Room.state);
            Assert.Equal("Beagle", Engine.Find("DressingRoom/Panel/Name").GetComponent<UnityEngine.UI.InputField>().text);
            Assert.NotNull(Engine.Find("DressingRoom/Panel/Slots/Hat/Item/Crown"));
            Assert.Equal(0, Engine.Find("DressingRoom/Panel/Slots/Face/Item").transform.childCount);
        }

        [Fact]
        public void SlotsBrowseTheClothListOfTheirType()
        {
            // Tapping a slot switches the room to its shop and shows that type's list; tapping
            // another slot hides the previous panel. The counts are how many entries each list is
            // expected to hold.
            OpenRoom();
            TestGame.Input("tap DressingRoom/Panel/Slots/Hat", "frames 60");
            Assert.Equal(DressingRoomBehaviour.DressingRoomState.ShowShop, Room.state);
            Assert.Equal(4, Engine.Find("DressingRoom/Panel/Panels/Hat/Content").transform.childCount);
            TestGame.Input("tap DressingRoom/Panel/Slots/Wing", "frames 60");
            Assert.Equal(ShopType.Wing, Room.currentType);
            Assert.False(Engine.Find("DressingRoom/Panel/Panels/Hat").activeSelf);
            Assert.Equal(3, Engine.Find("DressingRoom/Panel/Panels/Wing").GetComponentsInChildren<ClothShopSlot>().Length);
        }

        [Fact]
        public void TryingOnShowsClothAndPriceOnly()
        {
            // A try-on changes only the room's preview and price: the garden dog shows no hat and
            // its hatId stays empty because nothing was paid.
            OpenRoom();
            TestGame.Input("tap DressingRoom/Panel/Slots/Hat", "frames 60");
            TapCloth(ShopType.Hat, "WinterHat");
            Assert.Equal("WinterHat", Worn(Room.dogAttachClothHelper, "Hat"));
            Assert.Equal("100", Room.txtCoinCost.text);
            Assert.Equal("Winter Hat", Engine.Find("DressingRoom/Panel/Slots/Hat/Name").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Null(Worn(GardenDog().dogWearingHelper, "Hat"));
            Assert.True(string.IsNullOrEmpty(GardenDog().dogProperties.hatId));
        }

        [Fact]
        public void BuyingWithCoinsDressesTheDogAndKeepsTheOldCloth()
        {
            // Worked example: 1000 coins minus the 100 shown for WinterHat leaves 900; the
            // CurlyHair it replaces goes into both the count table and clothsList.
            OpenRoom(p => p.gardens[0].dogList[0].hatId = "CurlyHair");
            TestGame.Input("tap DressingRoom/Panel/Slots/Hat", "frames 60");
            TapCloth(ShopType.Hat, "WinterHat");
            TestGame.Input("tap DressingRoom/Panel/Buy", "frames 30");
            Assert.Equal(900, Data.coin);
            Assert.Equal("WinterHat", Data.gardens[0].dogList[0].hatId);
            Assert.Equal("WinterHat", Worn(GardenDog().dogWearingHelper, "Hat"));
            Assert.Equal(1, InInventory("Hat", "CurlyHair"));
            Assert.Contains(Data.clothsList, c => c.clothType == "Hat" && c.clothId == "CurlyHair");
        }

        [Fact]
        public void ClothAboveThePlayersLevelCostsDiamonds()
        {
            // 50 diamonds minus the 35 shown leaves 15, and coins stay at 1000, so Crown is
            // charged in diamonds only.
            OpenRoom(p => p.diamond = 50);
            TestGame.Input("tap DressingRoom/Panel/Slots/Hat", "frames 60");
            TapCloth(ShopType.Hat, "Crown");
            Assert.Equal("35", Room.txtDiamondCost.text);
            TestGame.Input("tap DressingRoom/Panel/Buy", "frames 30");
            Assert.Equal(15, Data.diamond);
            Assert.Equal(1000, Data.coin);
            Assert.Equal("Crown", Worn(GardenDog().dogWearingHelper, "Hat"));
        }

        [Fact]
        public void NotEnoughCoinsAsksToGoToTheShop()
        {
            // 50 coins are under the 100 price, so Buy asks via DialogYesNo; No closes it, charges
            // nothing and leaves the hat off, and the room's raycaster must be enabled again so
            // the room still takes taps.
            OpenRoom(p => p.coin = 50);
            TestGame.Input("tap DressingRoom/Panel/Slots/Hat", "frames 60");
            TapCloth(ShopType.Hat, "WinterHat");
            TestGame.Input("tap DressingRoom/Panel/Buy", "frames 30");
            Assert.IsType<DialogYesNo>(AppManager.mCurrentActiveDialog);
            TestGame.Input("tap DialogYesNo(Clone)/Dialog/No", "frames 30");
            Assert.Null(AppManager.mCurrentActiveDialog);
            Assert.Equal(50, Data.coin);
            Assert.True(string.IsNullOrEmpty(GardenDog().dogProperties.hatId));
            Assert.True(Room.GetComponentInParent<UnityEngine.UI.GraphicRaycaster>().enabled);
        }

        [Fact]
        public void UndressPutsTheClothBackInTheInventory()
        {
            // Undress clears the saved shirtId, empties the shirt slot on both the garden dog and
            // the preview, and returns the Tuxedo with a count of 1.
            OpenRoom(p => p.gardens[0].dogList[0].shirtId = "Tuxedo");
            TestGame.Input("tap DressingRoom/Panel/Slots/Shirt", "frames 60", "tap DressingRoom/Panel/Slots/Shirt/Undress", "frames 30");
            Assert.True(string.IsNullOrEmpty(Data.gardens[0].dogList[0].shirtId));
            Assert.Null(Worn(GardenDog().dogWearingHelper, "Shirt"));
            Assert.Null(Worn(Room.dogAttachClothHelper, "Shirt"));
            Assert.Equal(1, InInventory("Shirt", "Tuxedo"));
        }

        [Fact]
        public void NextDogIsDressedInstead()
        {
            // A Pug is added under key 1; Next makes it the current dog, so the bought glasses go
            // on the Pug's garden clone and the Beagle's face slot stays empty.
            OpenRoom(p => p.gardens[0].dogList.Add(1, new DogProperties("Pug")));
            TestGame.Input("tap DressingRoom/Panel/Slots/Face", "frames 60", "tap DressingRoom/Panel/Buttons/Next", "frames 30");
            Assert.Equal("Pug", Room.currentDog.dogProperties.name);
            TapCloth(ShopType.Face, "HunterGlasses");
            TestGame.Input("tap DressingRoom/Panel/Buy", "frames 30");
            Assert.Equal("HunterGlasses", Worn(GardenDog("Gardens/Garden0/Dogs/Pug(Clone)").dogWearingHelper, "Face"));
            Assert.Null(Worn(GardenDog().dogWearingHelper, "Face"));
        }

        [Fact]
        public void NextDogAfterTryOns_BuyTakesNoCoins()
        {
            // Both try-ons were made on the Beagle; moving to the Pug drops them, so Buy has
            // nothing to charge and coins stay at 1000.
            OpenRoom(p => p.gardens[0].dogList.Add(1, new DogProperties("Pug") { hatId = "CurlyHair" }));
            TestGame.Input("tap DressingRoom/Panel/Slots/Hat", "frames 60");
            TapCloth(ShopType.Hat, "WinterHat");
            TestGame.Input("tap DressingRoom/Panel/Slots/Face", "frames 60");
            TapCloth(ShopType.Face, "HunterGlasses");
            TestGame.Input("tap DressingRoom/Panel/Buttons/Next", "frames 30", "tap DressingRoom/Panel/Buy", "frames 30");
            Assert.Equal(1000, Data.coin);
        }

        [Fact]
        public void RenameGivesTheDogTheTypedName()
        {
            OpenRoom();
            // The typed name reaches the save without any confirm tap.
            TestGame.Input("type DressingRoom/Panel/Name Sir Biscuit");
            Assert.Equal("Sir Biscuit", Data.gardens[0].dogList[0].name);
        }

        [Fact]
        public void ClosedRoomLeavesTheDogDressedAfterARestart()
        {
            // Buying then closing must leave the room in Disappear with the HUD buttons back; the
            // restart from the same folder proves the bat wing was saved.
            string dir = OpenRoom();
            TestGame.Input("tap DressingRoom/Panel/Slots/Wing", "frames 60");
            TapCloth(ShopType.Wing, "BatWing");
            TestGame.Input("tap DressingRoom/Panel/Buy", "frames 30", "tap DressingRoom/Panel/Close", "frames 60");
            Assert.Equal(DressingRoomBehaviour.DressingRoomState.Disappear, Room.state);
            Assert.True(Engine.Find("HUD/Buttons").activeInHierarchy);
            OpenRoom(null, dir);
            Assert.Equal("BatWing", Worn(GardenDog().dogWearingHelper, "Wing"));
        }

        [Fact]
        public void ClothFromTheInventoryIsPutOnAtOnceForFree()
        {
            // The player owns one WinterHat, so tapping it puts it on at once with no coin cost:
            // its count drops from 1 to 0 and the CurlyHair taken off comes back with a count of
            // 1.
            OpenRoom(p =>
            {
                p.gardens[0].dogList[0].hatId = "CurlyHair";
                p.cloths["Hat"]["WinterHat"] = 1;
                p.clothsList.Add(new FancyDogs.ClothId("Hat", "WinterHat"));
            });
            TestGame.Input("tap DressingRoom/Panel/Slots/Hat", "frames 60");
            TapCloth(ShopType.Hat, "WinterHat");
            Assert.Equal(0, Room.coinCost);
            Assert.Equal("WinterHat", Worn(GardenDog().dogWearingHelper, "Hat"));
            Assert.Equal(0, InInventory("Hat", "WinterHat"));
            Assert.Equal(1, InInventory("Hat", "CurlyHair"));
        }

        [Fact]
        public void ClothFromTheInventoryThenAnotherBought_BothOldClothesBackInTheInventory()
        {
            // Trace: WinterHat is worn; tapping the owned CurlyHair puts it on and returns
            // WinterHat (1); tapping Crown is a try-on; Buy spends diamonds, puts Crown on and
            // returns CurlyHair (1), so both counts end at 1.
            OpenRoom(p =>
            {
                p.gardens[0].dogList[0].hatId = "WinterHat";
                p.diamond = 50;
                p.cloths["Hat"]["CurlyHair"] = 1;
                p.clothsList.Add(new FancyDogs.ClothId("Hat", "CurlyHair"));
            });
            TestGame.Input("tap DressingRoom/Panel/Slots/Hat", "frames 60");
            TapCloth(ShopType.Hat, "CurlyHair");
            TapCloth(ShopType.Hat, "Crown");
            TestGame.Input("tap DressingRoom/Panel/Buy", "frames 30");
            Assert.Equal("Crown", Data.gardens[0].dogList[0].hatId);
            Assert.Equal((1, 1), (InInventory("Hat", "WinterHat"), InInventory("Hat", "CurlyHair")));
        }

        [Fact]
        public void HudClothPanelButtons_OpenTheShopOnTheSlotsListThenCloseTheRoom()
        {
            // The HUD panel's Open goes straight to the shop on the Hat list, and its Close takes
            // the room away and brings the HUD buttons back.
            OpenRoom();
            TestGame.Input("tap HUD/PanelCloth/Open", "frames 60");
            Assert.Equal(DressingRoomBehaviour.DressingRoomState.ShowShop, Room.state);
            Assert.True(Engine.Find("DressingRoom/Panel/Panels/Hat").activeSelf);
            TestGame.Input("tap HUD/PanelCloth/Close", "frames 60");
            Assert.Equal(DressingRoomBehaviour.DressingRoomState.Disappear, Room.state);
            Assert.True(Engine.Find("HUD/Buttons").activeInHierarchy);
        }

        [Fact]
        public void CancelTakesOffWhatWasTriedOn()
        {
            // Cancel puts the worn PurpleGlasses back on the preview, clears the diamond cost and
            // hides the price; a Buy afterwards changes nothing that was saved.
            OpenRoom(p => p.gardens[0].dogList[0].faceId = "PurpleGlasses");
            TestGame.Input("tap DressingRoom/Panel/Slots/Face", "frames 60");
            TapCloth(ShopType.Face, "HeartGlasses");
            TestGame.Input("tap DressingRoom/Panel/Cancel", "frames 30");
            Assert.Equal("PurpleGlasses", Worn(Room.dogAttachClothHelper, "Face"));
            Assert.Equal(0, Room.diamondCost);
            Assert.False(Engine.Find("DressingRoom/Panel/Slots/Face/Price").activeSelf);
            TestGame.Input("tap DressingRoom/Panel/Buy", "frames 30");
            Assert.Equal("PurpleGlasses", Data.gardens[0].dogList[0].faceId);
        }
    }
}
