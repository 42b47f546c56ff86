// The player's spaces, in the order they are unlocked: WooferDelta (scene State_Simulation, PlayerData.gardens),
// BarkleyBay (State_Simulation_II, gardens_II), Wonderfarm (unlocked when BarkleyBay is built up; no scene yet).
// BarksPark is only named by TouchGardenBehaviour's friend-zone touch effects.
public enum NameOfSpace
{
    WooferDelta,
    BarkleyBay,
    Wonderfarm,
    BarksPark
}
