using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The game's configuration and the match-3 level being played.
/// load() reads the configs under Resources/ + DataPathA (GameConfig, ShopItemConfig,
/// FeaturedShopConfig, PowerupShopConfig, RewardGiftConfig, CatGiftRate); DataPathB holds the
/// B variants of the A/B tests. loadUserPack(level) reads the maps the player's level may play
/// (Resources/Data/UserPack); setUpMode(pack) sets the level up from a map
/// (Resources/Data/Maps/&lt;id&gt;): mode, turns, tiles, and the fish, gift, locket or baking goals.
///
/// Map tiles: a number per cell, row by row from the top. The last two digits are the tile
/// (TILE_TYPE_*), an optional 3-digit prefix puts an ice cube on it (TILE_TYPE_ICE_CUBE_LV*),
/// e.g. 1021 = normal candy under a level 2 ice cube.
/// </summary>
public class GameModel
{
    public static GameModel Instance = new GameModel();

    public string DataPathA = "Data/";
    public string DataPathB = "Data/B/";
    public const string USER_PACK_PATH = "Data/UserPack";
    public const string MAP_PATH = "Data/Maps/";

    #region Tile types
    public int TILE_TYPE_EMPTY = 0;
    public int TILE_TYPE_NORMAL = 1;
    public int TILE_TYPE_NORMAL_WITHOUT_CANDY = 2;
    public int TILE_TYPE_SPECIAL_LINE = 3;
    public int TILE_TYPE_SPECIAL_LINE_HOR = 4;
    public int TILE_TYPE_SPECIAL_LINE_VER = 5;
    public int TILE_TYPE_SPECIAL_SQUARE = 6;
    public int TILE_TYPE_SPECIAL_SPHERE = 7;
    public int TILE_TYPE_FEED = 8;
    public int TILE_TYPE_FEED_IN_TRAP = 9;
    public int TILE_TYPE_LADYBUG_LVL1 = 10;
    public int TILE_TYPE_CANDY_IN_TRAP = 11;
    public int TILE_TYPE_SPECIAL_SQUARE_IN_TRAP = 12;
    public int TILE_TYPE_SPECIAL_LINE_IN_TRAP = 13;
    public int TILE_TYPE_SPECIAL_LINE_HOR_IN_TRAP = 14;
    public int TILE_TYPE_SPECIAL_LINE_VER_IN_TRAP = 15;
    public int TILE_TYPE_SPECIAL_SPHERE_IN_TRAP = 16;
    public int TILE_TYPE_LADYBUG_LVL2 = 17;
    public int TILE_TYPE_LADYBUG_LVL3 = 18;
    public int TILE_TYPE_LADYBUG_LVL4 = 19;
    public int TILE_TYPE_LADYBUG_LVL5 = 20;
    public int TILE_TYPE_ROCK_LV1 = 21;
    public int TILE_TYPE_ROCK_LV2 = 22;
    public int TILE_TYPE_ROCK_LV3 = 23;
    public int TILE_TYPE_METAL = 24;
    public int TILE_TYPE_BAKING_CUPCAKE_LV1 = 31;
    public int TILE_TYPE_BAKING_CUPCAKE_LV2 = 32;
    public int TILE_TYPE_BAKING_CUPCAKE_LV3 = 33;
    public int TILE_TYPE_BAKING_CUPCAKE_LV4 = 34;
    public int TILE_TYPE_BAKING_CUPCAKE_LV5 = 35;
    public int TILE_TYPE_BAKING_CUPCAKE_LV6 = 36;
    public int TILE_TYPE_BAKING_JAMJAR = 37;
    public int TILE_TYPE_NORMAL_CANDY_TYPE1 = 51;
    public int TILE_TYPE_NORMAL_CANDY_TYPE2 = 52;
    public int TILE_TYPE_NORMAL_CANDY_TYPE3 = 53;
    public int TILE_TYPE_NORMAL_CANDY_TYPE4 = 54;
    public int TILE_TYPE_NORMAL_CANDY_TYPE5 = 55;
    public int TILE_TYPE_ICE_CUBE_LV1 = 101;
    public int TILE_TYPE_ICE_CUBE_LV2 = 102;
    public int TILE_TYPE_ICE_CUBE_LV3 = 103;
    public int TILE_TYPE_ICE_CUBE_LV4 = 104;
    public int TILE_TYPE_ICE_CUBE_LV5 = 105;
    public int TILE_TYPE_ICE_CUBE_LV6 = 106;
    public int TILE_TYPE_JELLY_LV1 = 1;
    public int TILE_TYPE_JELLY_LV2 = 2;
    #endregion

