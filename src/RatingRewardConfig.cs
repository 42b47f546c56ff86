using UnityEngine;

// One set of weekly rating rewards, in milestone order; a week draws one set at random.
public class RatingRewardConfig : ScriptableObject
{
    public RatingReward[] listRatingReward;
}
