using UnityEngine;
using UnityEngine.UI;

// One milestone of the weekly rating rewards on the visitors panel: the reward, and a tick once the week's rating reaches it.
public class RatingRewardHolder : MonoBehaviour
{
    public RatingReward reward;
    public Transform iconHolder;
    public Text txtQuantity;
    public Text txtRequiredRating;
    public GameObject tick;

    public void Load(RatingReward reward, int requiredRating, bool reached)
    {
        this.reward = reward;
        RatingRewardItemController.CreateRewardIcon(reward, iconHolder);
        txtQuantity.text = RatingRewardItemController.QuantityText(reward);
        txtRequiredRating.text = requiredRating.ToString();
        tick.SetActive(reached);
    }
}