    #region Config (data/A/config)
    public int START_COIN, START_DIAMOND, START_CAPACITY;
    public int START_POWERUP_BREAK, START_POWERUP_CLEAR, START_POWERUP_DESTROY;
    public int BASIC_POINT, LINE_POINT, SQUARE_POINT, SPHERE_POINT, COMBOSPECIAL_POINT, CHAIN_REWARD_POINT;
    public int LINE_ACTIVATE, SQUARE_ACTIVATE, SPHERE_ACTIVATE;
    public float TIME_SHOW_HINT = 5f;
    public float BOARD_TILE_WIDTH = 0.8f, BOARD_TILE_HEIGHT = 0.8f;
    public int PURCHASE_MORE_FOOD_DIAMOND_COST, PURCHASE_UNLIMITED_STORAGE_DIAMOND_COST, PURCHASE_MORE_BATTERY_DIAMOND_COST;
    public string[] candynamelist = new string[0];
    public int[] candyTypeList = new int[0];
    public string[] scoreColors = new string[0];
    public int[] levelConfig = new int[0];
    public float[][] expMilestones = new float[0][];
    public int[] diamondCostByLevel = new int[0];
    public string[] catAnimName = new string[0], catSkinName = new string[0], CatRunAnim = new string[0];
    public string[] Toys = new string[0], powerupName = new string[0];
    public List<string> gardenConfigs = new List<string>();
    public List<StartGarden> startGardens = new List<StartGarden>();
    public List<StartGarden> startGardens_II = new List<StartGarden>();
    public List<string> badWords = new List<string>();
    #endregion

    [JsonIgnore] public Color[] scoreColorList = new Color[0];
    [JsonIgnore] public List<Vector2> ExpList = new List<Vector2>();
    [JsonIgnore] public string[] allDogs = Enum.GetNames(typeof(DogSkin));

    #region Shops
    [JsonIgnore] public List<ShopItemProperty> shopItems = new List<ShopItemProperty>();
    [JsonIgnore] public List<ShopItemProperty> normalCloths = new List<ShopItemProperty>();
    [JsonIgnore] public List<string> analyticClothesID = new List<string>();
    [JsonIgnore] public ShopItemProperty[] featuredShopConfig = new ShopItemProperty[0];
    [JsonIgnore] public PowerupShopProp[] powerUpShopConfig = new PowerupShopProp[0];
    [JsonIgnore] public Dictionary<string, List<ItemRewardConfig>> rewardGiftConfig = new Dictionary<string, List<ItemRewardConfig>>();
    [JsonIgnore] public Dictionary<string, int> catGiftRate = new Dictionary<string, int>();
    #endregion

