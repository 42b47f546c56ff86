using System;
using UnityEngine;
using UnityEngine.UI;

// A tab (Visitors / Friends) of the visitors panel. Touching it selects it, unselects the other tabs beside it and opens its page.
public class TabButtonVisitor : MonoBehaviour
{
    public Action onOpenTab;
    public Text txtTitle;
    public Image imgTab;
    public Sprite sprSelected;
    public Sprite sprNormal;

    private bool isSelected;

    public void UpdateText(string text)
    {
        txtTitle.text = text;
        txtTitle.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
    }

    public void OnTouch()
    {
        if (isSelected)
        {
            return;
        }
        foreach (TabButtonVisitor tab in transform.parent.GetComponentsInChildren<TabButtonVisitor>(true))
        {
            tab.isSelected = tab == this;
            tab.imgTab.sprite = tab.isSelected ? tab.sprSelected : tab.sprNormal;
        }
        if (onOpenTab != null)
        {
            onOpenTab();
        }
    }
}
