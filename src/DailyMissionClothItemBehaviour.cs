/*
 * Displays one daily mission cloth: Setup clears the holder and places a small generated image of
 * the given slot type and id inside it.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using System;

[Serializable]
public class DailyMissionCloth
{
    public DogClothSlot type;
    public string id;
}

public class DailyMissionClothItemBehaviour : MonoBehaviour
{
    private const float maxSize = 70f;

    public Transform clothHolder;
    public GameObject tick;

    public void Setup(DailyMissionCloth cloth)
    {
        // Runs from the last child down, removing every old image. If image generation returns
        // null, the holder is left empty.
        for (int i = clothHolder.childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(clothHolder.GetChild(i).gameObject);
        }

        GameObject imageGO = LoadSpriteFromSpriteHelper.Instance.GenerateImage(cloth.id, cloth.type.ToString(), 200, 250);
        if (imageGO==null)
        {
            return;
        }
        imageGO.transform.SetParent(clothHolder);
        imageGO.transform.localPosition = Vector3.zero;
        imageGO.transform.localScale = Vector3.one * 0.3f;
    }
}
