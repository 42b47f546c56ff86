/*
 * Serializable record of one player's saved progress: currencies, power-ups, collected dogs and
 * clothes, buildings, tutorial steps, achievements, weekly challenge counters and social lists.
 * The constructor sets starting amounts, some read from GameModel.Instance, and creates most
 * collections empty or with default entries. gardens, gardens_II, chestGeneratePattern and
 * dailyMissionData stay null until assigned elsewhere. Level is capped at 11 on both read and
 * write. The tutorial helpers treat listTutorialStepDone as a set of distinct steps.
 */
using FancyDogs;
using FancyScene;
using SmartLocalization;
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerData {
    public int currentDay=1;
    public int currentWeek=1;
    public int level;
    public int life;
    public int exp;
    public int coin;
    public int star;
    public int upgradePoint;
    public int fish;
    public float buff;
    public int diamond;
    /// <summary>
    /// The initializer gives "WooferDelta", and the constructor assigns the same name again from
    /// the enum.
    /// </summary>
    public string currentSpaceLoading ="WooferDelta";
    public int numOfUpgradeStorage;
    public int capacity;
    public int powerupbreak;
    public int powerupclear;
    public int powerupdestroy;
    public int clothCharm;
    public int dogCharm;
    public int totalDogCatched;
    public int battery;
    public int timerefreshbattery;
    public int timeRefreshLife;
    public int unlimitedHeartTime;
    public bool IsFirstTimePressTutorialBuilding;
    public List<GardenInfo> gardens;
    public List<GardenInfo> gardens_II;
    public List<DogProperties> dogs;
    /// <summary>
    /// Keyed by clothing slot name. The constructor creates empty inner maps for Hat, Face, Shirt
    /// and Wing.
    /// </summary>
    public DictionaryOfStringAndDictStringInt cloths;
  public List<ClothId> clothsList;
  public DictionaryOfStringAndInt toys;
    public List<string> toyList;
    public DictionaryOfStringAndInt listEffectNotice;
    public DictionaryOfStringAndDictStringInt listClothNotice;
    public List<FishBowlProp> fishBowls;
    public List<FishBowlProp> fishBowls_II;
    public ChestInfo currentChest;
    public List<ChestInfo> listChestCanOpen;
    /// <summary>
    /// Not created by the constructor, so it is null until assigned.
    /// </summary>
    public int[] chestGeneratePattern;
    public int currentChestIndex;
    public List<BuildingLevelProgress> listBuildingProgress;
    public List<BuildingLevelProgress> listBuildingProgress_II;
    public List<DogSkin> listDogsCollected;
    public int dogMissionIndex;
    public int clothMissionIndex;   
    /// <summary>
    /// Daily Missiong New Feature
    /// </summary>
    public DailyMissionData dailyMissionData;
    public int timeToRefreshDailyMission;
    public float totalTimePlay;
    public int timeStartMission;
    public int tomorowTime;
    public bool isLikedPage;
    public bool isTweetPage;
    public List<int> listFinishDressUpMission;
    public int dressUpMissionId;
    /// <summary>
    ///  Tutorial
    /// </summary>
    public List<TutorialStep> listTutorialStepDone;
    /// <summary>
    /// Starts as the nine values 0 through 8.
    /// </summary>
    public List<int> imagesTutorial;
    public int timesLoadMatchThreeGame;
    /// <summary>
    /// Starts as nine zero counters.
    /// </summary>
    public List<int> timesUsedSpeacalSwapAndPowerup;
    /// cache language
    public bool HaveSelectLanguage;
    public bool HavePurchasedUnlimitStorage;
    public bool HavePurchasedSomeThing;
    public DictionaryOfStringAndString randomFeaturedCat;
    public List<string> listShopItemChecked;
    public List<string> listFeaturedMeowChecked;
    public int numofnewitemunlocked;
    public int featuredshophasrefresh;
    public List<string> listRewardIdFromDeepLink;
    /// <summary>
    /// Archievement
    /// </summary>
    /// 
    public string previousMapId;
    public string currentMapId;
    public int TotalWins;
    public int TotalLoss;
    public int sessionCounter;
    public int numOfClothesHasBought;
    public int numOfUnboxedGift;
    public int numOfFishCollected;
    public int numOfTapOnCat;
    public int numOfTimesToFeed;
    public int numOfTimesToTakePhoto;
    public float achivementWinPuzzle;
    public float achivementWinPuzzleWithThreeStar;
    public float achivementDogBreeds;
    public float achivementCollectClothes;
    public float achivementUseToysTime;
    // challenge claim data
    public int totalcats;
    /// <summary>
    /// Written by the in-game quit flow: either 0 or a value clamped to 0..33.
    /// </summary>
    public float percentCandyRandom;
    public float timeCandyRandom;
    public int weekendTime;
  // Challenge updater
  public int levelReachInWeek;
    public int newDogInWeek;
    public string newLandInWeek;
    public int puzzleSolvedInWeek;

    public int LastDayReceive;
    /// <summary>
    /// True once more than 10 steps are recorded, i.e. from the 11th distinct step. It counts any
    /// steps, not particular ones.
    /// </summary>
    public bool IsFinishBasicTutorial {
        get {
            return listTutorialStepDone.Count > 10;
        }
    }

    /// <summary>
    /// Incremented on each confirmed in-game quit; every third value drives percentCandyRandom.
    /// </summary>
    public int TimeCandyRandomCalled;

    /// <summary>
    /// A linear search of the done list.
    /// </summary>
    public bool IsFinishTutorial(TutorialStep step) {
        return listTutorialStepDone.Contains(step);
    }
    /// <summary>
    /// Adds only when absent, so each step appears once and IsFinishBasicTutorial counts distinct
    /// steps.
    /// </summary>
    public void SetFinishTutorial(TutorialStep step)
    {
        if (!listTutorialStepDone.Contains(step))
        {
            listTutorialStepDone.Add(step);

        }
    }

    /// Social
    public string getSocialId;

    // Friend system dictionary relevant.
    public List<string> listFriendId;
    public List<string> listIdVisitorSeen;

    // Rating System
    public int totalRating;
    public List<RatingReward> currentListRatingReward;
    ///Space and Level
    public int Level {
        get {
            if (level >= 11) {
                return 11;
            }
            return level;
        }
        set {
            level = value;
            if (level >= 11) {
                level = 11;
            }
        }
    }
    /// <summary>
    /// The constructor unlocks only WooferDelta.
    /// </summary>
    public DictionaryOfstringAndBool SpaceStateUnlock ;

    /// <summary>
    /// Reads starting power-ups, coins, diamonds and capacity from GameModel.Instance, so that
    /// model must be reachable whenever a PlayerData is constructed.
    /// </summary>
    public PlayerData() {
        level = 1;
        life = 5;
        exp = 0;
        powerupbreak = GameModel.Instance.START_POWERUP_BREAK;
        powerupclear = GameModel.Instance.START_POWERUP_CLEAR;
        powerupdestroy = GameModel.Instance.START_POWERUP_DESTROY;
        coin = GameModel.Instance.START_COIN;
        upgradePoint = 0;
        buff = 1;
        fish = 120;
        diamond = GameModel.Instance.START_DIAMOND;
        capacity = GameModel.Instance.START_CAPACITY;
        battery = 3;
        timerefreshbattery = 0;
        HavePurchasedUnlimitStorage = false;
        dogs = new List<DogProperties>();
        listDogsCollected = new List<DogSkin>();
        cloths = new DictionaryOfStringAndDictStringInt();
        // Adds one empty inner map per clothing slot so later lookups by slot name find an entry.
        cloths.Add(DogClothSlot.Hat.ToString(), new DictionaryOfStringAndInt());
        cloths.Add(DogClothSlot.Face.ToString(), new DictionaryOfStringAndInt());
        cloths.Add(DogClothSlot.Shirt.ToString(), new DictionaryOfStringAndInt());
        cloths.Add(DogClothSlot.Wing.ToString(), new DictionaryOfStringAndInt());
        clothsList = new List<ClothId>();
        toys = new DictionaryOfStringAndInt();
        toyList = new List<string>();
        randomFeaturedCat = new DictionaryOfStringAndString();
        listShopItemChecked = new List<string>();
        listFeaturedMeowChecked = new List<string>();
        listEffectNotice = new DictionaryOfStringAndInt();
        listClothNotice = new DictionaryOfStringAndDictStringInt();
        imagesTutorial = new List<int>();
        // Fills imagesTutorial with 0..8, one entry per tutorial image index.
        for (int i = 0; i < 9; i++)
        {
            imagesTutorial.Add(i);
        }
        timesUsedSpeacalSwapAndPowerup = new List<int>();
        for (int i = 0; i < 9; i++)
        {
            timesUsedSpeacalSwapAndPowerup.Add(0);
        }
        fishBowls = new List<FishBowlProp>();
        fishBowls_II = new List<FishBowlProp>();
        listRewardIdFromDeepLink = new List<string>();
        // Left null. The in-game quit confirmation reads currentChest, so a chest must be chosen
        // before a match can be quit.
        currentChest = null;
        listChestCanOpen = new List<ChestInfo>();
        TotalLoss = 0;
        TotalWins = 0;
        totalcats = 0;
        // Each of the two building progress lists starts with three default entries.
        listBuildingProgress = new List<BuildingLevelProgress>();
        listBuildingProgress.Add(new BuildingLevelProgress());
        listBuildingProgress.Add(new BuildingLevelProgress());
        listBuildingProgress.Add(new BuildingLevelProgress());
        listBuildingProgress_II = new List<BuildingLevelProgress>();
        listBuildingProgress_II.Add(new BuildingLevelProgress());
        listBuildingProgress_II.Add(new BuildingLevelProgress());
        listBuildingProgress_II.Add(new BuildingLevelProgress());
        listTutorialStepDone = new List<TutorialStep>();
        SpaceStateUnlock = new DictionaryOfstringAndBool();
        // Only WooferDelta starts unlocked, and it is also the starting space.
        SpaceStateUnlock.Add(NameOfSpace.WooferDelta.ToString(), true);
        currentSpaceLoading = NameOfSpace.WooferDelta.ToString();
        listFinishDressUpMission = new List<int>();
        currentListRatingReward = new List<RatingReward>();
        listIdVisitorSeen = new List<string>();
        listFriendId = new List<string>();
        DogsInFeature = new List<string>();
        // Seeds the list with 14 breed names.
        LastDogsFeatureInShop = new List<string>(new string[14] { "Chin",
            "Papillon",
            "Griffon",
            "Chowchow",
            "Chihuahua",
            "Beagle",
            "Komondor",
            "Shiba",
            "Dalmatian",
            "Pumi",
            "CotonDetuLear",
            "EnglishSheepdog",
            "Rottweiler",
            "Bull" }
            );
        messageData = new List<string>();
}
    public List<string> messageData;
    public List<string> LastDogsFeatureInShop;
    public List<string> DogsInFeature;
    /// <summary>
    /// Not set by the constructor, so it starts at 0.
    /// </summary>
    public float DayExpires;
}
