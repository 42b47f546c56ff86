// What a weekly rating reward gives; ChestN is a chest that takes N stars. The name picks the reward art prefabs/Visitor/ItemReward/<name>.
public enum RatingRewardType
{
    Coin,
    Diamond,
    Food,
    Dog,
    Chest1,
    Chest2,
    Chest3,
    Chest4,
    Chest5
}
