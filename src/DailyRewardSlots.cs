using UnityEngine;
using UnityEngine.UI;

// One day of the daily reward calendar: the reward's picture and amount, a tick once claimed, an aura on today.
public class DailyRewardSlots : MonoBehaviour
{
    public Image icon;
    public Text txtQuantity;
    public GameObject tick;
    public GameObject aura;
    public GameObject highlight;

    // isSpecial marks a day with a bigger reward frame (day 2 of the first week).
    public void Init(Sprite image, Vector3 rotation, int quantity, bool isReceived, bool isSpecial = false)
    {
        icon.sprite = image;
        icon.transform.localEulerAngles = rotation;
        txtQuantity.text = quantity > 1 ? "x" + quantity : string.Empty;
        txtQuantity.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        tick.SetActive(isReceived);
        aura.SetActive(false);
        highlight.SetActive(isSpecial);
    }

    public void EnableAura()
    {
        aura.SetActive(true);
    }

    public Sprite GetImage()
    {
        return icon.sprite;
    }

    public Vector3 GetLocalRotation()
    {
        return icon.transform.localEulerAngles;
    }

    // Today's reward was claimed.
    public void DeActive()
    {
        aura.SetActive(false);
        tick.SetActive(true);
    }
}
