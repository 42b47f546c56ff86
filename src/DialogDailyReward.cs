/*
 * Runs a seven-day reward calendar for up to MaxWeek weeks, keeping progress in PlayerDataManager.
 * ReActive, also called when the app resumes, compares the saved next-claim time with the clock
 * and either calls Show or fires OnClosed at once. Show picks the configured week that matches the
 * saved week, fills the seven slots and highlights today's slot. In the simulation scenes it also
 * starts a coroutine that waits for other popups before activating the dialog. OnClaim grants
 * today's reward, starts the receive animation, advances the day and week and saves the next claim
 * time. ItemsDailyRewardReceive then calls disable, which restores the HUD and fires OnClosed.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DialogDailyReward : Dialog
{
    //====================================================
    // Struct
    //====================================================
    #region Struct

    public enum Reward
    {
        None,
        PoliceSunglasses,
        PirateCoat,
        Diamonds,
        Coins,
        BeachBall,
        DogPaw,
        Antlers,
        PurpleGlass,
        DogGallop,
        RobotSquirrel,
        DogCharms,
        Ushanka,
        SpringBoard,
        Food,
        Fireworks,
        CurlyHair,
        Chili,
        Crown,
        CorgiDogs,
        PoodleDogs
    }

    /// <summary>
    /// One calendar day holds its reward and an amount; GetReward passes the amount on only for
    /// coins, diamonds, charms, paws, gallops and food.
    /// </summary>
    [System.Serializable]
    public struct DailyRewardDay
    {
        public Reward reward;
        public int numberOfQuality;
    }

    /// <summary>
    /// Show selects the week whose weekId equals the saved week number and reads at most the first
    /// seven entries into slots.
    /// </summary>
    [System.Serializable]
    public struct DailyRewardWeek
    {
        public int weekId;

        [Header("Rewards")]
        public DailyRewardDay[] dailyReward;
    }

    /// <summary>
    /// Display data for each reward type, looked up by GetItems to give slot icons and their
    /// rotation.
    /// </summary>
    [System.Serializable]
    public struct DailyRewardItems
    {
        public Reward reward;
        public Sprite Image;
        public Vector3 Rotation;
    }
    #endregion
    //====================================================

    [Header("Settings")]
    public Button UIClaim;
    public Text UIDescription;
    public ItemsDailyRewardReceive onRecevie;
    public CanvasGroup groupController;

    public Text UITitleDailyRewards;

    [Header("Configs")] [SerializeField] DailyRewardWeek[] DailyRewardWeeks;
    [SerializeField] DailyRewardItems[] DialyRewardItems;

    /// <summary>
    /// The seven slot views are filled by index in Show and picked by day number in OnClaim.
    /// </summary>
    [Header("Slots")] [SerializeField] DailyRewardSlots Day_1;
    [SerializeField] DailyRewardSlots Day_2;
    [SerializeField] DailyRewardSlots Day_3;
    [SerializeField] DailyRewardSlots Day_4;
    [SerializeField] DailyRewardSlots Day_5;
    [SerializeField] DailyRewardSlots Day_6;
    [SerializeField] DailyRewardSlots Day_7;
    
    

    public void UpdateText()
    {
        Font font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        UIDescription.text = GameText.Instance.TEXT_DES_DAILYREWARDS;
        UIDescription.font = font;
        
        UITitleDailyRewards.text = GameText.Instance.TEXT_PREFAB_DAILY_REWARD_TITLE;
        UITitleDailyRewards.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);

        if (UIClaim.GetComponentInChildren<Text>())
        {
            var txt = UIClaim.GetComponentInChildren<Text>();
            txt.text = GameText.Instance.TEXT_PREFAB_DAILY_REWARD_CLAIM;
            txt.font = font;
        }
    }
    
    /// <summary>
    /// Both values are 1-based: the day runs 1 to 7 within the week. Show loads them from player
    /// data and OnClaim advances them.
    /// </summary>
    protected int currentWeeak = 1;
    protected int currentDays = 1;

    protected bool canClaim = true;
    /// <summary>
    /// Both the getter and the setter push the value to the claim button, so even reading it
    /// refreshes the button's interactable state.
    /// </summary>
    public bool CanClaim
    {
        get
        {
            UIClaim.interactable = canClaim;
            return canClaim;
        }
        set
        {
            canClaim = value;
            UIClaim.interactable = canClaim;
        }
    }

    /// <summary>
    /// Once the saved week passes this, Show skips the calendar and only fires OnClosed.
    /// </summary>
    public const int MaxWeek = 12;

    /// <summary>
    /// Linear search by reward type. When nothing matches it falls back to the first entry, so the
    /// array needs at least one element.
    /// </summary>
    protected DailyRewardItems GetItems(Reward param)
    {
        for (var i = 0; i < DialyRewardItems.Length; i++)
        {
            if (DialyRewardItems[i].reward == param)
                return DialyRewardItems[i];
        }
        return DialyRewardItems[0];
    }

    protected override void OnEnable()
    {
        // The appear animation comes from the base class, and texts and fonts are reapplied every
        // time the dialog is enabled.
        base.OnEnable();
        UpdateText();
    }
    private DailyRewardWeek daily;
    /// <summary>
    /// This is declared without override, so it hides Dialog.Show. Only direct calls, such as the
    /// one in ReActive, reach it, while OnEnable still runs the base Show.
    /// </summary>
    public void Show()
    {
        if (PlayerDataManager.Instance.Current.currentWeek > MaxWeek)
        {
            if (null != OnClosed) OnClosed();
            return;
        }
        var time = GameUtils.getCurrentTimeSecondLocalTime();
        // LastDayReceive is the earliest moment, on the same clock as
        // getCurrentTimeSecondLocalTime, at which the next claim is allowed; OnClaim sets it to
        // tomorrow.
        if (PlayerDataManager.Instance.Current.LastDayReceive <= time)
        {
            CanClaim = true;
        }
        else
        {
            CanClaim = false;
        }

        currentDays = PlayerDataManager.Instance.Current.currentDay;
        currentWeeak = PlayerDataManager.Instance.Current.currentWeek;

        var weeKFound = false;

        // The loop has no break, so if two configured weeks share a weekId the last one wins.
        for (var i = 0; i < DailyRewardWeeks.Length; i++)
        {
            if (DailyRewardWeeks[i].weekId == currentWeeak)
            {
                daily = DailyRewardWeeks[i];
                weeKFound = true;
            }
        }

        // A saved week with no configuration closes at once, the same as passing MaxWeek.
        if (!weeKFound)
        {
            if (null != OnClosed) OnClosed();
            return;
        }

        // Example with currentDays = 3: slots 1 and 2 are flagged as claimed (i < 2), slot 3 gets
        // the aura (i == 2) and slots 4 to 7 stay plain. Entries past the seventh fall through the
        // switch.
        for (var i = 0; i < daily.dailyReward.Length; i++)
        {
            var item = GetItems(daily.dailyReward[i].reward);
            switch (i)
            {
                    
                case 0:
                    Day_1.Init(item.Image, item.Rotation,daily.dailyReward[i].numberOfQuality, i < currentDays - 1);
                    if ((currentDays - 1) == i)
                    {
                        Day_1.EnableAura();
                    }
                    break;
                case 1:
                    // Day 2 also receives whether this is the first week.
                    Day_2.Init(item.Image, item.Rotation,daily.dailyReward[i].numberOfQuality,i < currentDays - 1,currentWeeak == 1);
                    if ((currentDays - 1) == i)
                    {
                        Day_2.EnableAura();
                    }
                    break;
                case 2:
                    Day_3.Init(item.Image, item.Rotation,daily.dailyReward[i].numberOfQuality,i < currentDays - 1);
                    if ((currentDays - 1) == i)
                    {
                        Day_3.EnableAura();
                    }
                    break;
                case 3:
                    Day_4.Init(item.Image, item.Rotation,daily.dailyReward[i].numberOfQuality,i < currentDays - 1);
                    if ((currentDays - 1) == i)
                    {
                        Day_4.EnableAura();
                    }
                    break;
                case 4:
                    Day_5.Init(item.Image, item.Rotation,daily.dailyReward[i].numberOfQuality,i < currentDays - 1);
                    if ((currentDays - 1) == i)
                    {
                        Day_5.EnableAura();
                    }
                    break;
                case 5:
                    Day_6.Init(item.Image, item.Rotation,daily.dailyReward[i].numberOfQuality,i < currentDays - 1);
                    if ((currentDays - 1) == i)
                    {
                        Day_6.EnableAura();
                    }
                    break;
                case 6:
                    Day_7.Init(item.Image, item.Rotation,daily.dailyReward[i].numberOfQuality,i < currentDays - 1);
                    if ((currentDays - 1) == i)
                    {
                        Day_7.EnableAura();
                    }
                    break;
            }
        }
        // IsWaiting stops a repeated Show from starting a second waiting coroutine. Outside the
        // two simulation scenes nothing here activates the dialog.
        if (!IsWaiting)
        {
            if (SceneManager.GetActiveScene().name == "State_Simulation" ||
                SceneManager.GetActiveScene().name == "State_Simulation_II")
            {
                // The coroutine runs on SimulationInstanceBehaviour because this dialog's parent
                // may still be inactive, and Unity cannot start coroutines on an inactive object.
                SimulationInstanceBehaviour.Instance.StartCoroutine(WaitingForShowing());
            }
        }
    }

    private bool IsWaiting = false;

    /// <summary>
    /// Activates the dialog only when nothing else is showing. It first waits frame by frame for
    /// the whatNew panel to close, then checks every two seconds until no dialog is registered and
    /// no chest is unlocking.
    /// </summary>
    IEnumerator WaitingForShowing()
    {
        // Undoes the fade-out from a previous claim so the calendar is visible again.
        groupController.alpha = 1;
        IsWaiting = true;
        while (SimulationInstanceBehaviour.Instance.whatNew.isActiveAndEnabled)
        {
            yield return null;
        }

        while (true)
        {
            // Polling stops once the instance is gone.
            if (SimulationInstanceBehaviour.Instance == null)
            {
                break;
            }
            
            if (AppManager.mCurrentActiveDialog == null && !SimulationInstanceBehaviour.Instance.isUnlockingChest)
            {
                // Taking the slot before enable() keeps other waiting popups from grabbing it; the
                // OnEnable triggered by activating the parent registers this dialog again.
                AppManager.mCurrentActiveDialog = this;
                AppManager.mCurrentActiveDialog.enable();
                break;
            }
            // Another path already made this the current dialog, so there is nothing left to do.
            if (AppManager.mCurrentActiveDialog == this)
            {
                break;
            }
            yield return new WaitForSeconds(2);
        }
        // The HUD is swapped only if the dialog actually became current, not when the loop ended
        // because the instance vanished.
        if (AppManager.mCurrentActiveDialog == this)
        {
            SimulationInstanceBehaviour.Instance.hideUI(false);
            SimulationInstanceBehaviour.Instance.ShowDisableHUD();
        }
    }

    /// <summary>
    /// The reward is read at index currentDays - 1, so with currentDays = 4 it grants
    /// daily.dailyReward[3].
    /// </summary>
    public void OnClaim()
    {
        if (!CanClaim) return;
        GetReward(daily.dailyReward[currentDays - 1].reward, daily.dailyReward[currentDays - 1].numberOfQuality);
        switch (currentDays)
        {
            case 1:
                onRecevie.Init(Day_1.GetImage(),Day_1.GetLocalRotation());
                // The calendar fades out over half a second while onRecevie shows the claimed
                // icon; that object later closes the dialog.
                groupController.DOFade(0, 0.5f);
                this.Day_1.DeActive();
                break;
            case 2:
                onRecevie.Init(Day_2.GetImage(),Day_2.GetLocalRotation());
                groupController.DOFade(0, 0.5f);
                this.Day_2.DeActive();
                break;
            case 3:
                onRecevie.Init(Day_3.GetImage(),Day_3.GetLocalRotation());
                groupController.DOFade(0, 0.5f);
                this.Day_3.DeActive();
                break;
            case 4:
                onRecevie.Init(Day_4.GetImage(),Day_4.GetLocalRotation());
                groupController.DOFade(0, 0.5f);
                this.Day_4.DeActive();
                break;
            case 5:
                onRecevie.Init(Day_5.GetImage(),Day_5.GetLocalRotation());
                groupController.DOFade(0, 0.5f);
                this.Day_5.DeActive();
                break;
            case 6:
                onRecevie.Init(Day_6.GetImage(),Day_6.GetLocalRotation());
                groupController.DOFade(0, 0.5f);
                this.Day_6.DeActive();
                break;
            case 7:
                onRecevie.Init(Day_7.GetImage(),Day_7.GetLocalRotation());
                groupController.DOFade(0, 0.5f);
                this.Day_7.DeActive();
                break;
        }

        // Rollover example: claiming day 7 of week 3 saves day 1 of week 4. A week beyond MaxWeek
        // stops the calendar in later Show calls.
        currentDays++;
        if (currentDays > 7)
        {
            currentDays = 1;
            currentWeeak++;
        }

        // The next claim opens at GameUtils' tomorrow time, and the data is saved at once so the
        // claim persists across a restart.
        PlayerDataManager.Instance.Current.LastDayReceive = GameUtils.getTomorrowTimeSecond();
        PlayerDataManager.Instance.Current.currentDay = currentDays;
        PlayerDataManager.Instance.Current.currentWeek = currentWeeak;
        PlayerDataManager.Instance.Save();
        CanClaim = false;
        // Records the moment of the claim under the TimePushDaily preference key.
        PlayerPrefs.SetInt("TimePushDaily", GameUtils.getCurrentTimeSecondLocalTime());
    }

    protected System.Action OnClosed;

    /// <summary>
    /// Runs on resume (pause is false) to recheck whether a claim became due while the app was in
    /// the background, reusing the last OnClosed callback.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause == true) return;
        ReActive(OnClosed);
    }

    /// <summary>
    /// While a waiting coroutine is active this does nothing, not even call the callback. Otherwise
    /// it stores OnClosed, which later fires from disable or an early exit in Show, and calls it at
    /// once when no claim is due.
    /// </summary>
    public void ReActive(System.Action OnClosed = null)
    {
        if (IsWaiting) return;
        if (PlayerDataManager.Instance.Current.LastDayReceive <= GameUtils.getCurrentTimeSecondLocalTime())
        {
            CanClaim = true;
        }
        else
        {
            CanClaim = false;
        }
        this.OnClosed = OnClosed;
        if (CanClaim == true)
        {
            Show();
        }
        else
        {
            if (null != this.OnClosed) this.OnClosed();
        }
    }

    /// <summary>
    /// Maps each reward to a grant routine with the item's category and id. None grants nothing,
    /// and only the counted rewards use numberOfQuality.
    /// </summary>
    void GetReward(Reward param, int numberOfQuality = 0)
    {
        switch (param)
        {
            case Reward.None:
                break;
            case Reward.PoliceSunglasses: // Police Sunglasses
                SetRewardClothes("Face", "HunterGlasses");
                break;
            case Reward.PirateCoat: // Pirate Coat
                SetRewardClothes("Shirt", "Pirates");
                break;
            case Reward.Diamonds: // Diamond
                SetRewardAnother("Diamond", numberOfQuality);
                break;
            case Reward.Coins: // Coin
                SetRewardAnother("Coin", numberOfQuality);
                break;
            case Reward.BeachBall: // Beach Ball
                SetRewardToys("BeachBall");
                break;
            case Reward.DogPaw:
                SetRewardAnother("DogPaw", numberOfQuality);
                break;
            case Reward.Antlers: // Antlers
                SetRewardClothes("Hat", "HornReindeer");
                break;
            case Reward.PurpleGlass: // Purple Glass
                SetRewardClothes("Face", "PurpleGlasses");
                break;
            case Reward.DogGallop:
                SetRewardAnother("DogGallop", numberOfQuality);
                break;
            case Reward.RobotSquirrel: // Robot Squirrel
                SetRewardToys("MachineMouse");
                break;
            case Reward.DogCharms: // Charm
                SetRewardAnother("DogCharm", numberOfQuality);
                break;
            case Reward.Ushanka: // Ushanka
                SetRewardClothes("Hat", "WinterHat");
                break;
            case Reward.SpringBoard: // Spring Board
                SetRewardToys("Trampoline");
                break;
            case Reward.Food:
                SetRewardAnother("Food", numberOfQuality);
                break;
            case Reward.Fireworks:
                SetRewardToys("Firework");
                break;
            case Reward.CurlyHair:
                SetRewardClothes("Hat", "CurlyHair");
                break;
            case Reward.Chili:
                SetRewardToys("chili");
                break;
            case Reward.Crown:
                SetRewardClothes("Hat","Crown");
                break;
            case Reward.CorgiDogs:
                SetRewardsDogs("Corgi");
                break;
            case Reward.PoodleDogs:
                SetRewardsDogs("Poodle");
                break;
        }
    }

    /// <summary>
    /// Adds one dog of the given id to the item panel, bumps the inventory counter and reloads the
    /// dog book.
    /// </summary>
    private void SetRewardsDogs(string idDogs)
    {
        var dog = new DogProperties(idDogs);
        PanelItemBehaviour.Instance.returnCatToPanel(dog, false);
        PanelItemBehaviour.Instance.UpdareFeatureItems();
        GameModel.AddNewItemToInventory(1);
        SimulationInstanceBehaviour.Instance.ReloadDogBook();
    }

    /// <summary>
    /// Grants one clothing item of the given category to the item panel and refreshes the coin,
    /// diamond and panel item counts.
    /// </summary>
    private void SetRewardClothes(string TypeItem, string idItem)
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        int ID = -1;
        stringBuilder.Append("Shop").Append(TypeItem).Append(".").Append(idItem);
        ID = GameModel.Instance.analyticClothesID.IndexOf(stringBuilder.ToString()) + 1;
        SimulationInstanceBehaviour.Instance.UpdateCoinAndDiamond(true);
        PanelItemBehaviour.Instance.returnClothToPanel(TypeItem, idItem,true);
        PanelItemBehaviour.Instance.scrollRect.updateNumOfItem();
    }
    /// <summary>
    /// Toys count toward numOfClothesHasBought and add one bought item, one inventory entry and a
    /// notice effect for that id.
    /// </summary>
    private void SetRewardToys(string idItem)
    {
        PlayerDataManager.Instance.Current.numOfClothesHasBought++;
        PanelItemBehaviour.Instance.UpdateBoughtItem(idItem, 1);
        GameModel.AddNewItemToInventory(1);
        GameModel.addListEffectNotice(idItem);
        SimulationInstanceBehaviour.Instance.UpdateCoinAndDiamond(true);
        PanelItemBehaviour.Instance.scrollRect.updateNumOfItem();
        PanelItemBehaviour.Instance.UpdareFeatureItems();
    }
    private void SetRewardAnother(string typeItem, int numberOfQuality)
    {
        // Amounts below 2 are raised to 1, so a configured 0 or a negative number still grants
        // exactly one.
        if( numberOfQuality < 2 )
            numberOfQuality = 1;
        switch (typeItem)
        {
            case "Coin":
                PlayerDataManager.Instance.Current.coin += numberOfQuality;
                SimulationInstanceBehaviour.Instance.UpdateCoinAndDiamond(true);
                SimulationInstanceBehaviour.Instance.ShowCoinFlyEffect(this.transform.position,5,1,"top",10);
                break;

            case "Diamond":
                PlayerDataManager.Instance.Current.diamond += numberOfQuality;
                SimulationInstanceBehaviour.Instance.UpdateCoinAndDiamond(true);
                SimulationInstanceBehaviour.Instance.ShowDiamondFlyEffect(this.transform.position,5,1,"top",10);
                break;
            case "DogCharm":
                PlayerDataManager.Instance.Current.dogCharm += numberOfQuality;
                SimulationInstanceBehaviour.Instance.dialogMission.dogMissionItem.ShowNotification();
                SimulationInstanceBehaviour.Instance.ShowDogCharmFlyEffect(this.transform.position,5,1,"top",10);
                // Invoked by name, so the string must match the method name for the notification
                // to hide 2.5 seconds later.
                Invoke("CloseDogMissionNotification",2.5f);
                break;
            case "DogPaw":
                PlayerDataManager.Instance.Current.powerupbreak += numberOfQuality;
                break;
            case "DogGallop":
                PlayerDataManager.Instance.Current.powerupclear += numberOfQuality;
                break;
            case "Food":
                PlayerDataManager.Instance.Current.fish += numberOfQuality;
                // The bowl display receives the new total, not the amount added.
                SimulationInstanceBehaviour.Instance.foodBowl.UpdateFoodNumber(PlayerDataManager.Instance.Current.fish);
                break;
        }
    }
    /// <summary>
    /// The calendar's closing path: it deactivates the parent and clears IsWaiting so ReActive
    /// works again. It restores the main UI unless the mission dialog is receiving dogs, frees the
    /// current-dialog slot and fires OnClosed.
    /// </summary>
    public override void disable()
    {
        base.disable();
        IsWaiting = false;
        if (SimulationInstanceBehaviour.Instance.dialogMission.dogMissionItem.IsReceiveDogs == false)
        {
            SimulationInstanceBehaviour.Instance.showUI();
        }
        if (AppManager.mCurrentActiveDialog == this)
        {
            AppManager.mCurrentActiveDialog = null;
        }

        if (null != OnClosed) OnClosed();
    }

    /// <summary>
    /// Target of the delayed Invoke in SetRewardAnother.
    /// </summary>
    protected void CloseDogMissionNotification()
    {
        SimulationInstanceBehaviour.Instance.dialogMission.dogMissionItem.HideNotification();
    }
}
