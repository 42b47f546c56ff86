/*
 * Shows the weekly rating reward dialog and grants its rewards. Start creates the reward list and
 * calls UpdateUI half a second later. UpdateUI asks the rating controller how many missions were
 * completed, marks those slots, collects their rewards, fills the achievement text and resizes the
 * panel. OnEnable sets the localized texts and fonts. Claiming or closing adds every collected
 * reward to the current player data. When the hide finishes, it either spawns a receiver dialog
 * that shows the rewards or resets the weekly rating, and then destroys the dialog's parent
 * object.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DialogRatingRewardController : Dialog
{
    [Space(10)]
    public DialogRatingRewardReceiver rewardReceiverPrefab;
    public RatingRewardController ratingRewardController;
    [Space]
  
    [Header("UI")]
    public Image[] listImageCancel;
    [Space]
    public Text txtTryHard;
    public Text txtTotalVisitor;
    public Text txtAchievements;
    public Text txtClaimButton;
    public RectTransform achievementHolder;
    public RectTransform dialogPanel;
    /// <summary>
    /// Both values are full sizeDelta targets for dialogPanel, tweened over 0.2 seconds. UpdateUI
    /// picks one depending on whether any weekly achievement exists.
    /// </summary>
    public Vector2 sizeYWithAchievement;
    public Vector2 sizeYWithOutAchievement;
  
    /// <summary>
    /// Filled only by UpdateUI. If the player claims before the delayed UpdateUI has run, the list
    /// is still empty, so nothing is granted and the reset branch runs.
    /// </summary>
    private List<RatingReward> listReward;

    public Text Title;
    public Text AchivementsReward;

    void Start()
    {
        listReward = new List<RatingReward>();
        // The call is delayed by name and runs once, half a second after Start.
        Invoke("UpdateUI", 0.5f);
    }
    public void UpdateUI()
    {
        ratingRewardController.Setup();
        int total = ratingRewardController.GetTotalMissionComplete();
        // A cancel image is hidden for each completed slot and stays visible for the rest. With 3
        // images and total 2, images 0 and 1 are hidden, image 2 is shown, and rewards 0 and 1 are
        // collected.
        for (int i = 0; i < listImageCancel.Length; i++)
        {

            if (i < total)
            {
                listImageCancel[i].gameObject.SetActive(false);
                // Assumes the controller's listRewardHolder has at least total entries.
                listReward.Add(ratingRewardController.listRewardHolder[i].reward);
            }
            else
            {
                listImageCancel[i].gameObject.SetActive(true);
            }
    }
        // This rebuilds the same string that OnEnable already set, after the rating controller has
        // been set up.
        txtAchievements.text = GetWeeklyAchievementString();
        if (HaveAchievement())
        {
            achievementHolder.gameObject.SetActive(true);
            dialogPanel.DOSizeDelta(sizeYWithAchievement, 0.2f);
        }
        else
        {
            achievementHolder.gameObject.SetActive(false);
            dialogPanel.DOSizeDelta(sizeYWithOutAchievement, 0.2f);
        }

        // With no completed missions, the button text becomes the plain OK text, replacing the
        // claim text set in OnEnable.
        if (total <= 0)
        {
            txtClaimButton.text = Singleton<GameText>.Instance.TEXT_DIALOG_OKIE;
            // The try-hard line appears only when there are no completed missions and no
            // achievements. The achievement holder's state was set just above, so this check must
            // come after it.
            txtTryHard.gameObject.SetActive(!achievementHolder.gameObject.activeSelf);
        }
        else
        {
            txtTryHard.gameObject.SetActive(false);
        }
        // The visitor count is the number of entries in the review list held by FirebaseManager.
        txtTotalVisitor.text = string.Format("{0} {1}", Singleton<FirebaseManager>.Instance.listVisitorReview.Count.ToString(), Singleton<GameText>.Instance.TEXT_TITLE_VISITORS);
    }

    /// <summary>
    /// Runs before the delayed UpdateUI. It sets the claim text here, which UpdateUI may later
    /// replace.
    /// </summary>
    void OnEnable()
    {
        Title.text = SmartLocalization.LanguageManager.Instance.GetTextValue("TEXT_LAST_WEEK_REWARD");
        Title.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);

        AchivementsReward.text = SmartLocalization.LanguageManager.Instance.GetTextValue("TEXT_LAST_WEEK_ACHIEVEMENT");
        AchivementsReward.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);


        //Text
        txtTotalVisitor.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);

        txtTryHard.text = SmartLocalization.LanguageManager.Instance.GetTextValue("TEXT_TRY_HARD_THIS_WEEK");
        txtTryHard.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);

        txtTotalVisitor.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        txtAchievements.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        txtAchievements.text = GetWeeklyAchievementString();
        txtClaimButton.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        txtClaimButton.text = Singleton<GameText>.Instance.TEXT_PREFAB_DAILY_REWARD_CLAIM;
    }
    /// <summary>
    /// Builds the dog from its id, puts it back in the item panel, and refreshes the panel's item
    /// count and the dog book.
    /// </summary>
    void SaveDogData(string id)
    {
        DogProperties dogInfo = new DogProperties(id);
        PanelItemBehaviour.Instance.returnCatToPanel(dogInfo, true);
        PanelItemBehaviour.Instance.scrollRect.updateNumOfItem();
        SimulationInstanceBehaviour.Instance.ReloadDogBook();
    }
    void SaveChest(int star)
    {
        if (PlayerDataManager.Instance.Current.listChestCanOpen == null)
        {
            PlayerDataManager.Instance.Current.listChestCanOpen = new List<ChestInfo>();
        }
        // The chest list is created on first use. Each call appends one chest, with both
        // constructor arguments set to the star value.
        PlayerDataManager.Instance.Current.listChestCanOpen.Add(new ChestInfo(star, star));
    }
    /// <summary>
    /// Coin, Diamond and Food add the reward's quantity. Each chest type ignores quantity and adds
    /// exactly one chest of its star level. Dog uses dogType. Any other type changes nothing.
    /// </summary>
    public void ReceiveReward(RatingReward reward)
    {
        switch (reward.rewardType)
        {
            case RatingRewardType.Coin:
                PlayerDataManager.Instance.Current.coin += reward.quantity;
                break;
            case RatingRewardType.Diamond:
                PlayerDataManager.Instance.Current.diamond += reward.quantity;
                break;
            case RatingRewardType.Chest1:
                SaveChest(1);
                break;
            case RatingRewardType.Chest2:
                SaveChest(2);
                break;
            case RatingRewardType.Chest3:
                SaveChest(3);
                break;
            case RatingRewardType.Chest4:
                SaveChest(4);
                break;
            case RatingRewardType.Chest5:
                SaveChest(5);
                break;
            case RatingRewardType.Food:
                PlayerDataManager.Instance.Current.fish += reward.quantity;
                break;
            case RatingRewardType.Dog:
                SaveDogData(reward.dogType);
                break;
        }
    }
    public void OnTouchClaimButton()
    {
        // Rewards are added to player data before the dialog starts hiding, so they are granted
        // even if the hide callback never runs.
        for (int i = 0; i < listReward.Count; i++)
        {
            ReceiveReward(listReward[i]);
        }

        hideWithAction(() => 
        {
            // The receiver dialog is spawned only when there are rewards to show. Otherwise the
            // weekly rating is reset right here.
            if (listReward.Count > 0)
            {
                DialogRatingRewardReceiver rw = Instantiate(rewardReceiverPrefab) as DialogRatingRewardReceiver;
                rw.LoadReward(listReward);
            }
            else
            {
                //reset thời gian rating;
                Singleton<DialogVisitorAndFriendController>.Instance.ResetWeeklyEventRating(false);
            }
            // The dialog lives under a parent object, and removing that parent removes the whole
            // dialog.
            Destroy(transform.parent.gameObject);
        });
        // This runs as soon as the hide starts, before its callback. It reports the number of
        // rewards claimed along with the level, total rating and visitor count.
        AnalyticManager.Instance.SetClaimWeeklyRewardEvent(PlayerDataManager.Instance.Current.Level, listReward.Count, PlayerDataManager.Instance.Current.totalRating, FirebaseManager.Instance.listVisitorReview.Count);
       
    }

    /// <summary>
    /// Closing takes the same path as claiming, so the collected rewards are granted either way.
    /// </summary>
    public override void OnTouchCloseButton()
    {
        OnTouchClaimButton();
    }

    /// <summary>
    /// Builds up to four "+ " lines: level reached, dogs adopted, land unlocked and puzzles solved.
    /// A count of exactly 1 uses a singular text with no number. For example, level 5, one dog, no
    /// land and 3 puzzles give three lines. Lines t, a and b each end with a newline, while c is
    /// appended without one.
    /// </summary>
    string GetWeeklyAchievementString()
    {
        string t = string.Empty;
        string a = string.Empty;
        string b = string.Empty;
        string c = string.Empty;

        if (PlayerDataManager.Instance.Current.levelReachInWeek > 0)
        {
            t = string.Format("+ {0}", string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("TEXT_REACH_LEVEL"), PlayerDataManager.Instance.Current.levelReachInWeek));
        }

        if (PlayerDataManager.Instance.Current.newDogInWeek > 1)
        {
            a = string.Format("+ {0}", string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("TEXT_ADOPT_NEW_DOGS"), PlayerDataManager.Instance.Current.newDogInWeek));
        }
        else if (PlayerDataManager.Instance.Current.newDogInWeek == 1)
        {
            a = string.Format("+ {0}", SmartLocalization.LanguageManager.Instance.GetTextValue("TEXT_ADOPT_1_DOG"));
        }

        if (!string.IsNullOrEmpty(PlayerDataManager.Instance.Current.newLandInWeek))
        {
            b = string.Format("+ {0}", string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("TEXT_UNLOCK_NEW_LAND"), PlayerDataManager.Instance.Current.newLandInWeek));
        }

        if (PlayerDataManager.Instance.Current.puzzleSolvedInWeek > 1)
        {
            c = string.Format("+ {0}", string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("TEXT_SOLVED_PUZZLES"), PlayerDataManager.Instance.Current.puzzleSolvedInWeek));
        }
        else if (PlayerDataManager.Instance.Current.puzzleSolvedInWeek == 1)
        {
            c = string.Format("+ {0}", SmartLocalization.LanguageManager.Instance.GetTextValue("TEXT_SOLVED_PUZZLE"));
        }
        // When there is no level line, t stays empty, so the first line added does not start with
        // a newline.
        if (!string.IsNullOrEmpty(t)) {
            t += "\n";
        }
        if (!string.IsNullOrEmpty(a))
        {
            t = t + a + "\n";
        }
        if (!string.IsNullOrEmpty(b))
        {
            t = t + b + "\n";
        }
        if (!string.IsNullOrEmpty(c))
        {
            t += c;
        }
        return t.ToString();
    }
    /// <summary>
    /// Returns false only when level and dog count are both 0, the land string is null or empty,
    /// and puzzles are 0.
    /// </summary>
    bool HaveAchievement()
    {
        if(PlayerDataManager.Instance.Current.levelReachInWeek == 0 && PlayerDataManager.Instance.Current.newDogInWeek == 0 && string.IsNullOrEmpty(PlayerDataManager.Instance.Current.newLandInWeek) && PlayerDataManager.Instance.Current.puzzleSolvedInWeek == 0) {
            return false;
        }
        return true;
    }
}
