// A chest's kind is the number of stars it takes to unlock (1..5): (ChestType)starToUnlock, chest prefab index = type - 1.
public enum ChestType
{
    Wood = 1
}
