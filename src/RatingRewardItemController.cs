/*
 * Shows one rating reward. LoadUI puts the reward's prefab art under the icon holder, writes the
 * amount and shrinks the item to nothing. Show then scales it up with an overshoot and plays a
 * fanfare. FadeAway fades and shrinks it over 0.3 seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

// One reward revealed by DialogRatingRewardReceiver: its art and amount pop in, then fade away.
public class RatingRewardItemController : MonoBehaviour
{
    public Transform iconHolder;
    public Text txtQuantity;
    public CanvasGroup canvasGroup;

    public void LoadUI(RatingReward reward)
    {
        CreateRewardIcon(reward, iconHolder);
        txtQuantity.text = QuantityText(reward);
        txtQuantity.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        // Starting at zero scale makes Show's scale-up the reveal, so LoadUI must run before Show.
        transform.localScale = Vector3.zero;
    }

    public void Show()
    {
        transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
        Singleton<SoundController>.Instance.playSound(SOUND.SFX_ITEM_FANFARE);
    }

    public void FadeAway()
    {
        canvasGroup.DOFade(0f, 0.3f);
        transform.DOScale(0f, 0.3f).SetEase(Ease.InBack);
    }

    public static string QuantityText(RatingReward reward)
    {
        // A single item shows no count: quantity 1 gives an empty string, 3 gives "x3".
        return reward.quantity > 1 ? "x" + reward.quantity : string.Empty;
    }

    // The reward's art: prefabs/Visitor/ItemReward/<type>, put under parent.
    public static void CreateRewardIcon(RatingReward reward, Transform parent)
    {
        // Earlier icons are cleared so repeated loads do not stack art.
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Destroy(parent.GetChild(i).gameObject);
        }
        Object prefab = Resources.Load(GameConsts.DEFAULT_PREFAB_RATING_REWARD_PATH + reward.rewardType);
        // With no prefab for the type, the parent is left empty.
        if (prefab == null) return;
        GameObject icon = Instantiate(prefab, parent) as GameObject;
        // The icon is centred at its prefab's own size under the parent.
        icon.transform.localPosition = Vector3.zero;
        icon.transform.localScale = Vector3.one;
    }
}
