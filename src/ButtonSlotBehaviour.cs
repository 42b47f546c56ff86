/*
 * Holds one dressing-room slot's state: the shown cloth's id and type, its generated image under
 * itemHolder, and a coin or diamond cost. SetItem rebuilds the image only when the id or type
 * changes or the holder is empty. ClearItem resets the image, ids and price together. HasChecked
 * reads these fields. OnClick passes selection back to DressingRoomBehaviour, which also supplies
 * the currency sprites.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// One of the four dressing room slots (Hat, Face, Shirt, Wing): shows the cloth the dog tries on and its price.
// Tapping it opens that cloth shop panel.
public class ButtonSlotBehaviour : MonoBehaviour
{
    public ShopType type;
    public GameObject itemHolder;
    public GameObject priceTag;
    public Text txtPrice;
    public Image imgCurrency;
    public GameObject lightAnim;

    [HideInInspector]
    public string itemId = string.Empty;
    [HideInInspector]
    public string itemType = string.Empty;
    [HideInInspector]
    public int coinCost;
    [HideInInspector]
    public int diamondCost;

    public void SetItem(string id, string clothType)
    {
        // The rebuild is skipped only when the same cloth is asked for and an image is already
        // present.
        if (id == itemId && clothType == itemType && itemHolder.transform.childCount > 0)
        {
            return;
        }
        ClearImage();
        itemId = id;
        itemType = clothType;
        GameObject image = LoadSpriteFromSpriteHelper.Instance.GenerateImage(id, clothType, 200, 250);
        if (image != null)
        {
            image.transform.SetParent(itemHolder.transform);
            image.transform.localPosition = Vector3.zero;
            image.transform.localScale = Vector3.one;
        }
    }

    public void ClearItem()
    {
        ClearImage();
        itemId = string.Empty;
        itemType = string.Empty;
        ClearPrice();
    }

    private void ClearImage()
    {
        // The loop counts down from the last child; Unity's Destroy is deferred, so the children
        // are still counted until the frame ends.
        for (int i = itemHolder.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(itemHolder.transform.GetChild(i).gameObject);
        }
    }

    public void SetPriceTag(int price, bool useDiamond)
    {
        // Exactly one of the two costs holds the price, for example 30 in diamonds gives coinCost
        // 0 and diamondCost 30. A price of 0 hides the tag, though the text is still set.
        coinCost = useDiamond ? 0 : price;
        diamondCost = useDiamond ? price : 0;
        priceTag.SetActive(price > 0);
        txtPrice.text = price.ToString();
        imgCurrency.sprite = useDiamond ? DressingRoomBehaviour.Instance.diamondSprite : DressingRoomBehaviour.Instance.coinSprite;
    }

    public void ClearPrice()
    {
        coinCost = 0;
        diamondCost = 0;
        priceTag.SetActive(false);
    }

    // The slot holds a cloth that is being bought.
    public bool HasChecked()
    {
        // Both an id and a positive cost are needed, so after ClearPrice this returns false even
        // with a cloth shown.
        return !string.IsNullOrEmpty(itemId) && (coinCost > 0 || diamondCost > 0);
    }

    public void PlayLightAnimDelay(float delay)
    {
        StartCoroutine(_PlayLightAnim(delay));
    }

    IEnumerator _PlayLightAnim(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Turning the object off and on again restarts it even when it is already active.
        lightAnim.SetActive(false);
        lightAnim.SetActive(true);
        SpineAnimationBehaviour spine = lightAnim.GetComponent<SpineAnimationBehaviour>();
        if (spine != null)
        {
            spine.Init();
            spine.setAnim("light", false);
        }
        // The light is hidden one second after it starts, whatever the animation's length.
        yield return new WaitForSeconds(1f);
        lightAnim.SetActive(false);
    }

    public void OnClick()
    {
        DressingRoomBehaviour.Instance.SelectSlotItem(type);
    }
}