    #region Level being played
    [JsonIgnore] public List<MapModel> userPack = new List<MapModel>();
    [JsonIgnore] public string mapId = string.Empty;
    [JsonIgnore] public int currentMode;
    [JsonIgnore] public int GAME_TURN = GameConsts.DEFAULT_GAME_TURN;
    [JsonIgnore] public ArrayList mapTile = new ArrayList();
    [JsonIgnore] public int NUM_OF_FISH_SPAWN;
    [JsonIgnore] public float FISH_SPAWN_PERCENT;
    [JsonIgnore] public List<int> GIFT_LIST = new List<int>();
    [JsonIgnore] public List<int> GIFT_COL = new List<int>();
    [JsonIgnore] public int GIFT_TYPE_1_MAX, GIFT_TYPE_2_MAX, GIFT_TYPE_3_MAX;
    [JsonIgnore] public int NUM_OF_GIFT_SPAWN, NUM_OF_LOCKET_SPAWN;
    [JsonIgnore] public List<object> LocketConfig = new List<object>();
    [JsonIgnore] public BakingModel BakingConfig;
    [JsonIgnore] public bool IsPlayedMatch3;
    #endregion

    #region Camera
    [JsonIgnore] public float CameraWidth, CameraHeight;
    [JsonIgnore] public float GlobalScale = 1f;
    #endregion

    /// <summary>A garden a new player starts with: open or blocked, and the breeds of its dogs.</summary>
    public class StartGarden
    {
        public string id;
        public bool unblock;
        public int capacity = 5;
        public List<string> dogs = new List<string>();
    }

    private bool loaded;

    public void load()
    {
        if (loaded)
        {
            return;
        }
        string config = ReadText(DataPathA + "GameConfig");
        if (config == null)
        {
            Debug.LogError("[GameModel] missing Resources/" + DataPathA + "GameConfig");
            return;
        }
        JsonConvert.PopulateObject(config, this);
        scoreColorList = scoreColors.Select(GameUtils.ConvertHexToColor).ToArray();
        ExpList = expMilestones.Select(m => new Vector2(m[0], m[1])).ToList();
        LoadShopItemConfig(DataPathA);
        LoadFeaturedShopConfig(DataPathA, false);
        powerUpShopConfig = ReadJson<PowerupShopProp[]>(DataPathA + "PowerupShopConfig") ?? powerUpShopConfig;
        LoadRewardGift(DataPathA);
        loadCatGiftRate(DataPathA);
        loaded = true;
    }

    #region Shop configs
    /// <summary>Clothes of the shop (path + "ShopItemConfig"): all items, the plain ones, the analytics ids.</summary>
    public void LoadShopItemConfig(string path)
    {
        List<ShopItemProperty> items = ReadItems(path + "ShopItemConfig");
        if (items == null)
        {
            return;
        }
        shopItems = items;
        normalCloths = items.Where(i => !i.Featured).ToList();
        analyticClothesID = items.Select(i => "Shop" + i.Type + "." + i.Id).ToList();
    }

    /// <summary>
    /// The featured shop (path + "FeaturedShopConfig"): dogs, gift boxes and toys; refreshed marks the
    /// featured shop as renewed for the player.
    /// </summary>
    public void LoadFeaturedShopConfig(string path, bool refreshed)
    {
        List<ShopItemProperty> items = ReadItems(path + "FeaturedShopConfig");
        if (items == null)
        {
            return;
        }
        featuredShopConfig = items.ToArray();
        if (refreshed)
        {
            PlayerPrefs.SetInt(GameConsts.DEFAULT_SHOP_HAS_REFRESH_FEATURED, 1);
            PlayerPrefs.Save();
        }
    }

    /// <summary>What the chests give, by number of stars (path + "RewardGiftConfig").</summary>
    public void LoadRewardGift(string path)
    {
        rewardGiftConfig = ReadJson<Dictionary<string, List<ItemRewardConfig>>>(path + "RewardGiftConfig") ?? rewardGiftConfig;
    }

    /// <summary>Rarity of each breed: 0 common, 1 rare, 2 legend (path + "CatGiftRate").</summary>
    public void loadCatGiftRate(string path)
    {
        catGiftRate = ReadJson<Dictionary<string, int>>(path + "CatGiftRate") ?? catGiftRate;
    }

