// The rewarded-video placements; the name is the placement id asked of the ad network.
public enum AdsId
{
    moreFood,
    moreLives,
    moreTurn
}
