using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Makes the player's next chest (the one the stars of won levels fill): the number of stars
/// it needs follows the chest pattern of Resources/Data/ChestConfig, the difficulty of the levels
/// on the way comes from the map progression of that chest size.
/// </summary>
public class LoadChestHelper : Singleton<LoadChestHelper>
{
    public const string CHEST_CONFIG_PATH = "Data/ChestConfig";

    private class ChestConfig
    {
        public int[] pattern;
        public Dictionary<string, MapProgressPack> packs;
    }

    private ChestConfig config;

    public void GenerateNewChest()
    {
        LoadConfig();
        PlayerData data = PlayerDataManager.Instance.Current;
        if (data.chestGeneratePattern == null || data.chestGeneratePattern.Length == 0)
        {
            data.chestGeneratePattern = (int[])config.pattern.Clone();
        }
        if (data.currentChestIndex < 0 || data.currentChestIndex >= data.chestGeneratePattern.Length)
        {
            data.currentChestIndex = 0;
        }
        int stars = data.chestGeneratePattern[data.currentChestIndex];
        data.currentChestIndex = (data.currentChestIndex + 1) % data.chestGeneratePattern.Length;

        MapProgressPack pack;
        config.packs.TryGetValue(stars.ToString(), out pack);
        data.currentChest = new ChestInfo(stars, pack);
        PlayerDataManager.Instance.Save();
    }

    private void LoadConfig()
    {
        if (config != null)
        {
            return;
        }
        TextAsset asset = Resources.Load<TextAsset>(CHEST_CONFIG_PATH);
        config = asset != null ? JsonConvert.DeserializeObject<ChestConfig>(asset.text) : null;
        if (config == null || config.pattern == null || config.pattern.Length == 0)
        {
            config = new ChestConfig { pattern = new int[] { 1 } };
        }
        if (config.packs == null)
        {
            config.packs = new Dictionary<string, MapProgressPack>();
        }
    }
}
