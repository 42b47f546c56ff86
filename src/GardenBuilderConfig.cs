using System;
using UnityEngine;

// Upgrade prices of one garden's decorations (DialogBuilding): priceArray[decoration].coin[level] is what it costs
// to take that decoration from level to level + 1. One asset a garden: Resources/GardenBuilderConfig_<space>_<garden>.asset.json.
public class GardenBuilderConfig : ScriptableObject
{
    public BuildingPrice[] priceArray;

    [Serializable]
    public class BuildingPrice
    {
        public int[] coin;
    }
}
