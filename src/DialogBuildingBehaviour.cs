/*
 * Dialog listing a garden's upgradeable decorations, with a decorations tab and a locations tab.
 * LoadData points listLevelProgress at the current space's saved progress, or
 * LoadDataForFriendZone points it at a friend's, and hands each garden's entry to its
 * GardenBuildingController to set up the items. Each OnEnable may record a space unlock and then
 * picks a tab. From the second enable onward it also shows only the last garden's controller and
 * sets the upgrade warning. isReadyToBuild is set at the end of every enable and is read by the
 * items before they spend coins.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DialogBuildingBehaviour : Dialog
{
    /// <summary>
    /// One entry per garden. Items write their progress into it by garden and building index, so it
    /// must be the same list that is saved.
    /// </summary>
    public List<BuildingLevelProgress> listLevelProgress;

    [SerializeField] private List<GardenBuildingController> listGardenBuilding;

    [Space]
    public Color notEnoughCoinColor;

    [HeaderAttribute("Content Upgrade")]
    public Transform UIUpgrade;
    public RectTransform BoardContent;
    public Text Description;
    [HeaderAttribute("For tutorial")]
    public Transform buttonUpgrade;
    public Button btnQuit;
    /// <summary>
    /// Gate checked by BuildingItemBehaviour.OnClickUpgrade. It is set true at the end of OnEnable
    /// and cleared by an item once it spends coins.
    /// </summary>
    public bool isReadyToBuild = false;

    [HeaderAttribute("Tabs")]
    [SerializeField] private Transform decorations;
    [SerializeField] private Transform locations;
    [SerializeField] private Image decaorations_Tab;
    [SerializeField] private Image locations_Tab;
    [SerializeField] private Sprite ActiveTab;
    [SerializeField] private Sprite DeActiveTab;

    [SerializeField] private Text Decoration_text;
    [SerializeField] private Text Location_Text;
    /// <summary>
    /// Null until the first tab change. ChangeTabs treats null as the locations tab.
    /// </summary>
    protected Transform currentTabs;
    /// <summary>
    /// False during the first OnEnable, so the garden layout block is skipped that time. It is set
    /// at the end of OnEnable.
    /// </summary>
    private bool inited;


    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }

    public void UpdateText()
    {
        Decoration_text.text = GameText.Instance.TEXT_TITLE_DECORATION;
        Decoration_text.font = FontManager.Instance.GetFont(FontType.PoesenOne);
        Location_Text.text = GameText.Instance.TEXT_TITLE_LOCATIONS;
        Location_Text.font = FontManager.Instance.GetFont(FontType.PoesenOne);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        this.UpdateText();
        // If the last garden of this space is complete, records the next space as unlocked. The
        // Contains check stops the key from being added twice.
        if (MonoSingleton<AppManager>.Instance.currentSpace == NameOfSpace.WooferDelta)
        {
            if (!PlayerDataManager.Instance.Current.SpaceStateUnlock.Contains(NameOfSpace.BarkleyBay.ToString()) 
                && MonoSingleton<SimulationInstanceBehaviour>.Instance != null 
                && MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden != null
                && GameUtils.IsCompletedBuilder(PlayerDataManager.Instance.Current.listBuildingProgress[PlayerDataManager.Instance.Current.listBuildingProgress.Count - 1]))
            {
                PlayerDataManager.Instance.Current.SpaceStateUnlock.Add(NameOfSpace.BarkleyBay.ToString(),true);
            }
        }
        else if (MonoSingleton<AppManager>.Instance.currentSpace == NameOfSpace.BarkleyBay)
        {
            if (!PlayerDataManager.Instance.Current.SpaceStateUnlock.Contains(NameOfSpace.Wonderfarm.ToString()) 
                && MonoSingleton<SimulationInstanceBehaviour>.Instance != null
                && MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden != null
                && GameUtils.IsCompletedBuilder(PlayerDataManager.Instance.Current.listBuildingProgress_II[PlayerDataManager.Instance.Current.listBuildingProgress_II.Count - 1]))
            {
                PlayerDataManager.Instance.Current.SpaceStateUnlock.Add(NameOfSpace.Wonderfarm.ToString(), true);
            }
        }
        // A completed last garden opens the locations tab. Otherwise the decorations tab is
        // requested, although ChangeTabs does nothing while a tutorial is running.
        if ((MonoSingleton<AppManager>.Instance.currentSpace == NameOfSpace.WooferDelta 
            && GameUtils.IsCompletedBuilder(PlayerDataManager.Instance.Current.listBuildingProgress[PlayerDataManager.Instance.Current.listBuildingProgress.Count - 1]))
            || (MonoSingleton<AppManager>.Instance.currentSpace == NameOfSpace.BarkleyBay
            && GameUtils.IsCompletedBuilder(PlayerDataManager.Instance.Current.listBuildingProgress_II[PlayerDataManager.Instance.Current.listBuildingProgress_II.Count - 1])))
        {
            ChangeTabslocations();
        }
        else
        {
            ChangeTabs(decorations);
        }
        if (MonoSingleton<SimulationInstanceBehaviour>.Instance != null)
        {
            MonoSingleton<SimulationInstanceBehaviour>.Instance.isOpenDecorBuilding = true;
            // The last garden in gardenList is the one whose controller is shown and moved to.
            var gardenIndex = MonoSingleton<SimulationInstanceBehaviour>.Instance.gardenList.Count - 1;
            if (MonoSingleton<SimulationInstanceBehaviour>.Instance != null && inited)
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true, true);
                MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowDisableHUD();
                // Hides every garden controller and then shows just that one. listGardenBuilding
                // needs at least gardenList.Count entries.
                for (int i = 0; i < listGardenBuilding.Count; i++)
                {
                    listGardenBuilding[i].gameObject.SetActive(false);
                }
                listGardenBuilding[gardenIndex].gameObject.SetActive(true);

                MonoSingleton<SimulationInstanceBehaviour>.Instance.MoveToGarden(gardenIndex);
                
                // Starts from the WooferDelta list, so any other space keeps that list.
                List<GardenInfo> listGarden = PlayerDataManager.Instance.Current.gardens;
                switch (MonoSingleton<AppManager>.Instance.currentSpace)
                {
                    case NameOfSpace.WooferDelta:
                        listGarden = PlayerDataManager.Instance.Current.gardens;
                        break;
                    case NameOfSpace.BarkleyBay:
                        listGarden = PlayerDataManager.Instance.Current.gardens_II;
                        break;
                }
                
                // WooferDelta always checks the current screen. BarkleyBay checks it only before
                // the last garden. For example, BarkleyBay with 3 gardens and screen index 2 goes
                // straight to ResizeBoard(false).
                if (SimulationInstanceBehaviour.currentScreenIndex < listGarden.Count - 1
                || MonoSingleton<AppManager>.Instance.currentSpace == NameOfSpace.WooferDelta)
                {
                    switch (MonoSingleton<AppManager>.Instance.currentSpace)
                    {
                        case NameOfSpace.BarkleyBay:
                            if (!IsCompletedBuilder(PlayerDataManager.Instance.Current
                                .listBuildingProgress_II[SimulationInstanceBehaviour.currentScreenIndex]))
                            {
                                // An unfinished garden shows the upgrade warning, and a finished
                                // one hides it.
                                ResizeBoard(true);
                            }
                            else
                            {
                                ResizeBoard(false);
                            }
                            break;
                        case NameOfSpace.WooferDelta:
                            if (!IsCompletedBuilder(PlayerDataManager.Instance.Current
                                .listBuildingProgress[SimulationInstanceBehaviour.currentScreenIndex]))
                            {
                                ResizeBoard(true);
                            }
                            else
                            {
                                ResizeBoard(false);
                            }
                            break;
                    }
                }
                else
                {
                    ResizeBoard(false);
                }
            }
        }
        isReadyToBuild = true;
        inited = true;
    }


    /// <summary>
    /// With the warning on, shows UIUpgrade with a message. On WooferDelta garden index 2 the
    /// message names BarkleyBay; everywhere else it is the generic lands text. Both branches set
    /// the same board size.
    /// </summary>
    protected void ResizeBoard(bool isEnableUpgradeWarning)
    {
        if (isEnableUpgradeWarning)
        {
            if (MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden != null && MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex == 2 && MonoSingleton<AppManager>.Instance.currentSpace == NameOfSpace.WooferDelta)
            {
                Description.text = string.Format(GameText.Instance.TEXT_DES_UNLOCKSPACE, GameText.Instance.TEXT_SPACENAME_BARKLEYBAY);
                Description.font = FontManager.Instance.GetFont(FontType.PoesenOne);
            }
            else
            {
                Description.text = GameText.Instance.TEXT_DES_UNLOCKLANDS;
                Description.font = FontManager.Instance.GetFont(FontType.PoesenOne);
            }
            UIUpgrade.gameObject.SetActive(true);
            BoardContent.sizeDelta = new Vector2(1046, 1239);
        }
        else
        {
            UIUpgrade.gameObject.SetActive(false);
            BoardContent.sizeDelta = new Vector2(1046, 1239);
        }
    }

    /// <summary>
    /// Returns true only when every entry is at least 3, and returns true for an empty array.
    /// </summary>
    protected bool IsCompletedBuilder(BuildingLevelProgress param)
    {
        for (int i = 0; i < param.progress.Length; i++)
        {
            if (param.progress[i] < 3)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Switches to the other tab. mytab is only compared with the current tab, and nothing happens
    /// if they match or a tutorial is running. For the first call with decorations, the current tab
    /// is taken as locations, that tab is hidden, and the locations branch switches to decorations.
    /// </summary>
    public void ChangeTabs(Transform mytab) {
        if (TutorialManager.Instance.IsTutorialRuning){ 
            return;
        }
        if (currentTabs == null)
            currentTabs = locations;
        if (mytab == currentTabs){
            return;
        }
        if (currentTabs != null)
        {
            currentTabs.gameObject.SetActive(false);
        }
        // Swapping sibling indices moves the active tab's image after the other one. Unity UI
        // draws later siblings on top, so the active tab overlaps the inactive one.
        int locationsSibilingIndex = -1;
        int decorationSibilingsIndex = -1;
        if (currentTabs == decorations) {

            locationsSibilingIndex = locations_Tab.transform.GetSiblingIndex();
            decorationSibilingsIndex = decaorations_Tab.transform.GetSiblingIndex();
            if (decorationSibilingsIndex > locationsSibilingIndex) {
                locations_Tab.transform.SetSiblingIndex(decorationSibilingsIndex);
                decaorations_Tab.transform.SetSiblingIndex(locationsSibilingIndex);
            }

            currentTabs = locations;
            Decoration_text.color = new Color(1, 1, 1, 1);
            Location_Text.color = new Color(0.827451f, 0.3882353f, 0.23529412f, 1);
            decaorations_Tab.sprite = DeActiveTab;
            locations_Tab.sprite = ActiveTab;
        } else
        if (currentTabs == locations) {

            // In this branch the two variables hold the opposite tabs' indices, so the same
            // comparison moves the decorations tab after the locations tab.
            locationsSibilingIndex = decaorations_Tab.transform.GetSiblingIndex();
            decorationSibilingsIndex = locations_Tab.transform.GetSiblingIndex();
            if (decorationSibilingsIndex > locationsSibilingIndex) {
                decaorations_Tab.transform.SetSiblingIndex(decorationSibilingsIndex);
                locations_Tab.transform.SetSiblingIndex(locationsSibilingIndex);
            }

            currentTabs = decorations;
            Decoration_text.color = new Color(0.827451f, 0.3882353f, 0.23529412f, 1);
            Location_Text.color = new Color(1, 1, 1, 1);
            decaorations_Tab.sprite = ActiveTab;
            locations_Tab.sprite = DeActiveTab;
            
        }

        currentTabs.gameObject.SetActive(true);
    }

    /// <summary>
    /// Forces the locations tab with no tutorial or same-tab check, and always hides the
    /// decorations content.
    /// </summary>
    public void ChangeTabslocations()
    {
        currentTabs = locations;
        var locationsSibilingIndex = locations_Tab.transform.GetSiblingIndex();
        var decorationSibilingsIndex = decaorations_Tab.transform.GetSiblingIndex();
        if (decorationSibilingsIndex > locationsSibilingIndex)
        {
            locations_Tab.transform.SetSiblingIndex(decorationSibilingsIndex);
            decaorations_Tab.transform.SetSiblingIndex(locationsSibilingIndex);
        }
        Decoration_text.color = new Color(1, 1, 1, 1);
        Location_Text.color = new Color(0.827451f, 0.3882353f, 0.23529412f, 1);
        decaorations_Tab.sprite = DeActiveTab;
        locations_Tab.sprite = ActiveTab;
        locations.gameObject.SetActive(true);
        decorations.gameObject.SetActive(false);
    }

    /// <summary>
    /// Any space other than these two keeps the previous list. listLevelProgress needs at least as
    /// many entries as there are garden controllers.
    /// </summary>
    public void LoadData()
    {
        switch (MonoSingleton<AppManager>.Instance.currentSpace)
        {
            case NameOfSpace.BarkleyBay:
                listLevelProgress =  PlayerDataManager.Instance.Current.listBuildingProgress_II;
                break;
            case NameOfSpace.WooferDelta:
                listLevelProgress =  PlayerDataManager.Instance.Current.listBuildingProgress;
                break;
        }
        
        for (int i = 0; i < listGardenBuilding.Count; i++)
        {
            listGardenBuilding[i].LoadData(listLevelProgress[i], this);
        }
    }

    /// <summary>
    /// From here on, items write upgrades into the friend's progress list.
    /// </summary>
    public void LoadDataForFriendZone(NameOfSpace space)
    {
        switch (space)
        {
            case NameOfSpace.WooferDelta:
                listLevelProgress = Singleton<FriendZoneController>.Instance.friendData.listBuildingProgress;
                break;
            case NameOfSpace.BarkleyBay:
                listLevelProgress = Singleton<FriendZoneController>.Instance.friendData.listBuildingProgress2;
                break;
        }
        for (int i = 0; i < listGardenBuilding.Count; i++)
        {
            listGardenBuilding[i].LoadData(listLevelProgress[i], this);
        }
    }

    /// <summary>
    /// Ignored while the simulation blocks the back key. After the hide animation finishes, it
    /// disables the dialog, restores the main UI and clears isOpenDecorBuilding.
    /// </summary>
    public override void OnTouchCloseButton()
    {
        if (!MonoSingleton<SimulationInstanceBehaviour>.Instance.canTouchBackKey)
            return;
        
        hideWithAction(() =>
        {
            disable();
            MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
            MonoSingleton<SimulationInstanceBehaviour>.Instance.isOpenDecorBuilding = false;
        });
    }
}
