using System;

// One reward line of a chest: a fixed quanity, or a random amount in [min, max] when quanity is 0.
[Serializable]
public class ItemRewardConfig
{
    public ItemRewardType type;
    public int quanity;
    public int min;
    public int max;
}
