using System;

// Saved state of food put on the ground (PlayerData.fishBowls / fishBowls_II): how much is left, in which garden and where.
[Serializable]
public class FishBowlProp
{
    public int NumOfFood;
    public int gardenIndex;
    public float x;
    public float y;
}
