/*
 * A list entry for an external product. InitItems fills its name, description and icon, and
 * LoadItems requests the product view by id, unless the shop is waiting, then locks the shop.
 */
using UnityEngine;
using UnityEngine.UI;
public class MonetirzItems : MonoBehaviour
{
    protected string idItems;
    protected string descriptions;
    public Text UIDescription;
    public Text UIName;
    public Image icon;
    public void InitItems(string id, Sprite icon, string descriptions, string name)
    {
        this.idItems = id;
        this.icon.sprite = icon;
        this.descriptions = descriptions;
        UIName.text = name;
        UIName.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        UIDescription.text = descriptions;
        UIDescription.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
    }
    public void LoadItems()
    {
        if (MonetirzShop.Instance.IsWaiting) return;
        Monetizr.Instance.ShowProductWithID(idItems);
        MonetirzShop.Instance.Lock();
    }
}
