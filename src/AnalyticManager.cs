/*
 * Sends gameplay, economy and social telemetry to the DeltaDNA SDK, and uses that SDK's engagement
 * requests to pick A/B configuration and to show update announcements. Start calls InitDDNA, which
 * starts the SDK and creates the offer manager; the offer methods forward to that manager, so they
 * depend on Start having run. Each Set and Send event method reads the same
 * GameSetting.Instance.AllowTrack flag and the editor check, and returns early when either blocks
 * tracking. The Engage and CheckUpdate methods first check that DDNA.Instance.HasStarted. Their
 * callbacks then call GameModel loaders or the CheckUpdateAvailable popup, depending on values
 * read from the response's parameters dictionary.
 */
using System;
using System.Collections.Generic;
using DeltaDNA;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Manage all the analytics for our game
/// 
/// #################### README #####################
/// The DDNA document was here https://docs.delta-dna.net/docs/welcome
/// </summary>
public class AnalyticManager : Singleton<AnalyticManager>
{
    /// <summary>
    /// Passed to StartSDK together with COLLECT_URL and ENGAGE_URL in InitDDNA.
    /// </summary>
    public const string ENVIRONMENT_KEY = "YOUR_DDNA_ENVIRONMENT_KEY";
    public const string COLLECT_URL = "https://collectYOUR_APP_ID.deltadna.net/collect/api";
    public const string ENGAGE_URL = "https://engageYOUR_APP_ID.deltadna.net";

    /// <summary>
    /// Assigned only in InitDDNA. EngageOffer, CheckCurrentOffer and IsLocalOffer dereference it,
    /// so calling them before Start has run throws a NullReferenceException.
    /// </summary>
    private DDNAOfferManager _offerManager;
    
    public int step;
    /// <summary>
    /// Holds whatever GameUtils.getCurrentTimeSecond returned when Awake ran, so it is set before
    /// Start starts the SDK.
    /// </summary>
    public int startTime;

    /// <summary>
    /// Starts the SDK and records one package event. The push notification handlers are attached
    /// before RegisterForPushNotifications, so callbacks raised during registration already reach
    /// them. StartSDK runs before the offer manager is created and before the first event is
    /// recorded.
    /// </summary>
    public void InitDDNA()
    {
        Debug.Log("InitDDNA================================================");
        DDNA.Instance.SetLoggingLevel(DeltaDNA.Logger.Level.DEBUG);
        DDNA.Instance.ClientVersion = Version.strVersionNumber;
        DDNA.Instance.AndroidNotifications.OnDidRegisterForPushNotifications +=
            (string n) => { /* PUSH NOTIFICATION REGISTERED */ };
        DDNA.Instance.AndroidNotifications.OnDidFailToRegisterForPushNotifications +=
            (string n) => { /* PUSH NOTIFICATION REGISTERED FAILED */ };
        DDNA.Instance.AndroidNotifications.OnDidReceivePushNotification +=
            (string n) => { /* PUSH NOTIFICATION RECEIVED */ };
        DDNA.Instance.AndroidNotifications.OnDidLaunchWithPushNotification +=
            (string n) => { /* PUSH NOTIFICATION LAUNCHED */ };
        // Registers for Android push notifications, passing false as the SDK's flag argument.
        DDNA.Instance.AndroidNotifications.RegisterForPushNotifications(false);
        DDNA.Instance.StartSDK(AnalyticManager.ENVIRONMENT_KEY,
            AnalyticManager.COLLECT_URL,
            AnalyticManager.ENGAGE_URL);
        _offerManager = new DDNAOfferManager();

        // This event is recorded even when AllowTrack is false or the game runs in the editor,
        // because it does not use the guard that every later event method checks.
        GameEvent levelOfUserBuilder = new GameEvent("fd_packageName")
                .AddParam("packageName", Application.identifier);
        DDNA.Instance.RecordEvent(levelOfUserBuilder);

        Debug.Log(DDNA.Instance.UserID);
    }

