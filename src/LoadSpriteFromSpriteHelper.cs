using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the UI image of a shop item (cloth, toy) from its sprite under
/// GameConsts.DEFAULT_RESOURCES_ITEMS + type + "/" + id, sized width x height.
/// </summary>
public class LoadSpriteFromSpriteHelper : Singleton<LoadSpriteFromSpriteHelper>
{
    public GameObject GenerateImage(string id, string type, int width, int height)
    {
        if (string.IsNullOrEmpty(id))
        {
            return null;
        }
        Sprite sprite = Resources.Load<Sprite>(GameConsts.DEFAULT_RESOURCES_ITEMS + type + "/" + id);
        if (sprite == null)
        {
            sprite = Resources.Load<Sprite>(GameConsts.DEFAULT_RESOURCES_ITEMS + id);
        }
        if (sprite == null)
        {
            return null;
        }
        GameObject go = new GameObject(id);
        Image image = go.AddComponent<Image>();
        image.sprite = sprite;
        image.raycastTarget = false;
        image.rectTransform.sizeDelta = new Vector2(width, height);
        return go;
    }
}
