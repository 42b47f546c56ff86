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
        /// <summary>
        /// Path prefix of the first garden's decoration items in the building dialog. Item names
        /// and child paths such as "Item0/Price/Text" are appended to it, so it must keep its
        /// trailing slash.
        /// </summary>
        const string Building = "Dialogs/Building/Dialog/Decorations/Gardens/Garden0/";

        /// <summary>
        /// This is an expression-bodied property, so it reads Current on every use. After
        /// TestGame.Start reloads a save directory, Data already refers to the reloaded player and
        /// not to the object the edit callback changed.
        /// </summary>
        static PlayerData Data => PlayerDataManager.Instance.Current;

        // Steps until the splash has brought the player into the garden scene (loads it as the splash does if it has not).
        static void InGarden(string scene)
        {
            // Steps the engine at most 600 times, stopping as soon as the host reports the wanted
            // scene.
            for (int i = 0; i < 600 && GameHost.SceneName != scene; i++) Engine.Step();
            // The splash did not arrive within the step budget. TutorialManager is initialised
            // before the scene loads, matching the order the splash uses, so the garden scene
            // finds it ready.
            if (GameHost.SceneName != scene)
            {
                TutorialManager.Instance.Init();
                SceneManager.LoadScene(scene);
            }
            // Lets the scene run 60 frames whichever way it was reached, so the HUD and the dogs
            // exist before any assertion.
            TestGame.Input("frames 60");
        }

        // A player past the tutorial, who has seen this version's news, in the first space's garden.
        static string Garden(System.Action<PlayerData> edit = null)
        {
            // The edit runs inside StartPlayer's callback, so changes to coins, dogs, toys or
            // pending links are part of the player the garden scene starts with. The returned
            // directory lets a test restart from the same save.
            string dir = TestGame.StartPlayer(p =>
            {
                PlayerPrefs.SetString("[WhatNew] Version", Version.strVersionNumber);
                // A null edit is allowed and leaves the default player.
                edit?.Invoke(p);
            });
            InGarden("State_Simulation");
            return dir;
        }

        // Each command, then half a second.
        static void Do(params string[] commands)
        {
            // Each command is paired with its own 30-frame wait in one Input call. A "frames"
            // entry passed as a command therefore gets 30 extra frames after its own.
            foreach (string c in commands) TestGame.Input(c, "frames 30");
        }

        static T Find<T>(string path) where T : Component => Engine.Find(path).GetComponent<T>();

        /// <summary>
        /// Coins set in the save must reach the HUD text. Every dog in every garden's dogList must
        /// have exactly one DogBehaviour in the scene, not only the dogs of the first garden.
        /// </summary>
        [Fact]
        public void PlayerStartsInGardenWithCoinsAndDogs()
        {
            Garden(p => p.coin = 1234);
            Assert.Equal("1234", Find<Text>("HUD/Bar/Coin/Text").text);
            Assert.NotNull(Engine.Find("Gardens/Garden0/Dogs/Beagle(Clone)").GetComponent<DogBehaviour>());
            // Sums dogList counts over all gardens.
            int dogs = Data.gardens.Sum(g => g.dogList.Count);
            Assert.Equal(dogs, Object.FindObjectsOfType<DogBehaviour>().Length);
            // exceptions is the collection inherited from LogWatch; nearly every scenario ends by
            // requiring it to be empty.
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Swipe_MovesCameraToNextGardenAndBack()
        {
            // Garden 1 is unblocked in the save, so the swipe may land there without the unlock
            // dialog.
            Garden(p => p.gardens[1].isUnblock = true);
            // A right-to-left swipe at screen height 1100 moves one screen forward.
            Do("swipe 600 1100 100 1100");
            Assert.Equal(1, SimulationInstanceBehaviour.currentScreenIndex);
            // The third argument is xUnit's decimal precision. The camera must sit at x 20 to two
            // places, so neighbouring gardens are 20 world units apart: index 1 at 20, index 0 at
            // 0.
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
            // Garden 1 keeps its default blocked state here. Arriving on it shows the UnlockGarden
            // dialog without changing isUnblock.
            Assert.True(Engine.Find("Dialogs/UnlockGarden").activeSelf);
            Assert.False(Data.gardens[1].isUnblock);
            // A second forward swipe leaves the index at 1.
            Do("swipe 600 1100 100 1100");
            Assert.Equal(1, SimulationInstanceBehaviour.currentScreenIndex);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Building_UpgradeDecorationWithCoins()
        {
            string dir = Garden(p => p.coin = 1000);
            Do("tap HUD/Buttons/Bot/Building");
            // The first decoration costs 100 coins at level 0.
            Assert.Equal("100", Find<Text>(Building + "Item0/Price/Text").text);
            Do("tap " + Building + "Item0", "frames 120");
            // Worked example: 1000 coins minus the 100 price leaves 900. The level of item 0 in
            // space 0 goes from 0 to 1.
            Assert.Equal(900, Data.coin);
            Assert.Equal(1, Data.listBuildingProgress[0].progress[0]);
            Assert.True(Engine.Find(Building + "Item0/L1/Check").activeSelf);
            // The next level of the same item is priced at 250.
            Assert.Equal("250", Find<Text>(Building + "Item0/Price/Text").text);
            Assert.Equal("4", Find<Text>("HUD/Buttons/Bot/Building/Badge/Text").text);
            Do("tap Dialogs/Building/Dialog/Close");
            Assert.False(Engine.Find("Dialogs/Building").activeSelf);
            // Restarting from the saved directory shows that the new level was written to disk,
            // not only held in memory.
            TestGame.Start(dir);
            Assert.Equal(1, Data.listBuildingProgress[0].progress[0]);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Building_LocationsTab_DecorationIsNotTappable()
        {
            Garden(p => p.coin = 1000);
            // On the locations tab the decoration item is inactive in the hierarchy. The tap on
            // its path therefore hits nothing, and the coins stay at 1000.
            Do("tap HUD/Buttons/Bot/Building", "tap Dialogs/Building/Dialog/LocationsTab", "tap " + Building + "Item0", "frames 120");
            Assert.False(Engine.Find(Building + "Item0").activeInHierarchy);
            Assert.Equal(1000, Data.coin);
        }

        [Fact]
        public void Building_NotEnoughCoins_OffersCoinShop()
        {
            Garden(p => p.coin = 50);
            // With 50 coins the 100-coin purchase asks a yes/no question. Answering Yes opens the
            // coin shop and changes neither the coins nor the level.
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
                // Each entry of progress is one decoration's level, with 3 as the top level. Items
                // 0 to 2 are finished and item 3 needs one more level.
                p.listBuildingProgress[0].progress = new[] { 3, 3, 3, 2 };
            });
            // 150 frames cover the upgrade, the switch to the next screen and the completion
            // dialog.
            Do("tap HUD/Buttons/Bot/Building", "tap " + Building + "Item3", "frames 150");
            // Worked example: 1000 coins down to 200 means this last level cost 800.
            Assert.Equal(200, Data.coin);
            Assert.Equal(1, SimulationInstanceBehaviour.currentScreenIndex);
            Assert.True(Data.gardens[1].isUnblock);
            // The active dialog's component sits on a child of the instantiated
            // DialogCompletedUnlockGarden clone, so the clone's name is read from its parent.
            Assert.Equal("DialogCompletedUnlockGarden(Clone)", AppManager.mCurrentActiveDialog.transform.parent.name);
            Do("tap DialogCompletedUnlockGarden(Clone)/Dialog/Close");
            Assert.Null(AppManager.mCurrentActiveDialog);
            Assert.Empty(exceptions);
        }

        /// <summary>
        /// Finds the beagle anew on every read, so position changes and state checks always act on
        /// the live scene object.
        /// </summary>
        static DogBehaviour Beagle => Find<DogBehaviour>("Gardens/Garden0/Dogs/Beagle(Clone)");

        // The garden's beagle, hungry (stomach 2 of 10).
        static void HungryBeagle(PlayerData p) => p.gardens[0].dogList[0].stomach = 2;

        [Fact]
        public void Dogs_HungryDogBegs_EatsFoodDraggedFromBowl()
        {
            Garden(p => { HungryBeagle(p); p.fish = 100; });
            // 400 frames give the hungry beagle time to enter its begging state before any food
            // exists.
            TestGame.Input("frames 400");
            Assert.True(Beagle.GetStateMachine().IsInState<DogBegForFoodState>());
            // The swipe starts on the food bowl at screen (600,120) and drops food at (360,500).
            // One drag takes 30 fish: 100 becomes 70 in both the save and the HUD.
            Do("swipe 600 120 360 500");
            Assert.Equal(70, Data.fish);
            Assert.Equal("70", Find<Text>("HUD/FoodBowl/Text").text);
            Assert.NotNull(Engine.Find("Gardens/Garden0/FishBowl(Clone)"));
            TestGame.Input("frames 600");
            Assert.Equal(DogProperties.MAX_STOMACH, Data.gardens[0].dogList[0].stomach);
            // Worked example: the beagle eats from stomach 2 up to MAX_STOMACH. If the maximum is
            // 10, that is 8 portions, which takes the dropped 30 down to the 22 left in
            // fishBowls[0].
            Assert.Equal(22, Data.fishBowls[0].NumOfFood);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Food_BowlWorksInSecondGarden()
        {
            Garden(p => { p.gardens[1].isUnblock = true; p.fish = 100; });
            // After moving to garden 1 the same drag must create the bowl under Garden1, not
            // Garden0.
            Do("swipe 600 1100 100 1100", "swipe 600 120 360 500");
            Assert.Equal(70, Data.fish);
            Assert.NotNull(Engine.Find("Gardens/Garden1/FishBowl(Clone)"));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Food_DroppedBackOnBowl_StaysInBowl()
        {
            Garden(p => p.fish = 100);
            // A release only 10 pixels from where the drag started counts as a drop back on the
            // bowl. No fish is spent and no FishBowl clone is created.
            Do("swipe 600 120 610 130");
            Assert.Equal("100", Find<Text>("HUD/FoodBowl/Text").text);
            Assert.Null(Engine.Find("Gardens/Garden0/FishBowl(Clone)"));
        }

        [Fact]
        public void DogPoop_TapGivesCoin()
        {
            Garden(p => p.coin = 500);
            Beagle.ShowEffect(EffectPool.effectsIndex.Dogshit, -1f, Vector3.zero); // as after a meal, one time in three
            // The dropping is reached through EffectPool's pooled Dogshit clone. Tapping it adds
            // one coin (500 to 501) and deactivates the clone rather than destroying it.
            Do("tap EffectPool/Dogshit pool/Dogshit(Clone)", "frames 30");
            Assert.Equal(501, Data.coin);
            Assert.False(Engine.Find("EffectPool/Dogshit pool/Dogshit(Clone)").activeSelf);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Dog_Tapped_Notices()
        {
            Garden();
            // There is no frame wait after this tap, so both the tap counter and the pooled heart
            // effect are set during the tap itself.
            TestGame.Input("tap Gardens/Garden0/Dogs/Beagle(Clone)");
            Assert.Equal(1, Data.numOfTapOnCat);
            Assert.True(Engine.Find("EffectPool/heartFly pool/heartFly(Clone)").activeSelf);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void MoreFood_EmptyBowlOffersFood_BoughtWithDiamonds()
        {
            Garden(p => { p.fish = 0; p.diamond = 100; });
            // With an empty bowl, tapping it offers food. Buying adds 90 fish.
            Do("tap HUD/FoodBowl", "tap DialogMoreFood(Clone)/Dialog/Buy");
            Assert.Equal(90, Data.fish);
            // The diamond cost is read from GameModel, so the assertion keeps holding if that
            // price changes.
            Assert.Equal(100 - GameModel.Instance.PURCHASE_MORE_FOOD_DIAMOND_COST, Data.diamond);
            Assert.Equal("90", Find<Text>("HUD/FoodBowl/Text").text);
            Assert.Null(AppManager.mCurrentActiveDialog);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void MoreFood_NotEnoughDiamonds_OffersDiamondShop()
        {
            Garden(p => p.diamond = 0);
            // With no diamonds, Buy raises an alert first, and its Ok button leads to the shop.
            // The diamond count stays at 0.
            Do("tap HUD/Buttons/Bot/MoreFood", "tap DialogMoreFood(Clone)/Dialog/Buy", "tap DialogAlert(Clone)/Dialog/Ok");
            Assert.Equal(0, Data.diamond);
            Assert.True(Engine.Find("Shop/Dialog").activeSelf);
        }

        // The inventory's first item (screen 90,100) dragged up onto the garden.
        const string DragFirstItemToGarden = "swipe 90 100 360 900";

        /// <summary>
        /// Puts a pug into the inventory, not into a garden.
        /// </summary>
        static void Pug(PlayerData p) => p.dogs.Add(new DogProperties("Pug"));

        [Fact]
        public void Inventory_DogDraggedIntoGarden()
        {
            string dir = Garden(Pug);
            Do("tap HUD/Buttons/Bot/Inventory");
            // The status text is the used count over Data.capacity, here 1 for the single pug.
            Assert.Equal("1/" + Data.capacity, Find<Text>("HUD/InventoryPanel/Status").text);
            Assert.Equal("1", Find<Text>("HUD/InventoryPanel/Tabs/Dogs/Text").text);
            Do(DragFirstItemToGarden);
            Assert.Empty(Data.dogs);
            Assert.Contains(Data.gardens[0].dogList.Values, d => d.skin == DogSkin.Pug);
            // The drop at screen x 360 must put the pug at world x 0, to one decimal place.
            Assert.Equal(0, Find<DogBehaviour>("Gardens/Garden0/Dogs/Pug(Clone)").transform.position.x, 1);
            Assert.Equal("0/" + Data.capacity, Find<Text>("HUD/InventoryPanel/Status").text);
            TestGame.Start(dir);
            Assert.Contains(Data.gardens[0].dogList.Values, d => d.skin == DogSkin.Pug);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Inventory_MiddleThenFirstItemDraggedIntoGarden()
        {
            Garden(p => { Pug(p); p.dogs.Add(new DogProperties("Shiba")); p.dogs.Add(new DogProperties("Husky")); });
            // The expected lists fix the order. The drag from screen x 370 moves the husky, which
            // enters the garden before the pug dragged next from x 90, and the shiba stays in the
            // inventory.
            Do("tap HUD/Buttons/Bot/Inventory", "swipe 370 100 360 900", DragFirstItemToGarden);
            Assert.Equal(new[] { DogSkin.Shiba }, Data.dogs.Select(d => d.skin));
            Assert.Equal(new[] { DogSkin.Beagle, DogSkin.Husky, DogSkin.Pug }, Data.gardens[0].dogList.Values.Select(d => d.skin));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Inventory_FullGarden_OffersMorePlaces()
        {
            // The beagle already fills a garden of capacity 1. Dropping the pug is refused, so
            // both the inventory and the garden keep one dog each, and the extend-population
            // dialog appears.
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
            // Worked example: one extra place costs 80 diamonds (100 down to 20), and mCapacity
            // goes from 1 to 2.
            Assert.Equal(20, Data.diamond);
            Assert.Equal(2, Data.gardens[0].mCapacity);
            // The inventory is reopened on the dogs tab before the second drag. The pug now fits,
            // giving two dogs.
            Do("tap HUD/Buttons/Bot/Inventory", "tap HUD/InventoryPanel/Tabs/Dogs", DragFirstItemToGarden);
            Assert.Equal(2, Data.gardens[0].dogList.Count);
            Assert.Empty(exceptions);
        }

        // A player with count of a toy (or cloth type/id) and nothing else in the inventory.
        static System.Action<PlayerData> Toy(string id, int count = 1) => p => { p.toys[id] = count; p.toyList.Add(id); };

        static void Cloth(PlayerData p, string type, string id, int count)
        {
            // Sets the count under the type key and records a ClothId in clothsList.
            p.cloths[type][id] = count;
            p.clothsList.Add(new FancyDogs.ClothId(type, id));
        }

        // Opens the inventory on a tab and drags its first item onto the beagle, put under the drop point.
        static void DragFirstItemToBeagle(string tab)
        {
            Do("tap HUD/Buttons/Bot/Inventory", "tap HUD/InventoryPanel/Tabs/" + tab);
            // Placed here, after the panel's 30 frames and right before the drag, so the dog has
            // no time to wander off the drop point.
            Beagle.transform.position = new Vector3(0, 1.1f, 0);
            Do(DragFirstItemToGarden);
        }

        [Fact]
        public void Inventory_ClothesAndToysTabs()
        {
            Garden(p => { Toy("SpringBoard")(p); Cloth(p, "Hat", "WinterHat", 2); });
            Do("tap HUD/Buttons/Bot/Inventory", "tap HUD/InventoryPanel/Tabs/Clothes");
            Assert.Equal("2", Find<Text>("HUD/InventoryPanel/Tabs/Clothes/Text").text);
            Assert.Equal("1", Find<Text>("HUD/InventoryPanel/Tabs/Toys/Text").text);
            // The status counts units, not kinds: two hats plus one springboard make 3.
            Assert.Equal("3/" + Data.capacity, Find<Text>("HUD/InventoryPanel/Status").text);
            Assert.True(Engine.Find("HUD/InventoryPanel/Scroll/Content/ClothItem(Clone)").activeSelf);
            // Only items of the open tab are active. Switching to the toys tab swaps which clone
            // is shown.
            Assert.False(Engine.Find("HUD/InventoryPanel/Scroll/Content/SpringBoard(Clone)").activeSelf);
            Do("tap HUD/InventoryPanel/Tabs/Toys");
            Assert.False(Engine.Find("HUD/InventoryPanel/Scroll/Content/ClothItem(Clone)").activeSelf);
            Assert.True(Engine.Find("HUD/InventoryPanel/Scroll/Content/SpringBoard(Clone)").activeSelf);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Inventory_ClothDraggedOntoDog_DogWearsIt()
        {
            Garden(p => Cloth(p, "Hat", "WinterHat", 2));
            DragFirstItemToBeagle("Clothes");
            Assert.Equal("WinterHat", Data.gardens[0].dogList[0].hatId);
            // Dressing the beagle consumes one hat: the count goes from 2 to 1 and the tab badge
            // follows.
            Assert.Equal(1, Data.cloths["Hat"]["WinterHat"]);
            Assert.Equal("1", Find<Text>("HUD/InventoryPanel/Tabs/Clothes/Text").text);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Toy_SpringBoardPlacedInGarden()
        {
            Garden(Toy("SpringBoard"));
            Do("tap HUD/Buttons/Bot/Inventory", "tap HUD/InventoryPanel/Tabs/Toys", DragFirstItemToGarden);
            // A toy whose count reaches zero is removed from the dictionary, not left at 0.
            Assert.False(Data.toys.ContainsKey("SpringBoard"));
            // The springboard lands at world y 2.6 for the same screen point where the beagle was
            // placed at y 1.1.
            Assert.Equal(new Vector3(0, 2.6f, 0), Engine.Find("SpringBoard(Clone)").transform.position);
            Assert.Equal("0/" + Data.capacity, Find<Text>("HUD/InventoryPanel/Status").text);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Toy_TrampolineOnDog_DogBounces()
        {
            Garden(Toy("Trampoline", 2));
            DragFirstItemToBeagle("Toys");
            Assert.True(Beagle.GetStateMachine().IsInState<DogTrampolineState>());
            // With two trampolines, one use leaves the key in place with a count of 1.
            Assert.Equal(1, Data.toys["Trampoline"]);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Toy_TreatOnDog_PleasesIt()
        {
            Garden(Toy("Candy"));
            DragFirstItemToBeagle("Toys");
            Assert.True(Engine.Find("EffectPool/heartFly pool/heartFly(Clone)").activeSelf);
            // Using a treat on a dog counts towards achivementUseToysTime and shows the pooled
            // heart effect.
            Assert.Equal(1, Data.achivementUseToysTime);
            Assert.False(Data.toys.ContainsKey("Candy"));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Toy_TreatDroppedAwayFromDogs_StaysInInventory()
        {
            Garden(Toy("Candy"));
            Do("tap HUD/Buttons/Bot/Inventory", "tap HUD/InventoryPanel/Tabs/Toys");
            // Moves the beagle to (3,-3) so that no dog is under the drop point. The candy is then
            // kept and nothing is counted.
            Beagle.transform.position = new Vector3(3, -3, 0);
            Do(DragFirstItemToGarden);
            Assert.Equal(1, Data.toys["Candy"]);
            Assert.Equal(0, Data.achivementUseToysTime);
        }

        [Fact]
        public void Toy_FireworkShootsAtNight_ThenGoesBackToPool()
        {
            Garden(Toy("Firework"));
            // 60 frames after the drop, the shooter is active, the black HUD overlay darkens the
            // screen, and some firework_ particle system is playing.
            Do("tap HUD/Buttons/Bot/Inventory", "tap HUD/InventoryPanel/Tabs/Toys", DragFirstItemToGarden, "frames 60");
            GameObject shooter = Object.FindObjectOfType<FireworkShooter>().gameObject;
            Assert.True(shooter.activeSelf);
            Assert.True(Engine.Find("HUD/Black").activeSelf);
            Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), f => f.name.StartsWith("firework_") && f.isPlaying);
            // After 600 more frames the shooter is switched off rather than destroyed, and the
            // overlay is hidden again.
            TestGame.Input("frames 600");
            Assert.False(shooter.activeSelf);
            Assert.False(Engine.Find("HUD/Black").activeSelf);
            Assert.Empty(exceptions);
        }

        // The inventory open on a tab, the donate box called, the tab's first item dragged into the box.
        static void Donate(string tab)
        {
            // The donate box is called from the open panel. The first item is dragged to screen y
            // 940, a point 40 pixels lower on the screen than the garden drop.
            Do("tap HUD/Buttons/Bot/Inventory", "tap HUD/InventoryPanel/Tabs/" + tab, "tap HUD/Donate", "swipe 90 100 360 940", "frames 60");
        }

        [Fact]
        public void Donate_ToyForCoins()
        {
            Garden(p => { Toy("Candy")(p); p.coin = 100; });
            Donate("Toys");
            // Worked example: 100 coins become 104.
            Assert.Equal(104, Data.coin); // 3% of its price
            Assert.False(Data.toys.ContainsKey("Candy"));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Donate_DogForDiamonds_BackKeySendsBoxAway()
        {
            Garden(p => { Pug(p); p.diamond = 10; });
            Donate("Dogs");
            // A donated dog pays in diamonds: 10 becomes 13, and the inventory's dog list is
            // emptied.
            Assert.Equal(13, Data.diamond);
            Assert.Empty(Data.dogs);
            // The back key closes the donate box and brings the bottom HUD buttons back.
            Do("key escape", "frames 30");
            Assert.Null(Engine.Find("DialogDonateBox(Clone)"));
            Assert.True(Engine.Find("HUD/Buttons/Bot").activeSelf);
            Assert.Empty(exceptions);
        }

        // Full inventory (capacity 1, a candy) and a chest to open with a beach ball.
        static void FullWithChest(PlayerData p)
        {
            Toy("Candy")(p);
            p.capacity = 1;
            // The chest is marked as having its rewards ready and holds one BeachBall toy. Opening
            // it needs a second slot that capacity 1 does not give.
            ChestInfo chest = new ChestInfo { rewardInited = true };
            chest.rewards.Add(new RewardInfo(ItemRewardType.Toy, 1, "BeachBall", null));
            p.listChestCanOpen.Add(chest);
        }

        [Fact]
        public void StorageFull_ChestReward_BuyFiveMoreSlots()
        {
            Garden(p => { FullWithChest(p); p.diamond = 100; });
            // 30 frames let the chest be processed and DialogNoSpace appear. Upgrading through the
            // storage offer then opens the chest.
            Do("frames 30", "tap DialogNoSpace(Clone)/Dialog/Upgrade", "tap DialogStorageOffer(Clone)/Dialog/Ok", "frames 60");
            // Worked example: capacity 1 plus five slots is 6, bought for 20 diamonds (100 to 80).
            // Candy and beach ball then fill 2 of 6.
            Assert.Equal(6, Data.capacity);
            Assert.Equal(80, Data.diamond);
            Assert.Equal(1, Data.toys["BeachBall"]);
            Assert.Empty(Data.listChestCanOpen);
            Assert.Equal("2/6", Find<Text>("HUD/InventoryPanel/Status").text);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void StorageFull_DropTheReward()
        {
            Garden(FullWithChest);
            // Choosing RemoveCurrent discards the beach ball but still uses up the chest, and it
            // leaves no dialog open.
            Do("frames 30", "tap DialogNoSpace(Clone)/Dialog/RemoveCurrent", "frames 60");
            Assert.False(Data.toys.ContainsKey("BeachBall"));
            Assert.Empty(Data.listChestCanOpen);
            Assert.Null(AppManager.mCurrentActiveDialog);
        }

        [Fact]
        public void StorageFull_RemoveOld_OpensDonateBox()
        {
            Garden(FullWithChest);
            Do("frames 30", "tap DialogNoSpace(Clone)/Dialog/RemoveOld");
            Assert.NotNull(Engine.Find("DialogDonateBox(Clone)/DonateBox"));
            // RemoveOld opens the donate box together with the inventory panel in its appearing
            // state, so an old item can be given away.
            Assert.Equal(Panel.State.APPEAR, PanelItemBehaviour.Instance.state);
        }

        // A press on the camera button held while it moves up into the garden, then released: a photo there.
        const string TakePhoto = "swipe 610 260 360 700 15";

        // Batteries left, the next one due in half an hour.
        static System.Action<PlayerData> Battery(int n) => p => { p.battery = n; p.timerefreshbattery = GameUtils.getCurrentTimeSecond() + 1800; };

        [Fact]
        public void Camera_PhotoIntoAlbum_UsesBattery_Saved()
        {
            Garden(Battery(3));
            Do(TakePhoto, "frames 30");
            Assert.IsType<AlbumBehaviour>(AppManager.mCurrentActiveDialog);
            // One photo uses one battery: 3 becomes 2, shown as "2/3".
            Assert.Equal(2, Data.battery);
            Assert.Equal("2/3", Find<Text>("HUD/Bar/Battery/Text").text);
            Assert.Equal(1, Data.numOfTimesToTakePhoto);
            Do("tap DialogAlbum(Clone)/Dialog/Save", "tap DialogAlbum(Clone)/Dialog/Close");
            // Save writes exactly one photo_*.png into GameUtils.SavePath.
            Assert.Single(System.IO.Directory.GetFiles(GameUtils.SavePath, "photo_*.png"));
            Assert.Null(AppManager.mCurrentActiveDialog);
            Assert.True(Engine.Find("HUD/Buttons/Bot").activeSelf);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Camera_NoBattery_RefillBoughtWithDiamonds()
        {
            Garden(p => { Battery(0)(p); p.diamond = 10; });
            Do(TakePhoto);
            Assert.IsType<DialogOutOfBattery>(AppManager.mCurrentActiveDialog);
            // Worked example: 30 minutes remain at the start. With any time elapsed, the whole
            // minutes left drop to 29, which the minute field is expected to show.
            Assert.Equal("29", Find<Text>("DialogOutOfBattery(Clone)/Dialog/Time/Min").text);
            Do("tap DialogOutOfBattery(Clone)/Dialog/Buy");
            // Buying the refill fills the batteries to 3 and takes the GameModel diamond price.
            Assert.Equal(3, Data.battery);
            Assert.Equal(10 - GameModel.Instance.PURCHASE_MORE_BATTERY_DIAMOND_COST, Data.diamond);
            Assert.Equal("3/3", Find<Text>("HUD/Bar/Battery/Text").text);
            Assert.Null(AppManager.mCurrentActiveDialog);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Camera_BatteryRefillsOnePerHour()
        {
            // The refill time passed 4000 seconds ago. The expected "2/3" follows if reaching that
            // time restores one battery and each full 3600 seconds after it restores another: 1 +
            // 1.
            Garden(p => { p.battery = 0; p.timerefreshbattery = GameUtils.getCurrentTimeSecond() - 4000; });
            // No frames are run, so the count is already settled when the garden scene starts.
            Assert.Equal("2/3", Find<Text>("HUD/Bar/Battery/Text").text);
        }

        [Fact]
        public void Camera_QuickTap_TakesNoPhoto()
        {
            Garden(Battery(3));
            // A press that moves only about 40 pixels and is released near the button is expected
            // to leave no album, keep all 3 batteries and keep the HUD visible.
            Do("swipe 610 260 600 300");
            Assert.Null(AppManager.mCurrentActiveDialog);
            Assert.Equal(3, Data.battery);
            Assert.True(Engine.Find("HUD/Buttons/Bot").activeSelf);
        }

        [Fact]
        public void FreeDog_FromDeepLink_GoesToInventory()
        {
            // The pending link is set inside the edit, before the scene starts. Its metadata asks
            // for a dog reward named Pug, with the description shown in the dialog and "~id" as
            // the reward's id.
            Garden(p => Branch.PendingLink = new BranchUniversalObject { metadata = { ["+clicked_branch_link"] = "true", ["~id"] = "gift-1", ["REWARD_TYPE"] = "DOG", ["DOGNAME"] = "Pug", ["DESC"] = "A pug for you" } });
            Do("frames 30");
            Assert.Equal("A pug for you", Find<Text>("DialogFreeCat(Clone)/Dialog/Desc").text);
            Assert.NotNull(Engine.Find("DialogFreeCat(Clone)/Dialog/Dog/Pug(Clone)"));
            Do("tap DialogFreeCat(Clone)/Dialog/Close");
            Assert.Contains(Data.dogs, d => d.skin == DogSkin.Pug);
            // Closing the dialog puts the pug in the inventory, marks it as collected and records
            // the link id, so the same link is known as used.
            Assert.Contains(DogSkin.Pug, Data.listDogsCollected);
            // The DogBook badge is the collected count over 18, the same number as the entries on
            // the book page.
            Assert.Equal(Data.listDogsCollected.Count + "/18", Find<Text>("HUD/Buttons/Top/DogBook/Text").text);
            Assert.Contains("gift-1", Data.listRewardIdFromDeepLink);
            Assert.True(Engine.Find("HUD/Buttons/Bot").activeSelf);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void FreeFood_FromDeepLink_FillsTheBowl()
        {
            // A FOOD link carries QUANTITY 30. Closing the dialog adds it to the 100 fish already
            // held, giving 130.
            Garden(p => { p.fish = 100; Branch.PendingLink = new BranchUniversalObject { metadata = { ["+clicked_branch_link"] = "true", ["~id"] = "gift-2", ["REWARD_TYPE"] = "FOOD", ["QUANTITY"] = "30" } }; });
            Do("frames 30");
            Assert.True(Engine.Find("DialogFreeCat(Clone)/Dialog/Fish").activeSelf);
            Do("tap DialogFreeCat(Clone)/Dialog/Close");
            Assert.Equal(130, Data.fish);
            Assert.Equal("130", Find<Text>("HUD/FoodBowl/Text").text);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void DogBook_ShowsCollectedDogsInColour()
        {
            Garden(p => p.listDogsCollected = new System.Collections.Generic.List<DogSkin> { DogSkin.Beagle, DogSkin.Pug });
            Assert.Equal("2/18", Find<Text>("HUD/Buttons/Top/DogBook/Text").text);
            Do("tap HUD/Buttons/Top/DogBook");
            Assert.Equal(18, Engine.Find("DialogCatBook(Clone)/Dialog/Page").transform.childCount);
            // Collected breeds are drawn white and uncollected ones black.
            Assert.Equal(Color.white, Find<Image>("DialogCatBook(Clone)/Dialog/Page/Pug(Clone)").color);
            Assert.Equal(Color.black, Find<Image>("DialogCatBook(Clone)/Dialog/Page/Husky(Clone)").color);
            Do("tap DialogCatBook(Clone)/Dialog/Close");
            Assert.Null(Engine.Find("DialogCatBook(Clone)"));
            Assert.True(Engine.Find("HUD/Buttons/Bot").activeSelf);
            Assert.Empty(exceptions);
        }

        const string BarkleyBayTile = "Dialogs/Building/Dialog/Locations/BarkleyBay";

        [Fact]
        public void Teleport_AllBuiltUp_TravelsToBarkleyBay()
        {
            // Every space's decorations are set to the top level. Opening the building dialog is
            // then enough to unlock BarkleyBay and to hide its tile's mask.
            Garden(p => { foreach (BuildingLevelProgress b in p.listBuildingProgress) b.progress = new[] { 3, 3, 3, 3 }; });
            Do("tap HUD/Buttons/Bot/Building");
            Assert.True(Data.SpaceStateUnlock[NameOfSpace.BarkleyBay.ToString()]);
            Assert.False(Engine.Find(BarkleyBayTile + "/UIMask").activeSelf);
            // 400 frames cover the load of State_Simulation_II. The new space comes with three
            // gardens in gardens_II.
            Do("tap " + BarkleyBayTile, "frames 400");
            Assert.Equal("State_Simulation_II", GameHost.SceneName);
            Assert.Equal("BarkleyBay", Data.currentSpaceLoading);
            Assert.Equal(3, Data.gardens_II.Count);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Teleport_LockedSpace_StaysHere()
        {
            // Only the first space is finished, so BarkleyBay stays locked. Tapping its tile
            // leaves WooferDelta loading, keeps the current scene and keeps the mask shown.
            Garden(p => p.listBuildingProgress[0].progress = new[] { 3, 3, 3, 3 });
            Do("tap HUD/Buttons/Bot/Building", "tap Dialogs/Building/Dialog/LocationsTab");
            Assert.False(Engine.Find("Dialogs/Building/Dialog/Decorations").activeSelf);
            Do("tap " + BarkleyBayTile, "frames 100");
            Assert.Equal("WooferDelta", Data.currentSpaceLoading);
            Assert.True(Engine.Find(BarkleyBayTile).activeInHierarchy);
            Assert.Equal("State_Simulation", GameHost.SceneName);
            Assert.True(Engine.Find(BarkleyBayTile + "/UIMask").activeSelf);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void BackKey_ClosesInventory_ThenAsksToQuit()
        {
            Garden();
            // The first back-key press only closes the inventory panel, leaving it in its
            // disappearing state.
            Do("tap HUD/Buttons/Bot/Inventory", "key escape");
            Assert.Equal(Panel.State.DISAPPEAR, PanelItemBehaviour.Instance.state);
            // A second press, with nothing left to close, asks whether to quit.
            Do("key escape");
            Assert.NotNull(Engine.Find("DialogYesNo(Clone)/Dialog"));
            // A third press dismisses that question as a refusal, so no quit is requested.
            Do("key escape");
            Assert.Null(Engine.Find("DialogYesNo(Clone)"));
            Assert.False(Application.quitRequested);
            Assert.Empty(exceptions);
        }
    }
}
