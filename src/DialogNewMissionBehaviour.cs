/*
 * Drives a dialog holding three mission items (dog, cloth and daily) and keeps their localized
 * text current on Start and on every Show. Show registers the dialog as the app's current active
 * dialog, and the close button clears that entry again. While a mission notification is up, the
 * simulation HUD is hidden. A claim effect raises two canvases' sorting orders, and
 * DisableHUDEffect puts back the values Start recorded, so ShowHUDEffect should only run after
 * Start.
 */
using System;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class DialogNewMissionBehaviour : Dialog
{
    public DogMissionItemBehaviour dogMissionItem;
    public ClothMissionItemBehaviour clothMissionItem;
    public DailyMissionItemBehaviour dailyMissionItem;
    public Text MissionTitle;

    [Header("HUD")] [SerializeField] private Canvas FadeCanvas;
    [SerializeField] private Canvas TopHUD;

    /// <summary>
    /// Sorting orders captured in Start, before ShowHUDEffect can change them, so DisableHUDEffect
    /// has the scene's original values to restore.
    /// </summary>
    private int previousTopHUDOderInlayer;
    private int previousFadeCanvas;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        previousTopHUDOderInlayer = TopHUD.sortingOrder;
        previousFadeCanvas = FadeCanvas.sortingOrder;

        dogMissionItem.UpdateLanguage();
        clothMissionItem.UpdateLanguage();
        dailyMissionItem.UpdateLanguage();
    }

    /// <summary>
    /// Overrides with an empty body and does not call base.OnEnable, so the base class's enable
    /// logic never runs for this dialog.
    /// </summary>
    protected override void OnEnable()
    {
    }

    public override void Show()
    {
        base.Show();
        AppManager.mCurrentActiveDialog = this;
        MissionTitle.text = GameText.Instance.MISSION_TITLE;
        MissionTitle.font = FontManager.Instance.GetFont(FontType.Pony);

        dogMissionItem.UpdateLanguage();
        clothMissionItem.UpdateLanguage();
        dailyMissionItem.UpdateLanguage();
    }

    private static Action aun;

    public void GenerateNewMission()
    {
    }

    public void UpdateMissionProgress()
    {
    }

    public void CheckMissionProgress()
    {
    }

    public void UpdateDressUpMission()
    {
        // The dress-up controller's tick status is refreshed only when the daily item holds a
        // BuyComboCloth mission.
        if (dailyMissionItem.missionData.missionType == DailyMissionType.BuyComboCloth)
            dailyMissionItem.dressUpMissionController.UpdateMissionStatus();
    }

    public void ShowNotificaitonForDogMission()
    {
        dogMissionItem.ShowNotification();
        // Hides the simulation HUD behind the notification; HideNotification turns it back on.
        MonoSingleton<SimulationInstanceBehaviour>.Instance.HUD.SetActive(false);
    }

    public void ShowNotificaitonForClothMission()
    {
        clothMissionItem.ShowNotification();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.HUD.SetActive(false);
    }

    public void HideNotification()
    {
        dogMissionItem.HideNotification();
        clothMissionItem.HideNotification();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.HUD.SetActive(true);
    }

    public void ShowHUDEffect()
    {
        MonoSingleton<SimulationInstanceBehaviour>.Instance.HideUIForMissionClaim();
        // Fade canvas goes to order 5 and the top HUD to 6, so the HUD draws above the fade.
        FadeCanvas.sortingOrder = 5;
        TopHUD.sortingOrder = FadeCanvas.sortingOrder + 1;
    }

    public void DisableHUDEffect()
    {
        TopHUD.sortingOrder = previousTopHUDOderInlayer;
        FadeCanvas.sortingOrder = previousFadeCanvas;
    }

    public override void OnTouchCloseButton()
    {
        // The active-dialog reset and UI restore run in the action passed to hideWithAction rather
        // than before the hide.
        hideWithAction(() =>
        {
            AppManager.mCurrentActiveDialog = null;
            MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
        });
    }
}