    /// <summary>
    /// Returns the SDK's current user ID and does not check HasStarted first.
    /// </summary>
    public string GetDDNAUserID()
    {
        return DDNA.Instance.UserID;
    }

    /// <summary>
    /// Runs the singleton base setup first, then takes the start time. Unity calls Awake before
    /// Start, so startTime is set before the SDK is initialised.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        startTime = GameUtils.getCurrentTimeSecond();
    }

    /// <summary>
    /// The SDK is started here rather than in Awake, so it runs after the singleton's Awake setup.
    /// </summary>
    private void Start()
    {
        InitDDNA();
    }

    /// <summary>
    /// Records a premium-currency purchase as a DeltaDNA Transaction. The first Product holds the
    /// received diamonds (amount) and the second holds the real-money cost (currencyCode, cost).
    /// Each default argument is an empty string or zero, so a bare call still builds an event.
    /// </summary>
    public void SetTransaction(string name = "", int amount = 0, string currencyCode = "", int cost = 0,
        string transactionID = "",
        string transactionReceipt = "", string signature = "")
    {
        // Shared guard: when tracking is disabled or the code runs inside the editor, nothing is
        // built or sent.
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        Transaction builder = new Transaction(name,
            "PURCHASE",
            new Product()
                .AddItem("Diamonds", "Premium Currency", amount),
            new Product()
                .SetRealCurrency(currencyCode, cost))
            .SetServer("GOOGLE");

        // The signature parameter is added only when it has text. A null or empty value leaves it
        // out instead of sending a blank field.
        if (!string.IsNullOrEmpty(signature))
        {
            builder.AddParam("transactionReceiptSignature", signature);
        }

        // The six player-state fields are read from PlayerDataManager.Instance.Current when the
        // call happens, so the event shows balances as they are at that moment. This requires
        // Current to be non-null.
        builder.AddParam("levelOfUser", PlayerDataManager.Instance.Current.Level);
        builder.AddParam("dogsOwned", PlayerDataManager.Instance.Current.totalcats);
        builder.AddParam("coinLeft", PlayerDataManager.Instance.Current.coin);
        builder.AddParam("diamondLeft", PlayerDataManager.Instance.Current.diamond);
        builder.AddParam("totalWins", PlayerDataManager.Instance.Current.TotalWins);
        builder.AddParam("totalLosses", PlayerDataManager.Instance.Current.TotalLoss);
        // As with the signature, the receipt is attached only when it has text.
        if (!string.IsNullOrEmpty(transactionReceipt))
        {
            builder.SetReceipt(transactionReceipt);
        }

        DDNA.Instance.RecordEvent(builder);
    }

    /// <summary>
    /// The step parameter shadows the public step field, so this method sends only its argument and
    /// leaves the field unchanged.
    /// </summary>
    public void SetTutorialEvent(int step)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent tutorialBuilder = new GameEvent("fd_tutorial").AddParam("tutorialStep", step);
        DDNA.Instance.RecordEvent(tutorialBuilder);
    }

    public void SetLevelUpEvent(int level)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent levelOfUserBuilder = new GameEvent("fd_levelUp").AddParam("levelOfUser", level);
        DDNA.Instance.RecordEvent(levelOfUserBuilder);
    }

    /// <summary>
    /// Copies every entry of data.ToDictionary() into the event as a separate parameter, so keys
    /// and values pass through unchanged. An empty dictionary still records an event with no custom
    /// parameters.
    /// </summary>
    public void SetMathThreeGameEndEvent(InGameAnalyticsProp data)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;
        var dataDic = data.ToDictionary();
        var levelOfUserBuilder = new GameEvent("fd_match3GameEnd");

        foreach (var item in dataDic)
        {
            levelOfUserBuilder.AddParam(item.Key, item.Value);
        }

        DDNA.Instance.RecordEvent(levelOfUserBuilder);
    }

    /// <summary>
    /// resultOfDialog is encoded as 1 when isRating is true and 2 when it is false. The current
    /// version string is added from Version.strVersionNumber.
    /// </summary>
    public void SetRatingEvent(string decisionPoint, bool isRating)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent levelOfUserBuilder = new GameEvent("fd_userRating")
            .AddParam("ratingDecisionPoint", decisionPoint)
            .AddParam("currentVersion", Version.strVersionNumber)
            .AddParam("resultOfDialog", isRating ? 1 : 2);
        DDNA.Instance.RecordEvent(levelOfUserBuilder);
    }

    /// <summary>
    /// A null or empty source is replaced with "DIRECT" before sending. For example, passing ""
    /// records coinPurchaseSource = "DIRECT".
    /// </summary>
    public void SetCoinPurchasedEvent(string type, int level, string source, string gardenName)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        if (string.IsNullOrEmpty(source))
        {
            source = "DIRECT";
        }

        GameEvent levelOfUserBuilder = new GameEvent("fd_coinPurchase")
                .AddParam("coinPurchaseType", type)
                .AddParam("levelOfUser", level)
                .AddParam("coinPurchaseSource", source)
                .AddParam("gardenName", gardenName)
            ;

        DDNA.Instance.RecordEvent(levelOfUserBuilder);
    }

    /// <summary>
    /// puName defaults to "NONE" when the caller does not supply one.
    /// </summary>
    public void SetInAppPurchasedEvent(string type, int level, string source, string gardenName, string puName = "NONE")
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent levelOfUserBuilder = new GameEvent("fd_inAppPurchase")
                .AddParam("typeOfIAP", type)
                .AddParam("levelOfUser", level)
                .AddParam("sourceIAP", source)
                .AddParam("gardenName", gardenName)
                .AddParam("puName", puName)
            ;
        DDNA.Instance.RecordEvent(levelOfUserBuilder);
    }

    /// <summary>
    /// Coin and diamond costs are sent as separate integer parameters, so a purchase can report
    /// both at once.
    /// </summary>
    public void SetClothesShopPurchasedEvent(string name, int level, int coinCost, int diamondCost)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        var levelOfUserBuilder = new GameEvent("fd_clothesShopPurchase")
            .AddParam("shopItemName", name)
            .AddParam("levelOfUser", level)
            .AddParam("coinCost", coinCost)
            .AddParam("diamondCost", diamondCost);
        DDNA.Instance.RecordEvent(levelOfUserBuilder);
    }

    public void SetRewardAdsPlayEvent(string source)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent levelOfUserBuilder = new GameEvent("fd_rewardedAds")
            .AddParam("rewardedAdsSource", source);
        DDNA.Instance.RecordEvent(levelOfUserBuilder);
    }

    public void SetAlbumTapEvent()
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent levelOfUserBuilder = new GameEvent("fd_albumTap");
        DDNA.Instance.RecordEvent(levelOfUserBuilder);
    }

    public void SetSharePhotoEvent(string action)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent levelOfUserBuilder = new GameEvent("fd_sharePhoto")
            .AddParam("sharePhotoAction", action);
        DDNA.Instance.RecordEvent(levelOfUserBuilder);
    }

    public void SetExtendGardenEvent(string gardenName)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        // The level is read from the current player data rather than passed in by the caller.
        GameEvent builder = new GameEvent("fd_extendSpace")
            .AddParam("gardenName", gardenName)
            .AddParam("levelOfUser", PlayerDataManager.Instance.Current.Level);
        DDNA.Instance.RecordEvent(builder);
    }

    /// <summary>
    /// The level is taken from PlayerDataManager, and puName defaults to "NONE".
    /// </summary>
    public void SetDiamondUseEvent(int number, string source, string gardenName, string shopItemName,
        string puName = "NONE")
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent levelOfUserBuilder = new GameEvent("fd_diamondUsed")
            .AddParam("shopItemName", shopItemName)
            .AddParam("diamondUsedNumber", number)
            .AddParam("levelOfUser", PlayerDataManager.Instance.Current.Level)
            .AddParam("diamondUsedSource", source)
            .AddParam("puName", puName);
        DDNA.Instance.RecordEvent(levelOfUserBuilder);
    }

    /// <summary>
    /// The gardenName parameter is filled from GetCurrentGardenName, which maps the active garden's
    /// index to a label.
    /// </summary>
    public void SetCoinUseEvent(int number, string items, string context, string gardenName = "")
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent builder = new GameEvent("fd_coinUse")
            .AddParam("coinUsedNumber", number)
            .AddParam("shopItemName", items)
            .AddParam("coinUsedContext", context)
            .AddParam("gardenName", GetCurrentGardenName());
        DDNA.Instance.RecordEvent(builder);
    }

    public void SetGetSocialEvent(string eventType)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent levelOfUserBuilder = new GameEvent("fd_getSocialEvent")
            .AddParam("getSocialEventType", eventType);
        DDNA.Instance.RecordEvent(levelOfUserBuilder);
    }

    public void SetSessionAcount(string notifyType = "None", string notifyString = "None")
    {
    }

    public void SetShopTapEvent()
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent levelOfUserBuilder = new GameEvent("fd_shopTap")
            .AddParam("levelOfUser", PlayerDataManager.Instance.Current.Level);
        DDNA.Instance.RecordEvent(levelOfUserBuilder);
    }

    /// <summary>
    /// Records how player data was recovered. The label is taken as given and not checked.
    /// </summary>
    public void SetFailedLoadPlayerDataEvent(string recoveryMethod)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent levelOfUserBuilder = new GameEvent("fd_dataRecovery")
            .AddParam("recoveryMethod", recoveryMethod);
        DDNA.Instance.RecordEvent(levelOfUserBuilder);
    }

    public void SetAskFriendsEvent(string range)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent levelOfUserBuilder = new GameEvent("fd_sendRequest")
            .AddParam("rangeOfFriends", range)
            .AddParam("levelOfUser", PlayerDataManager.Instance.Current.Level);
        DDNA.Instance.RecordEvent(levelOfUserBuilder);
    }

    public void SetSendFishEvent()
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent levelOfUserBuilder = new GameEvent("fd_giveFish")
            .AddParam("levelOfUser", PlayerDataManager.Instance.Current.Level);
        DDNA.Instance.RecordEvent(levelOfUserBuilder);
    }

    public void SetClaimFishEvent()
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent levelOfUserBuilder = new GameEvent("fd_receiveFish")
            .AddParam("levelOfUser", PlayerDataManager.Instance.Current.Level);
        DDNA.Instance.RecordEvent(levelOfUserBuilder);
    }

    public void SetTapMailEvent()
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent builder = new GameEvent("fd_tapMail")
            .AddParam("levelOfUser", PlayerDataManager.Instance.Current.Level);
        DDNA.Instance.RecordEvent(builder);
    }
    
    public void SetBuyOnCatShop(string dogName)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent builder = new GameEvent("fd_buyCats")
            .AddParam("nameOfDog", dogName);
        DDNA.Instance.RecordEvent(builder);
    }
    
    public void SetBuyOnToyShop(string nameOfToy)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent builder = new GameEvent("fd_buyToys")
            .AddParam("nameOfToy", nameOfToy);
        DDNA.Instance.RecordEvent(builder);
    }

    /// <summary>
    /// WING is set to 4 explicitly, so the values are HEAD = 0, FACE = 1, NECK = 2 and WING = 4,
    /// and no member has the value 3.
    /// </summary>
    public enum ShopTap
    {
        HEAD,
        FACE,
        NECK,
        WING = 4,
    }

    /// <summary>
    /// The level is sent as a prefixed string rather than a number. For example, userLevel 7
    /// becomes "LEVEL_7".
    /// </summary>
    public void SetBuyOfferEvents(int userLevel, int userDiamonds, int userCoins,
        string offerName)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent builder = new GameEvent("fd_timeLimitedOffer")
            .AddParam("levelOfUser", "LEVEL_" + userLevel)
            .AddParam("currentDiamonds", userDiamonds)
            .AddParam("currentCoins", userCoins)
            .AddParam("offerName", offerName);
        DDNA.Instance.RecordEvent(builder);
    }

    public void SetOfferConversionEvents(string offerName)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent builder = new GameEvent("fd_offerConversion")
            .AddParam("offerName", offerName);
        DDNA.Instance.RecordEvent(builder);
    }

    public void SetMoreLivesEvents(string typeOfMoreLives, int diamondUsedNumber)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent builder = new GameEvent("fd_moreLives")
            .AddParam("diamondUsedNumber", diamondUsedNumber)
            .AddParam("typeOfMoreLives", typeOfMoreLives);
        DDNA.Instance.RecordEvent(builder);
    }


    /// <summary>
    /// Leaves without recording anything when missionID is null or empty, even after the tracking
    /// guard has passed.
    /// </summary>
    public void SetDailyMissionResultEvents(bool dailyMissionResult, string missionID)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        // This check runs after the tracking guard, so an empty missionID is dropped silently
        // whether tracking is on or off.
        if (string.IsNullOrEmpty(missionID)) return;
        GameEvent builder = new GameEvent("fd_dailyMissionCompleted")
            .AddParam("dailyMissionResult", dailyMissionResult)
            .AddParam("missionID", missionID);
        DDNA.Instance.RecordEvent(builder);
    }

    /// <summary>
    /// Like the daily mission event, this requires a non-empty missionID. It adds the current
    /// player level from PlayerDataManager.
    /// </summary>
    public void SetCampaignMissionCompletedEvents(string missionID)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;
        if (string.IsNullOrEmpty(missionID)) return;
        GameEvent builder = new GameEvent("fd_campaignMissionCompleted")
            .AddParam("levelOfUser", PlayerDataManager.Instance.Current.Level)
            .AddParam("missionID", missionID);
        DDNA.Instance.RecordEvent(builder);
    }

    public void SetBuildDecorationEvents(string decorationID)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent builder = new GameEvent("fd_buildDecoration")
            .AddParam("levelOfUser", PlayerDataManager.Instance.Current.Level)
            .AddParam("decorationID", decorationID);
        DDNA.Instance.RecordEvent(builder);
    }

    public void SetUnlockGardenEvents(string gardenName)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent builder = new GameEvent("fd_spaceUnlocked")
            .AddParam("gardenName", gardenName);
        DDNA.Instance.RecordEvent(builder);
    }

    /// <summary>
    /// Asks for a launch announcement only when the persisted "OnLaunch" key is still 0 and the
    /// basic tutorial is finished. The key is then set to 1, and this method never resets it.
    /// </summary>
    public void CheckUpdateOnLauch()
    {
        if (PlayerPrefs.GetInt("OnLaunch", 0) == 0 && PlayerDataManager.Instance.Current.IsFinishBasicTutorial)
        {
            CheckUpdate("checkForNewAnnouncementOnGameLaunch");

            // The flag is written after CheckUpdate returns, not when the engagement response
            // arrives. It is therefore set even if the SDK had not started and no request went
            // out.
            PlayerPrefs.SetInt("OnLaunch", 1);
        }
    }

    /// <summary>
    /// Runs on every resume, with no persisted flag, unlike the launch check.
    /// </summary>
    public void CheckUpdateOnResume()
    {
        CheckUpdate("checkForNewAnnouncementOnGameResume");
    }

    /// <summary>
    /// This check does not read AllowTrack or the editor flag. It only requires the SDK to have
    /// started.
    /// </summary>
    private void CheckUpdate(string decisionPoint)
    {
        if (!DDNA.Instance.HasStarted)
        {
            return;
        }

        Engagement builder = new Engagement(decisionPoint)
            .AddParam("clientVersion", Application.version);
        // The callback reads heading and message from the response, and announcementType and url
        // from its nested parameters dictionary.
        DDNA.Instance.RequestEngagement(builder, response => 
        {
            // Any exception inside the callback is swallowed, for example when "parameters" is
            // missing or is not a dictionary. A malformed response then shows no popup instead of
            // throwing.
            try
            {
                response.TryGetValue("heading", out object heading);
                response.TryGetValue("message", out object message);
                var parameters = response["parameters"] as Dictionary<string, object>;
                parameters.TryGetValue("announcementType", out object type);
                parameters.TryGetValue("url", out object url);

                // The popup needs heading, message and type. url is optional and is passed as null
                // when it is absent.
                if (heading != null && message != null && type != null)
                {
                    if (url != null)
                    {
                        Singleton<CheckUpdateAvailable>.Instance.ShowUpdatePopUp(heading.ToString(), message.ToString(), type.ToString(), url.ToString());
                    }
                    else
                    {
                        Singleton<CheckUpdateAvailable>.Instance.ShowUpdatePopUp(heading.ToString(), message.ToString(), type.ToString(), null);
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }
        });
    }

    /// <summary>
    /// Sends ab_unbox = "ORIGINAL" with the request. The unbox gift data is reloaded from DataPathB
    /// only when the response's parameters hold ab_unbox equal to "B_OPTION".
    /// </summary>
    public void EngageUnboxGiftABTesting()
    {
        if (DDNA.Instance.HasStarted)
        {
            string decisionPoint = "UnboxDecisionPoint";
            string parameterTestObject = "ab_unbox";
            string parameterNamePassed = "ORIGINAL";

            Engagement builder = new Engagement(decisionPoint)
                .AddParam(parameterTestObject, parameterNamePassed);
            // A null response or missing parameters leaves the current gift data as it is.
            DDNA.Instance.RequestEngagement(builder, (respone) =>
            {
                if (respone != null)
                {
                    respone.TryGetValue("parameters", out object foundParam);
                    if (foundParam != null)
                    {
                        // A hard cast: the parameters value must be a Dictionary<string, object>
                        // for the lookup to run.
                        Dictionary<string, object> dicParam =
                            (Dictionary<string, object>) foundParam;
                        dicParam.TryGetValue("ab_unbox", out object optionITested);
                        // Surrounding whitespace is trimmed before an ordinal, case-sensitive
                        // comparison. So " B_OPTION " matches, but "b_option" or "A_OPTION" leaves
                        // the data unchanged.
                        if ((optionITested != null) &&
                            (string.Equals(optionITested.ToString().Trim(), "B_OPTION")))
                        {
                            GameModel.Instance.LoadRewardGift(GameModel.Instance.DataPathB);
                        }
                    }
                }
            });
        }
    }

    /// <summary>
    /// Engage decision AB Testing in DDNA
    /// </summary>
    public void EngageShopItemABTesting()
    {
        // No parameters are sent with this request. The reply is checked for ab_shopConfig.
        if (DDNA.Instance.HasStarted)
        {
            string decisionPoint = "ShopConfigChangedDecisionPoint";

            Engagement builder = new Engagement(decisionPoint);
            DDNA.Instance.RequestEngagement(builder, (respone) =>
            {
                if (respone != null)
                {
                    respone.TryGetValue("parameters", out object foundParam);
                    if (foundParam != null)
                    {
                        Dictionary<string, object> dicParam =
                            (Dictionary<string, object>) foundParam;
                        dicParam.TryGetValue("ab_shopConfig", out object optionITested);
                        if ((optionITested != null) &&
                            (string.Equals(optionITested.ToString().Trim(), "B_OPTION")))
                        {
                            // Under the B option the shop items come from DataPathB, while the
                            // featured shop is reloaded from DataPathA with false as its second
                            // argument. The two loads run in that order.
                            GameModel.Instance.LoadShopItemConfig(GameModel.Instance.DataPathB);
                            GameModel.Instance.LoadFeaturedShopConfig(GameModel.Instance.DataPathA, false);
                        }
                    }
                }
            });
        }
    }

    /// <summary>
    /// The branch structure matches the other A/B methods. Only ab_featureshop equal to "B_OPTION"
    /// after trimming triggers a reload.
    /// </summary>
    public void EngageFeatureShopABTesting()
    {
        if (DDNA.Instance.HasStarted)
        {
            string decisionPoint = "FeatureShopDecisionPoint";

            Engagement builder = new Engagement(decisionPoint);
            DDNA.Instance.RequestEngagement(builder, (respone) =>
            {
                if (respone != null)
                {
                    respone.TryGetValue("parameters", out object foundParam);
                    if (foundParam != null)
                    {
                        Dictionary<string, object> dicParam =
                            (Dictionary<string, object>) foundParam;
                        dicParam.TryGetValue("ab_featureshop", out object optionITested);
                        if ((optionITested != null) &&
                            (string.Equals(optionITested.ToString().Trim(), "B_OPTION")))
                        {
                            // Featured shop config is loaded from DataPathB with true as its
                            // second argument. The shop item test passes false with DataPathA.
                            GameModel.Instance.LoadFeaturedShopConfig(GameModel.Instance.DataPathB, true);
                        }
                    }
                }
            });
        }
    }

    /// <summary>
    /// Same pattern, keyed on ab_catGiftRate. Under the B option the cat gift rates are loaded from
    /// DataPathB, and otherwise nothing is reloaded.
    /// </summary>
    public void EngageCatGiftRateABTesting()
    {
        if (DDNA.Instance.HasStarted)
        {
            string decisionPoint = "CatGiftRateDecisionPoint";

            Engagement builder = new Engagement(decisionPoint);
            DDNA.Instance.RequestEngagement(builder, (respone) =>
            {
                if (respone != null)
                {
                    respone.TryGetValue("parameters", out object foundParam);
                    if (foundParam != null)
                    {
                        Dictionary<string, object> dicParam =
                            (Dictionary<string, object>) foundParam;
                        dicParam.TryGetValue("ab_catGiftRate", out object optionITested);
                        if ((optionITested != null) &&
                            (string.Equals(optionITested.ToString().Trim(), "B_OPTION")))
                        {
                            GameModel.Instance.loadCatGiftRate(GameModel.Instance.DataPathB);
                        }
                    }
                }
            });
        }
    }

    /// <summary>
    /// Forwards all three arguments to the offer manager created in InitDDNA. dialog defaults to
    /// null and justUnlockGardenName to an empty string.
    /// </summary>
    public void EngageOffer(string decisionPoint, DialogDDNAOffer dialog = null, string justUnlockGardenName = "")
    {
        _offerManager.EngageOffer(decisionPoint, dialog, justUnlockGardenName);
    }

    /// <summary>
    /// Forwards to the offer manager, so it needs InitDDNA to have run first.
    /// </summary>
    public void CheckCurrentOffer()
    {
        _offerManager.CheckCurrentOffer();
    }
    
    /// <summary>
    /// Returns the offer manager's answer for the decision point unchanged.
    /// </summary>
    public bool IsLocalOffer(string decisionPoint)
    {
        return _offerManager.IsLocalOffer(decisionPoint);
    }

    public void SendNewShopTab(ShopTap shopTap)
    {
    }

    //fd_tryClothes
    public void SendTryClothes(string itemName)
    {
        // Sends the same event name and parameter to both Unity Analytics and DeltaDNA, behind the
        // shared tracking guard.
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        Analytics.CustomEvent("fd_tryClothes", new Dictionary<string, object>
        {
            { "shopItemName", itemName }
        });
        GameEvent builder = new GameEvent("fd_tryClothes")
            .AddParam("shopItemName", itemName);
        DDNA.Instance.RecordEvent(builder);
    }

    /// <summary>
    /// Both totals are sent to Unity Analytics and then to DeltaDNA under the same event name, with
    /// the same parameter keys.
    /// </summary>
    public void SendReceiptCash(int TotalCoin, int TotalDiamond)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        Analytics.CustomEvent("fd_receipt", new Dictionary<string, object>
        {
            { "totalCoin", TotalCoin },
            { "totalDiamond", TotalDiamond }
        });
        GameEvent builder = new GameEvent("fd_receipt").AddParam("totalCoin", TotalCoin)
            .AddParam("totalDiamond", TotalDiamond);
        DDNA.Instance.RecordEvent(builder);
    }

    /// <summary>
    /// Returns an empty string when the simulation singleton is missing. Garden index 0, 1 or 2
    /// maps to a fixed label, and any other index also gives an empty string.
    /// </summary>
    public string GetCurrentGardenName()
    {
        // The singleton is checked before currentGarden is read, so a scene without the simulation
        // behaviour does not throw here.
        if (MonoSingleton<SimulationInstanceBehaviour>.Instance == null)
        {
            return string.Empty;
        }

        switch (MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex)
        {
            case 0:
                return "RIVER_SIDE";
            case 1:
                return "TEA_HOUSE";
            case 2:
                return "RIVER_CITY";
        }

        // Reached for any index other than 0, 1 or 2. For example, mIndex 3 gives an empty string.
        return string.Empty;
    }

    /// <summary>
    /// Both levels are supplied by the caller, not read from PlayerDataManager. The source defaults
    /// to "NONE".
    /// </summary>
    public void SetAddFriendEvent(int levelOfUser, int levelOfFriend, string addFriendSource = "NONE")
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent builder = new GameEvent("fd_addFriend")
            .AddParam("levelOfUser", levelOfUser)
            .AddParam("levelOfFriend", levelOfFriend)
            .AddParam("addFriendSource", addFriendSource);
        DDNA.Instance.RecordEvent(builder);
    }

    /// <summary>
    /// The visitor and house-owner levels come from the caller, and visitSource defaults to "NONE".
    /// </summary>
    public void SetVisitHouseEvent(int levelOfUser, int levelOfHouseOwner, string visitSource = "NONE")
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent builder = new GameEvent("fd_visitHouse")
            .AddParam("levelOfUser", levelOfUser)
            .AddParam("levelOfHouseOwner", levelOfHouseOwner)
            .AddParam("visitSource", visitSource);
        DDNA.Instance.RecordEvent(builder);
    }

    /// <summary>
    /// All four values come straight from the caller and are sent unchanged as integers.
    /// </summary>
    public void SetClaimWeeklyRewardEvent(int levelOfUser, int numberOfGiftEarn, int totalVisitScore, int totalVisitor)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent builder = new GameEvent("fd_claimWeeklyReward")
            .AddParam("levelOfUser", levelOfUser)
            .AddParam("numberOfGiftEarn", numberOfGiftEarn)
            .AddParam("totalVisitScore", totalVisitScore)
            .AddParam("totalVisitor", totalVisitor);
        DDNA.Instance.RecordEvent(builder);
    }

    /// <summary>
    /// Unlike SetAddFriendEvent, there is no source parameter here.
    /// </summary>
    public void SetUnfriendEvent(int levelOfUser, int levelOfFriend)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent builder = new GameEvent("fd_unfriend")
            .AddParam("levelOfUser", levelOfUser)
            .AddParam("levelOfFriend", levelOfFriend);
        DDNA.Instance.RecordEvent(builder);
    }

    /// <summary>
    /// The channel string is passed through as given. It is not defaulted or checked.
    /// </summary>
    public void SetInviteFriendEvent(int levelOfUser, string inviteChannel)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor) return;

        GameEvent builder = new GameEvent("fd_inviteFriend")
            .AddParam("levelOfUser", levelOfUser)
            .AddParam("inviteChannel", inviteChannel);
        DDNA.Instance.RecordEvent(builder);
    }
}