    public ShopItemProperty getShopItemWithId(string id, string type)
    {
        ShopItemProperty item = shopItems.FirstOrDefault(i => i.Id == id && i.Type == type);
        return item ?? shopItems.FirstOrDefault(i => i.Id == id) ?? getFeaturedItemWithId(id);
    }

    public ShopItemProperty getFeaturedItemWithId(string id)
    {
        return featuredShopConfig.FirstOrDefault(i => i.Id == id);
    }

    public ShopItemProperty[] getShopItemArray(string type)
    {
        return shopItems.Where(i => i.Type == type).ToArray();
    }

    public int GetNumOfItemUnlockAtLevel(int level)
    {
        return shopItems.Count(i => i.UnlockLevel == level);
    }
    #endregion

    #region Levels
    /// <summary>The maps of the pack of the highest level not above the player's.</summary>
    public void loadUserPack(int level)
    {
        JObject root = ReadJson<JObject>(USER_PACK_PATH);
        if (root == null)
        {
            return;
        }
        JToken pack = root["packs"].Where(p => (int)p["level"] <= level).OrderBy(p => (int)p["level"]).LastOrDefault() ?? root["packs"].First();
        userPack = pack["maps"].Select(m => new MapModel((int)m["difficulty"], (string)m["id"])).ToList();
    }

    /// <summary>
    /// The map to play: the one the player has not won yet, else a new one of the difficulty the
    /// current chest asks for, not the map just won. Returns the map data (empty if there is none).
    /// </summary>
    public string RandomMap()
    {
        PlayerData data = PlayerDataManager.Instance.Current;
        if (!string.IsNullOrEmpty(data.currentMapId) && userPack.Any(m => m.id == data.currentMapId))
        {
            return FindPackWithID(data.currentMapId);
        }
        if (userPack.Count == 0)
        {
            return string.Empty;
        }
        MapDifficulty difficulty = data.currentChest != null ? data.currentChest.GetMapDifficulty() : MapDifficulty.Easy;
        List<MapModel> maps = userPack.Where(m => m.difficult == difficulty && m.id != data.previousMapId).ToList();
        if (maps.Count == 0)
        {
            maps = userPack.Where(m => m.id != data.previousMapId).ToList();
        }
        if (maps.Count == 0)
        {
            maps = userPack;
        }
        MapModel map = maps[UnityEngine.Random.Range(0, maps.Count)];
        data.currentMapId = map.id;
        return FindPackWithID(map.id);
    }

    /// <summary>The data of the map id, or an empty string.</summary>
    public string FindPackWithID(string id)
    {
        return ReadText(MAP_PATH + id) ?? string.Empty;
    }

    /// <summary>Sets the level up from a map's data.</summary>
    public void setUpMode(string pack)
    {
        Dictionary<string, object> data = (Dictionary<string, object>)ToPlain(JToken.Parse(pack));
        mapId = Get(data, "id", string.Empty);
        currentMode = Get(data, "mode", EGameMode.FISH);
        GAME_TURN = Get(data, "turn", GameConsts.DEFAULT_GAME_TURN);
        mapTile = new ArrayList((List<object>)data["tiles"]);
        NUM_OF_FISH_SPAWN = Get(data, "fishSpawn", 0);
        FISH_SPAWN_PERCENT = Get(data, "fishSpawnPercent", 0f);

        GIFT_LIST = new List<int>();
        GIFT_COL = new List<int>();
        LocketConfig = new List<object>();
        BakingConfig = null;
        if (currentMode == EGameMode.GIFT)
        {
            foreach (Dictionary<string, object> gift in Get(data, "gifts", new List<object>()))
            {
                GIFT_LIST.Add(Convert.ToInt32(gift["Type"]));
                GIFT_COL.Add(Convert.ToInt32(gift["Col"]));
            }
        }
        else if (currentMode == EGameMode.LOCKET)
        {
            LocketConfig = Get(data, "lockets", new List<object>());
        }
        else if (currentMode == EGameMode.BAKING)
        {
            BakingConfig = new BakingModel(data);
        }
        List<int> types = currentMode == EGameMode.LOCKET ? LocketConfig.Select(l => Convert.ToInt32(((Dictionary<string, object>)l)["Type"])).ToList() : GIFT_LIST;
        GIFT_TYPE_1_MAX = types.Count(t => t == 1);
        GIFT_TYPE_2_MAX = types.Count(t => t == 2);
        GIFT_TYPE_3_MAX = types.Count(t => t == 3);
        NUM_OF_GIFT_SPAWN = GIFT_LIST.Count;
        NUM_OF_LOCKET_SPAWN = LocketConfig.Count;
    }
    #endregion

