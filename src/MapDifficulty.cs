// How hard a match-3 map is (MapModel hard point 0..3); the current chest's progress picks it.
public enum MapDifficulty
{
    Easy,
    Medium,
    Hard,
    VeryHard
}
