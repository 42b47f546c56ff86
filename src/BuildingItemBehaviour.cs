/*
 * Drives one upgradeable decoration in the building dialog. It shows the decoration's level bars,
 * check marks, price and skeleton animation for its current progress, and spends coins to raise
 * that progress. GardenBuildingController.LoadData calls Setup for each item, which stores the
 * garden and building indices, the owning dialog and the price array, then applies the progress
 * without animation. OnClickUpgrade checks the player's coins. On success, OnUpgradeSuccess
 * deducts them, advances progress through an animated SetProgress, writes the new value into the
 * dialog's listLevelProgress and saves. The animated path hides the dialog and plays the level-up
 * clip, then moves to the next garden if the current one is finished, or re-shows the dialog
 * otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BuildingItemBehaviour : MonoBehaviour
{
    /// <summary>
    /// Check-mark transforms that have already been switched on. Awake greys out only the levels
    /// whose mark is missing from this list. SetProgress adds each mark it enables, and checks
    /// Contains first so no entry is added twice.
    /// </summary>
    protected List<Transform> itemActive = new List<Transform>();
    [HeaderAttribute("UI")] [SerializeField]
    private Color disableColor;
    [SerializeField] private Color enableColor;
    [SerializeField] private Image[] levelImage;
    [SerializeField] private Transform[] checkImage;

    [SerializeField] private Text txtPrice;

    /// <summary>
    /// Progress values below maxLevel - 1 can still be upgraded and show a price. At maxLevel - 1
    /// the price is hidden and the finish image is shown. With the default of 4, progress 0 to 2
    /// shows a price and 3 shows the finish image.
    /// </summary>
    [SerializeField] private int maxLevel = 4;
    [SerializeField] private Image finishImage;
    [SerializeField] private SpineAnimationBehaviour spineAnim;
    [SerializeField] private string decorName;

    private DialogBuildingBehaviour dialogBuilding;
    private int gardenIndex;
    /// <summary>
    /// Zero-based current level. Level images 0 through progress are lit, and animation names use
    /// progress + 1.
    /// </summary>
    [SerializeField] private int progress;
    private int buildingIndex;

    /// <summary>
    /// Coin cost for each level, indexed by progress. It is null when Setup gets no prices, and
    /// CurrentPrice then falls back to its constant.
    /// </summary>
    private int[] price;
    protected bool IsCompleted = false;

    /// <summary>
    /// The Contains check keeps levels lit by a SetProgress call made before Awake (for example,
    /// while the object was inactive) from being greyed out again. checkImage must be at least as
    /// long as levelImage.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < levelImage.Length; i++)
        {
            if (!itemActive.Contains(checkImage[i].transform))
            {
                levelImage[i].color = disableColor;
                checkImage[i].gameObject.SetActive(false);
            }
        }
        if (spineAnim.skeletonAnimation == null)
            spineAnim.Init();
    }

    void OnEnable()
    {
        UpdatePrice();
    }

    public void Setup(int gardenIndex, int buildingIndex, int progress, DialogBuildingBehaviour dialogBuilding = null, int[] price = null)
    {
        this.dialogBuilding = dialogBuilding;
        this.gardenIndex = gardenIndex;
        this.buildingIndex = buildingIndex;
        this.price = price;

        SetProgress(progress, false);
    }

    /// <summary>
    /// Lights levels 0 through progress inclusive, so progress 2 lights indices 0, 1 and 2.
    /// progress must be below the lengths of both levelImage and checkImage. Levels above progress
    /// are left as they are, not greyed.
    /// </summary>
    public void SetProgress(int progress, bool withAnim = true)
    {
        if(spineAnim != null && spineAnim.skeletonAnimation == null)
            spineAnim.Init();

        this.progress = progress;
        for (int i = 0; i < progress + 1; i++)
        {
            if (withAnim)
            {
                // The animated path fades the colour in over 0.3 seconds with a DOTween tween
                // instead of setting it at once.
                levelImage[i].DOColor(enableColor, .3f);
            }
            else
            {
                levelImage[i].color = enableColor;
            }

            checkImage[i].gameObject.SetActive(true);

            if (!itemActive.Contains(checkImage[i].transform))
            {
                itemActive.Add(checkImage[i].transform);
            }
        }

        // The animation is set first and the price text is refreshed after, so the text reflects
        // the new level.
        SetAnimForProgress(progress, withAnim);
        UpdatePrice();
    }

    public void SetAnimForProgress(int progress, bool withAnim = false)
    {
        // Cancels any pending DisableSpine so that an earlier timer cannot switch the skeleton off
        // during the animation started here.
        CancelInvoke();
        spineAnim.skeletonAnimation.enabled = true;
        if (!withAnim)
        {
            // For example, decorName "Tree" with progress 1 plays "Tree_Lv2_Idle". The skeleton is
            // then disabled two seconds later.
            spineAnim.setAnim(string.Format("{0}_Lv{1}_Idle", decorName, (progress + 1)), false, 0);
            Invoke("DisableSpine", 2);
        }
        else
        {
            StartCoroutine(_SetAnimForLevelUpDecor(progress));
        }
    }

    private void DisableSpine()
    {
        spineAnim.skeletonAnimation.enabled = false;
    }

    /// <summary>
    /// Level-up sequence. It hides the dialog and clears the black overlay and blur, then waits one
    /// second and plays the Appear clip. When that clip completes it switches to the Idle clip.
    /// After one more second it decides what comes next. It needs the dialog that was passed to
    /// Setup.
    /// </summary>
    private IEnumerator _SetAnimForLevelUpDecor(int progress)
    {
        WaitForSeconds wait = new WaitForSeconds(1f);
        dialogBuilding.Hide();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.black.turnOff();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.blur.enabled = false;
        yield return wait;
        spineAnim.setAnim(string.Format("{0}_Lv{1}_Appear", decorName, (progress + 1)), false, 0);
        spineAnim.updateAnimation(0.2f);
        Singleton<SoundController>.Instance.playSound(SoundEffect.BUILDING_LEVELUP);
        // Replaces the completion callback so that the Appear clip is followed by the Idle clip of
        // the same level.
        spineAnim.onCompleteAnim = () =>
        {
            spineAnim.setAnim(string.Format("{0}_Lv{1}_Idle", decorName, (progress + 1)), false, 0); };
        yield return wait;
        if (MonoSingleton<SimulationInstanceBehaviour>.Instance != null)
        {
            // length is the garden count for the current space. Any other space leaves it at 0, so
            // the index check fails and the dialog is simply re-shown.
            var length = 0;
            switch (MonoSingleton<AppManager>.Instance.currentSpace)
            {
                case NameOfSpace.BarkleyBay:
                    length = PlayerDataManager.Instance.Current.gardens_II.Count;
                    break;
                case NameOfSpace.WooferDelta:
                    length = PlayerDataManager.Instance.Current.gardens.Count;
                    break;
            }
            // Only gardens before the last one can move forward. With 3 gardens, screen index 1
            // passes (1 < 2) and its completion is checked. Screen index 2 skips to re-showing the
            // dialog.
            if (SimulationInstanceBehaviour.currentScreenIndex < length - 1)
            {
                switch (MonoSingleton<AppManager>.Instance.currentSpace)
                {
                    case NameOfSpace.BarkleyBay:
                        // If every building in the current garden has reached the completion
                        // threshold, the dialog is closed and the view moves to the next garden.
                        // Otherwise the dialog is disabled and enabled again to re-show it.
                        if (IsCompletedBuilder(PlayerDataManager.Instance.Current
                            .listBuildingProgress_II[SimulationInstanceBehaviour.currentScreenIndex]))
                        {
                            dialogBuilding.disable();
                            MonoSingleton<SimulationInstanceBehaviour>.Instance.MoveToGarden(
                                SimulationInstanceBehaviour.currentScreenIndex + 1);
                            MonoSingleton<SimulationInstanceBehaviour>.Instance.black.turnOff();
                            MonoSingleton<SimulationInstanceBehaviour>.Instance.blur.enabled = false;
                        }
                        else
                        {
                            dialogBuilding.disable();
                            dialogBuilding.enable();
                        }
                        break;
                    case NameOfSpace.WooferDelta:
                        if (IsCompletedBuilder(PlayerDataManager.Instance.Current
                            .listBuildingProgress[SimulationInstanceBehaviour.currentScreenIndex]))
                        {
                            dialogBuilding.disable();
                            MonoSingleton<SimulationInstanceBehaviour>.Instance.MoveToGarden(
                                SimulationInstanceBehaviour.currentScreenIndex + 1);
                            MonoSingleton<SimulationInstanceBehaviour>.Instance.black.turnOff();
                            MonoSingleton<SimulationInstanceBehaviour>.Instance.blur.enabled = false;
                        }
                        else
                        {
                            dialogBuilding.disable();
                            dialogBuilding.enable();
                        } 
                        break;
                }
                
            }
            else
            {
                dialogBuilding.disable();
                dialogBuilding.enable();
            }
        }
        else
        {
            dialogBuilding.disable();
            dialogBuilding.enable();
        }

        // Switches the skeleton off two seconds after the sequence finishes, as the idle path
        // does.
        Invoke("DisableSpine", 2);
    }

    /// <summary>
    /// Returns true only when every entry is at least 3. It returns true for an empty array. For
    /// example, {3,3,2,3} returns false at index 2.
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
    /// Below the last level, shows CurrentPrice in white when the player can afford it, otherwise
    /// in the dialog's warning colour. Without a dialog the colour is left unchanged. At the last
    /// level it hides the price and shows the finish image. If the last garden of the current space
    /// is complete, it also records the next space in SpaceStateUnlock, checking Contains first so
    /// the key is not added twice.
    /// </summary>
    public void UpdatePrice()
    {
        if (progress < maxLevel - 1 )
        {
            txtPrice.text = CurrentPrice.ToString();
            if (PlayerDataManager.Instance.Current.coin >= CurrentPrice)
            {
                txtPrice.color = Color.white;
            }
            else
            {
                if (dialogBuilding != null)
                    txtPrice.color = dialogBuilding.notEnoughCoinColor;
            }
        }
        else
        {
            txtPrice.transform.parent.gameObject.SetActive(false);
            finishImage.gameObject.SetActive(true);
            if (MonoSingleton<SimulationInstanceBehaviour>.Instance != null)
            {
                if (MonoSingleton<AppManager>.Instance.currentSpace == NameOfSpace.WooferDelta)
                {
                    if (!PlayerDataManager.Instance.Current.SpaceStateUnlock.Contains(NameOfSpace.BarkleyBay.ToString()) 
                        && MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden != null 
                        && GameUtils.IsCompletedBuilder(PlayerDataManager.Instance.Current.listBuildingProgress[PlayerDataManager.Instance.Current.listBuildingProgress.Count - 1]))
                    {
                        PlayerDataManager.Instance.Current.SpaceStateUnlock.Add(NameOfSpace.BarkleyBay.ToString(), true);
                    }
                }
                else if (MonoSingleton<AppManager>.Instance.currentSpace == NameOfSpace.BarkleyBay)
                {
                    if (!PlayerDataManager.Instance.Current.SpaceStateUnlock.Contains(NameOfSpace.Wonderfarm.ToString()) 
                        && MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden != null 
                        && GameUtils.IsCompletedBuilder(PlayerDataManager.Instance.Current.listBuildingProgress_II[PlayerDataManager.Instance.Current.listBuildingProgress_II.Count - 1]))
                    {
                        PlayerDataManager.Instance.Current.SpaceStateUnlock.Add(NameOfSpace.Wonderfarm.ToString(), true);
                    }
                }
            }
        }
        // The font is assigned again on every refresh.
        txtPrice.font = FontManager.Instance.GetFont(FontType.PoesenOne);
    }

    /// <summary>
    /// While the item can still be upgraded and prices are set, returns price[progress]. Otherwise
    /// it returns the fixed fallback. With prices {100,200,400} and progress 1, the result is 200.
    /// </summary>
    private int CurrentPrice
    {
        get
        {
            if (progress < maxLevel - 1)
            {
                if (price != null)
                    return price[progress];
            }

            return 99999;
        }
    }

    /// <summary>
    /// Taps are ignored until the dialog's OnEnable sets isReadyToBuild. During the upgrade
    /// tutorial step, only prices under 150 are acted on, and the flag stays set. Outside the
    /// tutorial, the flag is cleared before spending so further taps are ignored until the dialog
    /// is enabled again.
    /// </summary>
    public void OnClickUpgrade()
    {
        if (!dialogBuilding.isReadyToBuild)
            return;
        
        if(TutorialManager.Instance.currentStep == TutorialStep.ShowHowToUpgradeBuildingTutorial)
        {
            if(CurrentPrice < 150)
            {
                if (PlayerDataManager.Instance.Current.coin >= CurrentPrice)
                {
                    OnUpgradeSuccess();
                }
                else
                {
                    OnNotEnoughCoin();
                }
            }
        }
        else
        {
            if (PlayerDataManager.Instance.Current.coin >= CurrentPrice)
            {
                dialogBuilding.isReadyToBuild = false;
                OnUpgradeSuccess();
            }
            else
            {
                OnNotEnoughCoin();
            }
        }
    }

    /// <summary>
    /// Hides the dialog, then asks whether to buy coins. Yes opens the coin shop, whose close
    /// callback re-shows the dialog only when no chests are waiting to be opened. Either of the
    /// other two callbacks makes the dialog active again at once.
    /// </summary>
    private void OnNotEnoughCoin()
    {
        dialogBuilding.hideWithAction(() =>
        {
            dialogBuilding.disable();
            AppManager.ShowYesNo(GameText.Instance.TEXT_DIALOG_NOT_ENOUGH_COIN_TITLE,
                GameText.Instance.TEXT_DIALOG_NOT_ENOUGH_COIN_DESC,
                () =>
                {
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Coin,() =>
                        {
                            if (PlayerDataManager.Instance.Current.listChestCanOpen.Count == 0)
                            {
                                AppManager.mCurrentActiveDialog = dialogBuilding;
                                dialogBuilding.enable();
                            }
                        }, () => 
                        {
                            MoreCoins.Instance.source = "DECOR_SPACE";
                        });
                },
                () =>
                {
                    AppManager.mCurrentActiveDialog = dialogBuilding;
                    dialogBuilding.enable();
                },
                () => 
                {
                    AppManager.mCurrentActiveDialog = dialogBuilding;
                    dialogBuilding.enable();
                }, GameText.Instance.TEXT_DIALOG_YES, GameText.Instance.TEXT_DIALOG_NOT_NOW);
        });
    }

    /// <summary>
    /// The price is read before progress changes because CurrentPrice depends on progress. This way
    /// the analytics report the amount actually deducted. Progress advances only while another
    /// level image exists.
    /// </summary>
    private void OnUpgradeSuccess()
    {
        int spentPrice = CurrentPrice;
        PlayerDataManager.Instance.Current.coin -= spentPrice;
        MonoSingleton<SimulationInstanceBehaviour>.Instance.updateCoin(true);
        if (progress + 1 < levelImage.Length)
        {
            progress++;
            SetProgress(progress);
        }

        // Runs after SetProgress so the saved value is the advanced progress.
        SaveProgress();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.buildingBadge.UpdateNumber();
        EventDispatcher.Instance.PostEvent(EventID.OnUpgradeBuilding);
        TutorialManager.Instance.PostTutorialEvent(TutorialStep.UpgradeBuilding);
        
        AnalyticManager.Instance.SetCoinUseEvent(spentPrice, "NONE","DECORATION", string.Empty);
        AnalyticManager.Instance.SetBuildDecorationEvents(GetDecorString());

        // The tutorial analytics event is sent only on the first upgrade, after which the flag is
        // set.
        if (!PlayerDataManager.Instance.Current.IsFirstTimePressTutorialBuilding)
        {
            AnalyticManager.Instance.SetTutorialEvent(14);
            PlayerDataManager.Instance.Current.IsFirstTimePressTutorialBuilding = true;
        }
    }

    /// <summary>
    /// listLevelProgress is the list object that LoadData took from the player data, so writing an
    /// entry here changes the saved data directly before Save. After LoadDataForFriendZone it
    /// points at the friend's data instead.
    /// </summary>
    private void SaveProgress()
    {
        dialogBuilding.listLevelProgress[gardenIndex].progress[buildingIndex] = progress;
        PlayerDataManager.Instance.Save();
    }

    /// <summary>
    /// Builds an analytics code from a prefix chosen by space and garden, plus a two-digit number.
    /// Gardens outside 0 to 2, or other spaces, get an empty prefix.
    /// </summary>
    private String GetDecorString()
    {
        string textFirst = string.Empty;
        switch (MonoSingleton<AppManager>.Instance.currentSpace)
        {
            case NameOfSpace.WooferDelta:
                switch (gardenIndex)
                {
                    case 0:
                        textFirst = "RS-";
                        break;
                    case 1:
                        textFirst = "TH-";
                        break;
                    case 2:
                        textFirst = "RC-";
                        break;
                }
                break;
            case NameOfSpace.BarkleyBay:
                switch (gardenIndex)
                {
                    case 0:
                        textFirst = "RB-";
                        break;
                    case 1:
                        textFirst = "OP-";
                        break;
                    case 2:
                        textFirst = "AS-";
                        break;
                }
                break;
        }
        // Three slots per building. For example, gardenIndex 1 in WooferDelta with buildingIndex 2
        // and progress 1 gives 2 * 3 + 1 = 7, which produces "TH-07".
        string textSecond = (buildingIndex * 3 + progress).ToString("00");
        return textFirst + textSecond;
    }
}
