using SmartLocalization;
using UnityEngine;

// The merchandise (Monetizr) tab of the shop: one MonetirzItems row a product of the config; opening a product locks the tab a moment.
public class MonetirzShop : MonoBehaviour
{
    public static MonetirzShop Instance;

    public MonetirzProductsID products;
    public MonetirzItems itemPrefab;
    public Transform content;
    public float lockTime = 2f;
    public bool IsWaiting;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        foreach (MonetirzProductsID.Items product in products.items)
        {
            MonetirzItems item = Instantiate(itemPrefab, content);
            item.InitItems(product.Id, product.icon, GetText("TEXT_MONERTIZR_DES_" + product.description), GetText("TEXT_MONERTIZR_" + product.nameOfItem));
        }
    }

    private void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }

    static string GetText(string key)
    {
        return Singleton<GameText>.Instance.FixText(LanguageManager.Instance.GetTextValue(key.ToUpperInvariant()));
    }

    public void Lock()
    {
        IsWaiting = true;
        Invoke("Unlock", lockTime);
    }

    private void Unlock()
    {
        IsWaiting = false;
    }
}
