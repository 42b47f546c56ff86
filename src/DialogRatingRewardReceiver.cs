/*
 * Shows the claimed rating rewards one by one in a layout sized to the reward count. While the
 * rewards are shown, the HUD canvas is moved to the top sorting layer. A tap becomes effective
 * once all items are shown. It fades the items and the backdrop, restores the HUD layer, may
 * trigger a chest unlock check in simulation scenes, and then destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DialogRatingRewardReceiver : MonoBehaviour {
    public List<RatingReward> listReward;
    [Space]

    [Header("UI")]
    public Image black;
    public RatingRewardItemController[] listRewardItem1;
    public RatingRewardItemController[] listRewardItem2;
    public RatingRewardItemController[] listRewardItem3;
    private List<RatingRewardItemController> listRewardItem;
    bool isReady;

    Canvas canvas;
    private Canvas canvasHud;
    private string oldCanvasSortingLayer;

    void Awake()
    {
        this.canvas = GetComponent<Canvas>();
        this.canvas.worldCamera = SimulationInstanceBehaviour.Instance.uiCamera;
        this.canvasHud = SimulationInstanceBehaviour.Instance.HUD.GetComponentInChildren<Canvas>();
        // The HUD's sorting layer is saved here so HideItem can restore it after Setup raises it
        // to "top".
        this.oldCanvasSortingLayer = this.canvasHud.sortingLayerName;
    }

    /// <summary>
    /// Only 1, 2 or 3 rewards pick a layout. For any other count Setup is skipped, ShowItem never
    /// runs and isReady stays false.
    /// </summary>
    public void LoadReward(List<RatingReward> listReward)
    {
        this.listReward = listReward;
        int nReward = listReward.Count;
        if (nReward == 1)
        {
            Setup(listRewardItem1);
        }
        else if (nReward == 2)
        {

            Setup(listRewardItem2);
        }
        else if (nReward == 3)
        {
            Setup(listRewardItem3);
        }

    }

    /// <summary>
    /// Item i loads reward i, so the chosen array must not be longer than the reward list.
    /// Activating the first item's parent shows the whole group.
    /// </summary>
    void Setup(RatingRewardItemController[] arrRewardItem)
    {
        listRewardItem = new List<RatingRewardItemController>();
        arrRewardItem[0].transform.parent.gameObject.SetActive(true);
        for (int i = 0; i < arrRewardItem.Length; i++)
        {
            arrRewardItem[i].LoadUI(listReward[i]);
            listRewardItem.Add(arrRewardItem[i]);
        }
        StartCoroutine(ShowItem());
        this.canvasHud.sortingLayerName = "top";
    }

    /// <summary>
    /// Each item appears after a further 0.5-second wait, so 3 items are fully shown at 1.5
    /// seconds. Only then do taps start hiding.
    /// </summary>
    IEnumerator ShowItem()
    {
        WaitForSeconds wait = new WaitForSeconds(0.5f);
        for (int i = 0; i < listRewardItem.Count; i++)
        {
            yield return wait;
            listRewardItem[i].Show();
        }
        isReady = true;
    }

    /// <summary>
    /// Items fade 0.3 seconds apart. After one more 0.3-second wait, the backdrop fades over 0.5
    /// seconds, and a further second passes before the HUD layer is restored.
    /// </summary>
    IEnumerator HideItem()
    {
        WaitForSeconds wait = new WaitForSeconds(0.3f);
        for (int i = 0; i < listRewardItem.Count; i++)
        {
            yield return wait;
            listRewardItem[i].FadeAway();
        }

        yield return wait;
        black.DOFade(0, 0.5f);
        yield return  new WaitForSeconds(1);
        this.canvasHud.sortingLayerName = this.oldCanvasSortingLayer;

        if(SceneManager.GetActiveScene().name == "State_Simulation" || SceneManager.GetActiveScene().name == "State_Simulation_II")
        {
            if (!SimulationInstanceBehaviour.Instance.isUnlockingChest) { 
                SimulationInstanceBehaviour.Instance.CheckUnlockChest(true);
            }
        }
        Destroy(gameObject);
    } 
    /// <summary>
    /// The weekly rating reset runs on every tap, including taps made before the items are ready.
    /// </summary>
    public void OnTap()
    {
        // thời gian reset lại visitor
        Singleton<DialogVisitorAndFriendController>.Instance.ResetWeeklyEventRating(true);
        if (isReady)
        {

            StartCoroutine(HideItem());
        }
    }
}
