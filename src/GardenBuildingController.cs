/*
 * Sets up each decoration item of one garden. Item i gets this controller's fixed gardenIndex, the
 * index i, progress entry i and the coin prices at config position i. Both arrays need at least as
 * many entries as listBuildingItem.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GardenBuildingController : MonoBehaviour
{
    [SerializeField] private GardenBuilderConfig config;
    [SerializeField] private List<BuildingItemBehaviour> listBuildingItem;
    [SerializeField] private int gardenIndex;

    private DialogBuildingBehaviour dialogBuilding;

    public void LoadData(BuildingLevelProgress levelProgress, DialogBuildingBehaviour dialogBuilding = null)
    {
        this.dialogBuilding = dialogBuilding;
        for (int i = 0; i < listBuildingItem.Count; i++)
        {
            listBuildingItem[i].Setup(gardenIndex, i, levelProgress.progress[i], dialogBuilding, config.priceArray[i].coin);
        }
    }
}