    public void setCameraSize(float width, float height, float scale)
    {
        CameraWidth = width;
        CameraHeight = height;
        GlobalScale = scale;
    }

    #region Player inventory notices
    /// <summary>Counts items that went into the inventory since the player last looked.</summary>
    public static void AddNewItemToInventory(int quantity)
    {
        PlayerPrefs.SetInt(GameConsts.DEFAULT_NEW_ITEM_QUANTITY, PlayerPrefs.GetInt(GameConsts.DEFAULT_NEW_ITEM_QUANTITY, 0) + quantity);
        PlayerPrefs.Save();
    }

    /// <summary>Marks a toy as new in the inventory.</summary>
    public static void addListEffectNotice(string id)
    {
        PlayerDataManager.Instance.Current.listEffectNotice[id] = 1;
    }

    /// <summary>Marks a cloth as new in the inventory.</summary>
    public static void addListClothNotice(string type, string id)
    {
        DictionaryOfStringAndDictStringInt notices = PlayerDataManager.Instance.Current.listClothNotice;
        if (!notices.ContainsKey(type))
        {
            notices.Add(type, new DictionaryOfStringAndInt());
        }
        notices[type][id] = 1;
    }

    /// <summary>
    /// Counts one more use of a special candy or power-up (index of its loading-screen tip image);
    /// once used often enough, its tip image is not shown any more.
    /// </summary>
    public static void ReCheckTimesShowImageTutorial(int index)
    {
        PlayerData data = PlayerDataManager.Instance.Current;
        if (index < 0 || index >= data.timesUsedSpeacalSwapAndPowerup.Count)
        {
            return;
        }
        data.timesUsedSpeacalSwapAndPowerup[index]++;
        if (data.timesUsedSpeacalSwapAndPowerup[index] >= 3)
        {
            data.imagesTutorial.Remove(index);
        }
    }
    #endregion

    #region Data files
    private static string ReadText(string path)
    {
        TextAsset asset = Resources.Load<TextAsset>(path);
        return asset != null ? asset.text : null;
    }

    /// <summary>Shop items of a config {"items": [...]}.</summary>
    private static List<ShopItemProperty> ReadItems(string path)
    {
        JObject root = ReadJson<JObject>(path);
        return root != null && root["items"] != null ? root["items"].ToObject<List<ShopItemProperty>>() : null;
    }

    private static T ReadJson<T>(string path) where T : class
    {
        string text = ReadText(path);
        return text != null ? JsonConvert.DeserializeObject<T>(text) : null;
    }

    /// <summary>JSON as plain objects: Dictionary&lt;string, object&gt;, List&lt;object&gt;, long, double, string, bool.</summary>
    private static object ToPlain(JToken token)
    {
        if (token is JObject)
        {
            return ((JObject)token).Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value));
        }
        if (token is JArray)
        {
            return token.Select(ToPlain).ToList();
        }
        return ((JValue)token).Value;
    }

    private static T Get<T>(Dictionary<string, object> data, string key, T fallback)
    {
        object value;
        if (!data.TryGetValue(key, out value) || value == null)
        {
            return fallback;
        }
        if (value is T)
        {
            return (T)value;
        }
        return (T)Convert.ChangeType(value, typeof(T));
    }
    #endregion
}
