/*
 * Holds one garden's progress level for each building; the parameterless constructor makes four
 * slots.
 */
using System;

[Serializable]
public class BuildingLevelProgress
{
    public int[] progress;

    public BuildingLevelProgress()
    {
        progress = new int[4];
    }

    public BuildingLevelProgress(int length)
    {
        progress = new int[length];
    }
}
