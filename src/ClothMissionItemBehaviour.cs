/*
 * Shows the current cloth mission, picked from a config array by the player's saved mission index,
 * as a progress bar toward a required charm count, and grants the cloth when progress is full.
 * Awake runs Init, then records the parent, anchored position, holder position and sibling index
 * that HideNotification restores later. ShowNotification moves the item into the notification
 * holder and animates the progress. A full bar triggers ReceiveClothItem, which deducts charms,
 * advances the index, saves the cloth, plays a reveal and then re-runs Init for the next mission.
 * Once the index passes the array end, the item is deactivated and MissionCenterController is told
 * no cloth mission remains.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EasyMobile;
using SmartLocalization;

public class ClothMissionItemBehaviour : MonoBehaviour
{
    [SerializeField]
    private ClothMissionConfig clothMissionConfig;
    [SerializeField]
    private Transform clothHolder;
    [SerializeField]
    private Transform lightAnim;
    [SerializeField]
    private Text txtMissionContent;
    [SerializeField]
    private Text txtProgress;
    [SerializeField]
    private Image imgProgress;
    [SerializeField]
    private GridLayoutGroup gridLayout;

    [SerializeField]
    private RectTransform notificationHolder;
    [SerializeField]
    private RectTransform clothAppearHolder;

    [SerializeField]
    private CanvasGroup canvasGroup;

    private ClothMission clothMission = null;
    private RectTransform rectTransform;
    private Transform defaultParrent;
    private Vector3 defaultPos;
    private Vector3 defaultClothHolderPos;

    protected int IdSlideIndex;
    public Text RewardText;

    protected bool IsHaveMission;

    private void Awake()
    {
        // IdSlideIndex is read after this move, so HideNotification puts the item back at index 1.
        transform.SetSiblingIndex(1);
        Init();
        
        rectTransform = transform.GetComponent<RectTransform>();
        defaultParrent = this.transform.parent;
        defaultPos = rectTransform.anchoredPosition;
        defaultClothHolderPos = clothHolder.localPosition;
        IdSlideIndex = transform.GetSiblingIndex();
    }

    public void UpdateLanguage()
    {
        txtMissionContent.font = FontManager.Instance.GetFont(FontType.PoesenOne);
        txtProgress.font = FontManager.Instance.GetFont(FontType.PoesenOne);

        txtMissionContent.text = string.Format(GameText.Instance.TEXT_COLLECT_SPOOLS, clothMission.clothCharmRequest);
        RewardText.text = GameText.Instance.TEXT_REWARD_TITLE;
        RewardText.font = FontManager.Instance.GetFont(FontType.PoesenOne);
    }

    private void Init()
    {
        // An index equal to or beyond the array length means every mission has been done.
        if (PlayerDataManager.Instance.Current.clothMissionIndex < clothMissionConfig.clothMission.Length)
        {
            if (this.gameObject.activeSelf == false)
            {
                this.gameObject.SetActive(true);
            }

            Singleton<MissionCenterController>.Instance.IsHaveClothMission = true;
            IsHaveMission = true;
            clothMission = clothMissionConfig.clothMission[PlayerDataManager.Instance.Current.clothMissionIndex];
            txtMissionContent.text = string.Format(GameText.Instance.TEXT_COLLECT_SPOOLS, clothMission.clothCharmRequest);
            txtMissionContent.font = FontManager.Instance.GetFont(FontType.PoesenOne);
    
            // The bar is filled without a tween here, so loading never grants the reward; only the
            // animated path in UpdateClothCharm calls ReceiveClothItem.
            UpdateClothCharm(false);
            SetupCloth();
        }
        else
        {
            Singleton<MissionCenterController>.Instance.IsHaveClothMission = false;
            IsHaveMission = false;
            if (this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    private void SetupCloth()
    {
        if (!IsHaveMission)
        {
            return;
        }

        // Starts at 1, so the holder's first child is kept and only cloth images generated earlier
        // are destroyed.
        for (int i = 1; i < clothHolder.childCount; i++)
        {
            GameObject.Destroy(clothHolder.GetChild(i).gameObject);
        }

        GameObject imageGO = LoadSpriteFromSpriteHelper.Instance.GenerateImage(clothMission.id, clothMission.type.ToString(), 200, 150);
        imageGO.transform.SetParent(clothHolder);
        imageGO.transform.localPosition = Vector3.zero;
        imageGO.transform.localScale = Vector3.one * 0.7f;


    }

    public void UpdateClothCharm(bool withAnim = true)
    {
        if (!IsHaveMission)
        {
            return;
        }

        // The reward check uses this raw ratio: 30 charms against a request of 20 gives 1.5, which
        // still counts as complete, and ReceiveClothItem then leaves 10 charms.
        float newRate = (float)PlayerDataManager.Instance.Current.clothCharm / (float)clothMission.clothCharmRequest;
        if (withAnim)
        {
            // The reward is granted only after the 0.5 second fill tween finishes.
            imgProgress.DOFillAmount(newRate, 0.5f).OnComplete(() =>
            {
                if (newRate >= 1)
                {
                    ReceiveClothItem();
                }
            });
            
        }
        else
        {
            imgProgress.fillAmount = newRate;
        }

        txtProgress.text = string.Format("{0}/{1}", PlayerDataManager.Instance.Current.clothCharm, clothMission.clothCharmRequest);
    }

    public void ShowNotification()
    {
        // isShow is cleared only in HideNotification's completion callback, so a second call while
        // the item is shown or sliding out does nothing.
        if (isShow)
        {
            return;
        }
        isShow = true;
        rectTransform.SetParent(notificationHolder);
        rectTransform.localScale = Vector2.one * 2;
        rectTransform.anchoredPosition = new Vector2(0, 500);
        // Finishes any tween still running on this rect, including its callbacks, before the
        // slide-in starts.
        rectTransform.DOComplete(true);
        rectTransform.DOLocalMoveY(0, 0.5f).OnComplete(()=> 
        {
            UpdateClothCharm();
        });
    }

    public void HideNotification()
    {
        if (isShow)
        {
            rectTransform.DOComplete(true);
            // Slides out by 500, then restores the parent, slot and position recorded in Awake.
            // The scale stays 2, as it was while shown.
            rectTransform.DOLocalMoveY(500, 0.5f).OnComplete(() =>
            {
                rectTransform.SetParent(defaultParrent);
                rectTransform.SetSiblingIndex(IdSlideIndex);
                rectTransform.localScale = Vector2.one * 2;
                rectTransform.anchoredPosition = defaultPos;
                isShow = false;
                // Fades the item back in after ReceiveClothItem faded it to 0.
                canvasGroup.DOFade(1, 0.5f);
            });
        }
    }

    private bool isShow = false;
    

    private void ReceiveClothItem()
    {
        if (!IsHaveMission) return;
        Singleton<AnalyticManager>.Instance.SetCampaignMissionCompletedEvents(clothMission.idString);
        // The flag stays set for the whole reveal and is cleared in the final callback.
        SimulationInstanceBehaviour.Instance.isReceivingMissionReward = true;
        PlayerDataManager.Instance.Current.clothCharm -= clothMission.clothCharmRequest;
        // Init reads this advanced index at the end of the reveal to load the next mission.
        PlayerDataManager.Instance.Current.clothMissionIndex++;

        SaveClothData(clothMission.type.ToString(), clothMission.id);

        canvasGroup.DOFade(0, 0.5f);
        // During the reveal, the holder grows to scale 4 at the centre of clothAppearHolder over
        // 0.5 seconds, then shrinks to 0 after a 0.5 second delay.
        clothHolder.SetParent(clothAppearHolder);
        lightAnim.DOScale(0.5f, 0.5f);
        clothHolder.DOScale(4, 0.5f);
        clothHolder.DOLocalMove(Vector3.zero, 0.5f);
        lightAnim.DOScale(0, 0.5f).SetDelay(0.5f);
        clothHolder.DOScale(0, 0.5f).SetDelay(0.5f).OnComplete(()=> 
        {
            // Returns the holder to its original slot, position and unit scale, so the next
            // mission's image appears in place.
            clothHolder.SetParent(this.transform);
            clothHolder.SetAsFirstSibling();
            clothHolder.localPosition = defaultClothHolderPos;
            clothHolder.localScale = Vector2.one;
            HideNotification();
            // Loads the next mission, or deactivates the item if none remain.
            Init();
            SimulationInstanceBehaviour.Instance.isReceivingMissionReward = false;
        });
    }

    private void SaveClothData(string type, string id)
    {
        // Returns the cloth to the item panel, then adds it to the notice list and refreshes the
        // panel's notice display.
        PanelItemBehaviour.Instance.returnClothToPanel(type, id, true);

        GameModel.addListClothNotice(type, id);
        PanelItemBehaviour.Instance.updateNotice();
    }
}
