using UnityEngine;
using UnityEngine.UI;

// The weekly rating rewards: this week's rewards (PlayerData.currentListRatingReward) against the rating the garden's visitors gave.
public class RatingRewardController : MonoBehaviour
{
    public RatingRewardHolder[] listRewardHolder;
    // Total rating needed for each reward, in order.
    public int[] ratingMilestones = { 10, 30, 60 };
    public Text txtTotalRating;
    public Image imgProgress;

    public void Setup()
    {
        var rewards = PlayerDataManager.Instance.Current.currentListRatingReward;
        int total = PlayerDataManager.Instance.Current.totalRating;
        for (int i = 0; i < listRewardHolder.Length; i++)
        {
            bool hasReward = i < rewards.Count && i < ratingMilestones.Length;
            listRewardHolder[i].gameObject.SetActive(hasReward);
            if (hasReward)
            {
                listRewardHolder[i].Load(rewards[i], ratingMilestones[i], total >= ratingMilestones[i]);
            }
        }
        txtTotalRating.text = total.ToString();
        imgProgress.fillAmount = Mathf.Clamp01((float)total / ratingMilestones[ratingMilestones.Length - 1]);
    }

    // How many rewards the week's rating has reached.
    public int GetTotalMissionComplete()
    {
        int total = PlayerDataManager.Instance.Current.totalRating;
        int count = PlayerDataManager.Instance.Current.currentListRatingReward.Count;
        int done = 0;
        while (done < count && done < ratingMilestones.Length && done < listRewardHolder.Length && total >= ratingMilestones[done])
        {
            done++;
        }
        return done;
    }
}
