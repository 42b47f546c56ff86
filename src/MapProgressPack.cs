using System;

// The difficulty of each map played toward a chest, in order (ChestInfo.GetMapDifficulty walks it by progress).
[Serializable]
public class MapProgressPack
{
    public MapDifficulty[] progressPack;
}
