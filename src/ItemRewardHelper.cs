/*
 * Holds the data for chest rewards. RewardInfo describes one reward and can be filled at random
 * from a config. ChestInfo holds a chest's star requirement, progress, rewards and a map
 * progression pack, from which the current difficulty is read.
 */
using UnityEngine;

public class ItemRewardHelper : MonoBehaviour
{
}

[System.Serializable]
public struct RewardInfo
{
    public ItemRewardType rewardId;
    public int quantity;
    public string subId;
    public ShopItemProperty cloth;

    /// <summary>
    /// A positive config quantity is used as is; otherwise a random amount from min to max
    /// inclusive is chosen, e.g. min 2 and max 5 yields 2 to 5, because the integer Range excludes
    /// its upper bound.
    /// </summary>
    public RewardInfo(ItemRewardConfig config)
    {
        subId = string.Empty;
        cloth = null;
        rewardId = config.type;
        if (config.quanity > 0)
        {
            quantity = config.quanity;
        }
        else
        {
            quantity = UnityEngine.Random.Range(config.min, config.max + 1);
        }

        // Only toy, powerup and cloth rewards get a random sub item; other types keep an empty
        // subId and a null cloth.
        if (rewardId == ItemRewardType.Toy)
        {
            subId = GameUtils.RandomInArray(GameModel.Instance.Toys);
        }

        if (rewardId == ItemRewardType.Powerup)
        {
            subId = GameUtils.RandomInArray(GameModel.Instance.powerupName);
        }

        if (rewardId == ItemRewardType.Cloth)
        {
           cloth = GameUtils.RandomInList(GameModel.Instance.normalCloths);
        }
    }

    public RewardInfo(ItemRewardType rewardId, int quantity, string subId, ShopItemProperty cloth)
    {
        this.rewardId = rewardId;
        this.quantity = quantity;
        this.subId = subId;
        this.cloth = cloth;
    }
}

[System.Serializable]
public class ChestInfo
{
    public ChestType chestType;
    public int starToUnlock;
    public int progress;
    public int coinBonus;
    public System.Collections.Generic.List<RewardInfo> rewards;
    public bool rewardInited;
    public MapProgressPack mapProgression;
    public bool inited;

    public ChestInfo()
    {
        rewards = new System.Collections.Generic.List<RewardInfo>();
        starToUnlock = 1;
        chestType = ChestType.Wood;
        inited = false;
    }

    public ChestInfo(int starToUnlock, MapProgressPack mapProgression)
    {
        this.starToUnlock = starToUnlock;
        // The chest type is the star count cast to the enum, so the two must line up numerically.
        chestType = (ChestType) starToUnlock;
        rewards = new System.Collections.Generic.List<RewardInfo>();
        inited = true;
        this.mapProgression = mapProgression;
    }

    public ChestInfo(int starToUnlock, int process = 0)
    {
        this.starToUnlock = starToUnlock;
        chestType = (ChestType) starToUnlock;
        rewards = new System.Collections.Generic.List<RewardInfo>();
        inited = true;
        progress = process;
    }

    /// <summary>
    /// Uses progress as an index into the pack, clamped to the last entry; e.g. progress 7 with
    /// five entries returns entry 4. Any exception, such as a null pack, an empty array or a
    /// negative progress, falls back to Easy.
    /// </summary>
    public MapDifficulty GetMapDifficulty()
    {
        try
        {
            if (progress < mapProgression.progressPack.Length)
            {
                return mapProgression.progressPack[progress];
            }
            else
            {
                return mapProgression.progressPack[mapProgression.progressPack.Length - 1];
            }
        }
        catch (System.Exception)
        {
            return MapDifficulty.Easy;
        }
    }
}
