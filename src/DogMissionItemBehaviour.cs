/*
 * Runs a chain of dog missions. The player's saved dogMissionIndex picks the current DogMission
 * from the config, and progress is the stored dogCharm divided by that mission's charm request. An
 * animated UpdateDogCharm that reaches a full bar calls ReceiveDog. ReceiveDog awards the dog,
 * deducts the charm, advances and saves the index, then plays a run-off coroutine whose end calls
 * Init to load the next mission, or to hide the item when none remain. ShowNotification and
 * HideNotification move the item into a notification holder and back to the parent, sibling slot
 * and position recorded in Awake and Start.
 */
using System;
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class DogMissionItemBehaviour : MonoBehaviour
{
    [SerializeField] private DogMissionConfig dogMissionConfig;
    [SerializeField] private SkeletonGraphic dogSpine;
    [SerializeField] private Text txtMissionContent;
    [SerializeField] private Text txtProgress;
    [SerializeField] private Image imgProgress;
    [SerializeField] private GridLayoutGroup gridLayout;
    [SerializeField] private RectTransform notificationHolder;
    [SerializeField] private RectTransform dogAppearHolder;
    [SerializeField] private CanvasGroup canvasGroup;

    private DogMission dogMission;
    [SerializeField] private RectTransform rectTransform;
    private Transform defaultParrent;
    private Vector3 defaultPos;
    private RectTransform dogRectTransform;
    private Transform defaultDogParrent;
    private Vector3 defaultDogPos;
    public bool IsReceiveDogs;
    protected bool IsHaveMission;
    protected int IdSlideIndex;
    public Text RewardText;

    /// <summary>
    /// One-shot callback that is cleared after it is invoked. It fires when the charm ratio is
    /// below 1, or after a received dog's run-off animation completes.
    /// </summary>
    public Action callBackReciveDogs = null;

    private void Awake()
    {
        // Moved to sibling index 0 first. Start then records the index the item ends up at after
        // all Awakes, and HideNotification uses it to put the item back.
        transform.SetSiblingIndex(0);
        defaultParrent = transform.parent;
        defaultPos = rectTransform.anchoredPosition;

        dogRectTransform = dogSpine.GetComponent<RectTransform>();
        defaultDogPos = dogRectTransform.anchoredPosition;
        defaultDogParrent = dogSpine.transform.parent;
    }

    void Start()
    {
        IdSlideIndex = transform.GetSiblingIndex();
        Init();
    }

    public void UpdateLanguage()
    {
        txtMissionContent.font = FontManager.Instance.GetFont(FontType.PoesenOne);
        txtProgress.font = FontManager.Instance.GetFont(FontType.PoesenOne);
        txtMissionContent.text = string.Format(GameText.Instance.TEXT_COLLECT_DOG_CHARM, dogMission.dogCharmRequest);
        RewardText.text = GameText.Instance.TEXT_REWARD_TITLE;
        RewardText.font = FontManager.Instance.GetFont(FontType.PoesenOne);
    }

    private void Init()
    {
        // A mission exists while the index is inside the config array; for example, with 3
        // missions an index of 3 hides the item and clears the controller's IsHaveDogMission.
        if (PlayerDataManager.Instance.Current.dogMissionIndex < dogMissionConfig.dogMission.Length)
        {
            Singleton<MissionCenterController>.Instance.IsHaveDogMission = true;
            if (gameObject.activeSelf == false)
                gameObject.SetActive(true);

            IsHaveMission = true;
            dogMission = dogMissionConfig.dogMission[PlayerDataManager.Instance.Current.dogMissionIndex];
            txtMissionContent.text = string.Format(GameText.Instance.TEXT_COLLECT_DOG_CHARM, dogMission.dogCharmRequest);
            // Loads without animation, since only the animated path can trigger ReceiveDog.
            UpdateDogCharm(false);
            SetupDog();
        }
        else
        {
            Singleton<MissionCenterController>.Instance.IsHaveDogMission = false;
            IsHaveMission = false;
            if (gameObject.activeSelf == true)
                gameObject.SetActive(false);
        }
    }

    private void SetupDog()
    {
        if (IsHaveMission == false) return;
        dogSpine.Skeleton.SetSkin(dogMission.id.ToString());
        dogSpine.AnimationState.TimeScale = 1f;
        // Starts a random animation change every 3 seconds after a 3-second delay;
        // _ReceiveDogProgress cancels it.
        InvokeRepeating("ChangeDogAnim", 3f, 3);
    }

    private void ChangeDogAnim()
    {
        // Random.Range with int arguments returns 0 to 29, and that number is cast to
        // DogAnimation, whose name is used as the Spine animation name.
        dogSpine.AnimationState.SetAnimation(0, ((DogAnimation) UnityEngine.Random.Range(0, 30)).ToString(), true);
    }

    public void UpdateDogCharm(bool withAnim = true)
    {
        if (IsHaveMission == false) return;
        // Float division keeps fractions: 45 charm against a request of 60 gives 0.75 instead of
        // integer 0.
        var newRate = (float) PlayerDataManager.Instance.Current.dogCharm / (float) dogMission.dogCharmRequest;
        if (newRate < 1)
        {
            if (callBackReciveDogs != null)
            {
                callBackReciveDogs();
                callBackReciveDogs = null;
            }
            IsReceiveDogs = false;
        }
        else IsReceiveDogs = true;
        // The full-bar check runs only after the fill tween completes, so ReceiveDog waits for the
        // animation.
        if (withAnim)
        {
            imgProgress.DOFillAmount(newRate, 1f).OnComplete(() =>
            {
                if (newRate >= 1)
                {
                    IsReceiveDogs = true;
                    ReceiveDog();
                }
            });
        }
        else
        {
            imgProgress.fillAmount = newRate;
        }

        // Shows raw counts, e.g. "45/60".
        txtProgress.text = string.Format("{0}/{1}", PlayerDataManager.Instance.Current.dogCharm,
            dogMission.dogCharmRequest);
    }

    private Boolean isShow = false;

    public void ShowNotification()
    {
        // Guards against re-parenting and rescaling an item that is already in the holder.
        if (isShow) return;
        isShow = true;
        rectTransform.SetParent(notificationHolder);
        rectTransform.localScale = Vector2.one * 2;
        rectTransform.anchoredPosition = new Vector2(0, 500);
        // Finishes any running tweens on the transform so they do not fight the new move.
        rectTransform.DOComplete(true);
        rectTransform.DOLocalMoveY(0, 0.5f).OnComplete(() =>
        {
            UpdateDogCharm();
        });
    }

    public void HideNotification()
    {
        if (isShow)
        {
            rectTransform.DOComplete(true);
            // Slides the item out, then restores its parent, sibling index, position and fade
            // after the move.
            rectTransform.DOLocalMoveY(500, 0.5f).OnComplete(() =>
            {
                rectTransform.SetParent(defaultParrent);
                rectTransform.SetSiblingIndex(IdSlideIndex);
                rectTransform.localScale = Vector2.one * 2;
                rectTransform.anchoredPosition = defaultPos;
                isShow = false;
                canvasGroup.DOFade(1, 0.5f);
            });
        }
    }

    public void ReceiveDog()
    {
        if (IsHaveMission == false) return;

        Singleton<AnalyticManager>.Instance.SetCampaignMissionCompletedEvents(dogMission.idString);
        dogRectTransform.SetParent(dogAppearHolder);
        canvasGroup.DOFade(0, 1);
        SaveDogData(dogMission.id.ToString());
        // Charm is reduced by the request rather than zeroed, so any surplus carries over: 75
        // charm with a request of 60 leaves 15.
        PlayerDataManager.Instance.Current.dogCharm -= dogMission.dogCharmRequest;
        PlayerDataManager.Instance.Current.dogMissionIndex++;
        PlayerDataManager.Instance.Save();

        // Stays true until the run-off animation completes.
        MonoSingleton<SimulationInstanceBehaviour>.Instance.isReceivingMissionReward = true;
        StartCoroutine(_ReceiveDogProgress());
    }

    IEnumerator _ReceiveDogProgress()
    {
        MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true, true);
        dogRectTransform.DOScale(2, 0.5f);
        dogRectTransform.DOLocalMove(Vector3.zero, 0.5f);
        // The dog is scaled up and centered, then held for 2 seconds before it runs off.
        yield return new WaitForSeconds(2);
        CancelInvoke("ChangeDogAnim");

        dogSpine.AnimationState.SetAnimation(0, DogAnimation.Run.ToString(), true);
        dogSpine.AnimationState.TimeScale = 1.5f;

        // Runs off to x = -2000 over 2 seconds at 1.5x animation speed, then is restored to its
        // original parent, position and scale.
        dogRectTransform.DOAnchorPosX(-2000, 2).OnComplete(() =>
        {
            dogRectTransform.SetParent(defaultDogParrent);
            dogRectTransform.anchoredPosition = defaultDogPos;
            dogRectTransform.localScale = Vector2.one;
            HideNotification();
            // Init reads the already-incremented index, so it loads the next mission or hides the
            // item.
            Init();
            MonoSingleton<SimulationInstanceBehaviour>.Instance.isReceivingMissionReward = false;
            // UI comes back only if a chest unlock is not also in progress.
            if (!MonoSingleton<SimulationInstanceBehaviour>.Instance.isUnlockingChest)
                MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
            IsReceiveDogs = false;
            if (callBackReciveDogs != null)
            {
                callBackReciveDogs();
                callBackReciveDogs = null;
            }
        });
    }

    private void SaveDogData(string id)
    {
        // The new dog is created from the mission id as a string and added to the panel list, and
        // the dog book is then reloaded.
        DogProperties properties = new DogProperties(id);
        PanelItemBehaviour.Instance.returnCatToPanel(properties, true);
        PanelItemBehaviour.Instance.scrollRect.updateNumOfItem();

        MonoSingleton<SimulationInstanceBehaviour>.Instance.ReloadDogBook();
    }
}
