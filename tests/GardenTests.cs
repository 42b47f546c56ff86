// The player's gardens (State_Simulation, State_Simulation_II): through the host's scenes and input commands.
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class GardenTests : LogWatch
    {
        const string Building = "Dialogs/Building/Dialog/Gardens/Garden0/";

        static PlayerData Data => PlayerDataManager.Instance.Current;

        // Steps until the splash has brought the player into the garden scene (loads it as the splash does if it has not).
        static void InGarden(string scene)
        {
            for (int i = 0; i < 600 && GameHost.SceneName != scene; i++) Engine.Step();
            if (GameHost.SceneName != scene)
            {
                TutorialManager.Instance.Init();
                SceneManager.LoadScene(scene);
            }
            TestGame.Input("frames 60");
        }

        // A player past the tutorial, who has seen this version's news, in the first space's garden.
        static string Garden(System.Action<PlayerData> edit = null)
        {
            string dir = TestGame.StartPlayer(p =>
            {
                PlayerPrefs.SetString("[WhatNew] Version", Version.strVersionNumber);
                edit?.Invoke(p);
            });
            InGarden("State_Simulation");
            return dir;
        }

        // Each command, then half a second.
        static void Do(params string[] commands)
        {
            foreach (string c in commands) TestGame.Input(c, "frames 30");
        }

        static T Find<T>(string path) where T : Component => Engine.Find(path).GetComponent<T>();

        [Fact]
        public void PlayerStartsInGardenWithCoinsAndDogs()
        {
            Garden(p => p.coin = 1234);
            Assert.Equal("1234", Find<Text>("HUD/Bar/Coin/Text").text);
            Assert.NotNull(Engine.Find("Gardens/Garden0/Dogs/Beagle(Clone)").GetComponent<DogBehaviour>());
            int dogs = Data.gardens.Sum(g => g.dogList.Count);
            Assert.Equal(dogs, Object.FindObjectsOfType<DogBehaviour>().Length);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Swipe_MovesCameraToNextGardenAndBack()
        {
            Garden(p => p.gardens[1].isUnblock = true);
            Do("swipe 600 1100 100 1100");
            Assert.Equal(1, SimulationInstanceBehaviour.currentScreenIndex);
            Assert.Equal(20, Camera.main.transform.position.x, 2);
            Do("swipe 100 1100 600 1100");
            Assert.Equal(0, SimulationInstanceBehaviour.currentScreenIndex);
            Assert.Equal(0, Camera.main.transform.position.x, 2);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void LockedGarden_ShowsWhatUnlocksIt_StaysLocked()
        {
            Garden();
            Do("swipe 600 1100 100 1100");
            Assert.Equal(1, SimulationInstanceBehaviour.currentScreenIndex);
            Assert.True(Engine.Find("Dialogs/UnlockGarden").activeSelf);
            Assert.False(Data.gardens[1].isUnblock);
            Do("swipe 600 1100 100 1100");
            Assert.Equal(1, SimulationInstanceBehaviour.currentScreenIndex);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Building_UpgradeDecorationWithCoins()
        {
            string dir = Garden(p => p.coin = 1000);
            Do("tap HUD/Buttons/Bot/Building");
            Assert.Equal("100", Find<Text>(Building + "Item0/Price/Text").text);
            Do("tap " + Building + "Item0", "frames 120");
            Assert.Equal(900, Data.coin);
            Assert.Equal(1, Data.listBuildingProgress[0].progress[0]);
            Assert.True(Engine.Find(Building + "Item0/L1/Check").activeSelf);
            Assert.Equal("250", Find<Text>(Building + "Item0/Price/Text").text);
            Assert.Equal("4", Find<Text>("HUD/Buttons/Bot/Building/Badge/Text").text);
            Do("tap Dialogs/Building/Dialog/Close");
            Assert.False(Engine.Find("Dialogs/Building").activeSelf);
            TestGame.Start(dir);
            Assert.Equal(1, Data.listBuildingProgress[0].progress[0]);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Building_NotEnoughCoins_OffersCoinShop()
        {
            Garden(p => p.coin = 50);
            Do("tap HUD/Buttons/Bot/Building", "tap " + Building + "Item0", "tap DialogYesNo(Clone)/Dialog/Yes");
            Assert.Equal(50, Data.coin);
            Assert.Equal(0, Data.listBuildingProgress[0].progress[0]);
            Assert.True(Engine.Find("Shop/Dialog").activeSelf);
        }

        [Fact]
        public void Building_LastDecorationDone_UnlocksNextGarden()
        {
            Garden(p =>
            {
                p.coin = 1000;
                p.listBuildingProgress[0].progress = new[] { 3, 3, 3, 2 };
            });
            Do("tap HUD/Buttons/Bot/Building", "tap " + Building + "Item3", "frames 150");
            Assert.Equal(200, Data.coin);
            Assert.Equal(1, SimulationInstanceBehaviour.currentScreenIndex);
            Assert.True(Data.gardens[1].isUnblock);
            Assert.Equal("DialogCompletedUnlockGarden(Clone)", AppManager.mCurrentActiveDialog.transform.parent.name);
            Do("tap DialogCompletedUnlockGarden(Clone)/Dialog/Close");
            Assert.Null(AppManager.mCurrentActiveDialog);
            Assert.Empty(exceptions);
        }

        static DogBehaviour Beagle => Find<DogBehaviour>("Gardens/Garden0/Dogs/Beagle(Clone)");

        // The garden's beagle, hungry (stomach 2 of 10).
        static void HungryBeagle(PlayerData p) => p.gardens[0].dogList[0].stomach = 2;

        [Fact]
        public void Dogs_HungryDogBegs_EatsFoodDraggedFromBowl()
        {
            Garden(p => { HungryBeagle(p); p.fish = 100; });
            TestGame.Input("frames 400");
            Assert.True(Beagle.GetStateMachine().IsInState<DogBegForFoodState>());
            Do("swipe 600 120 360 500");
            Assert.Equal(70, Data.fish);
            Assert.Equal("70", Find<Text>("HUD/FoodBowl/Text").text);
            Assert.NotNull(Engine.Find("Gardens/Garden0/FishBowl(Clone)"));
            TestGame.Input("frames 600");
            Assert.Equal(DogProperties.MAX_STOMACH, Data.gardens[0].dogList[0].stomach);
            Assert.Equal(22, Data.fishBowls[0].NumOfFood);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Food_DroppedBackOnBowl_StaysInBowl()
        {
            Garden(p => p.fish = 100);
            Do("swipe 600 120 610 130");
            Assert.Equal("100", Find<Text>("HUD/FoodBowl/Text").text);
            Assert.Null(Engine.Find("Gardens/Garden0/FishBowl(Clone)"));
        }

        [Fact]
        public void DogPoop_TapGivesCoin()
        {
            Garden(p => p.coin = 500);
            Beagle.ShowEffect(EffectPool.effectsIndex.Dogshit, -1f, Vector3.zero); // as after a meal, one time in three
            Do("tap EffectPool/Dogshit pool/Dogshit(Clone)", "frames 30");
            Assert.Equal(501, Data.coin);
            Assert.False(Engine.Find("EffectPool/Dogshit pool/Dogshit(Clone)").activeSelf);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Dog_Tapped_Notices()
        {
            Garden();
            TestGame.Input("tap Gardens/Garden0/Dogs/Beagle(Clone)");
            Assert.Equal(1, Data.numOfTapOnCat);
            Assert.True(Engine.Find("EffectPool/heartFly pool/heartFly(Clone)").activeSelf);
        }

        [Fact]
        public void MoreFood_EmptyBowlOffersFood_BoughtWithDiamonds()
        {
            Garden(p => { p.fish = 0; p.diamond = 100; });
            Do("tap HUD/FoodBowl", "tap DialogMoreFood(Clone)/Dialog/Buy");
            Assert.Equal(90, Data.fish);
            Assert.Equal(100 - GameModel.Instance.PURCHASE_MORE_FOOD_DIAMOND_COST, Data.diamond);
            Assert.Equal("90", Find<Text>("HUD/FoodBowl/Text").text);
            Assert.Null(AppManager.mCurrentActiveDialog);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void MoreFood_NotEnoughDiamonds_OffersDiamondShop()
        {
            Garden(p => p.diamond = 0);
            Do("tap HUD/Buttons/Bot/MoreFood", "tap DialogMoreFood(Clone)/Dialog/Buy", "tap DialogAlert(Clone)/Dialog/Ok");
            Assert.Equal(0, Data.diamond);
            Assert.True(Engine.Find("Shop/Dialog").activeSelf);
        }

        // The inventory's first item (screen 90,100) dragged up onto the garden.
        const string DragFirstItemToGarden = "swipe 90 100 360 900";

        static void Pug(PlayerData p) => p.dogs.Add(new DogProperties("Pug"));

        [Fact]
        public void Inventory_DogDraggedIntoGarden()
        {
            string dir = Garden(Pug);
            Do("tap HUD/Buttons/Bot/Inventory");
            Assert.Equal("1/" + Data.capacity, Find<Text>("HUD/InventoryPanel/Status").text);
            Assert.Equal("1", Find<Text>("HUD/InventoryPanel/Tabs/Dogs/Text").text);
            Do(DragFirstItemToGarden);
            Assert.Empty(Data.dogs);
            Assert.Contains(Data.gardens[0].dogList.Values, d => d.skin == DogSkin.Pug);
            Assert.Equal(0, Find<DogBehaviour>("Gardens/Garden0/Dogs/Pug(Clone)").transform.position.x, 1);
            Assert.Equal("0/" + Data.capacity, Find<Text>("HUD/InventoryPanel/Status").text);
            TestGame.Start(dir);
            Assert.Contains(Data.gardens[0].dogList.Values, d => d.skin == DogSkin.Pug);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Inventory_FullGarden_OffersMorePlaces()
        {
            Garden(p => { Pug(p); p.gardens[0].mCapacity = 1; });
            Do("tap HUD/Buttons/Bot/Inventory", DragFirstItemToGarden);
            Assert.Single(Data.dogs);
            Assert.Single(Data.gardens[0].dogList);
            Do("tap DialogExtendPopulation(Clone)/Dialog/Later");
            Assert.Null(Engine.Find("DialogExtendPopulation(Clone)"));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void ExtendPopulation_BoughtWithDiamonds()
        {
            Garden(p => { Pug(p); p.gardens[0].mCapacity = 1; p.diamond = 100; });
            Do("tap HUD/Buttons/Bot/Inventory", DragFirstItemToGarden, "tap DialogExtendPopulation(Clone)/Dialog/Buy");
            Assert.Equal(20, Data.diamond);
            Assert.Equal(2, Data.gardens[0].mCapacity);
            Do("tap HUD/Buttons/Bot/Inventory", "tap HUD/InventoryPanel/Tabs/Dogs", DragFirstItemToGarden);
            Assert.Equal(2, Data.gardens[0].dogList.Count);
            Assert.Empty(exceptions);
        }

        const string BarkleyBayTile = "Dialogs/Building/Dialog/Locations/BarkleyBay";

        [Fact]
        public void Teleport_AllBuiltUp_TravelsToBarkleyBay()
        {
            Garden(p => { foreach (BuildingLevelProgress b in p.listBuildingProgress) b.progress = new[] { 3, 3, 3, 3 }; });
            Do("tap HUD/Buttons/Bot/Building");
            Assert.True(Data.SpaceStateUnlock[NameOfSpace.BarkleyBay.ToString()]);
            Assert.False(Engine.Find(BarkleyBayTile + "/UIMask").activeSelf);
            Do("tap " + BarkleyBayTile, "frames 400");
            Assert.Equal("State_Simulation_II", GameHost.SceneName);
            Assert.Equal("BarkleyBay", Data.currentSpaceLoading);
            Assert.Equal(3, Data.gardens_II.Count);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Teleport_LockedSpace_StaysHere()
        {
            Garden(p => p.listBuildingProgress[0].progress = new[] { 3, 3, 3, 3 });
            Do("tap HUD/Buttons/Bot/Building", "tap Dialogs/Building/Dialog/LocationsTab");
            Do("tap " + BarkleyBayTile, "frames 100");
            Assert.Equal("State_Simulation", GameHost.SceneName);
            Assert.True(Engine.Find(BarkleyBayTile + "/UIMask").activeSelf);
            Assert.True(Engine.Find(BarkleyBayTile + "/Descriptions").activeSelf);
        }

        [Fact]
        public void BackKey_ClosesInventory_ThenAsksToQuit()
        {
            Garden();
            Do("tap HUD/Buttons/Bot/Inventory", "key escape");
            Assert.Equal(Panel.State.DISAPPEAR, PanelItemBehaviour.Instance.state);
            Do("key escape");
            Assert.NotNull(Engine.Find("DialogYesNo(Clone)/Dialog"));
            Do("key escape");
            Assert.Null(Engine.Find("DialogYesNo(Clone)"));
            Assert.False(Application.quitRequested);
            Assert.Empty(exceptions);
        }
    }
}
