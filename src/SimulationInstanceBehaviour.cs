using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

// The hub of the player's own gardens (scenes State_Simulation and State_Simulation_II): loads the gardens of the
// space being played, moves the camera between them, shows and hides the HUD, shows coins, diamonds and camera
// battery, opens the shop, the inventory and the dialogs the scene holds, plays reward flies, opens earned chests,
// and answers the back key when no dialog is open.
public class SimulationInstanceBehaviour : MonoSingleton<SimulationInstanceBehaviour>
{
    private const float CameraMoveDuration = 0.4f;

    // The garden on screen; kept across scenes so the player comes back to the same garden after a match-3 level.
    public static int currentScreenIndex;

    [Header("Camera")]
    public Transform cameraHolder;
    public Camera mainCamera;
    public Camera uiCamera;
    public Camera shopCamera;
    public Vector3[] camPosArray;
    public CameraBehaviour cameraBehaviour;
    public Blur blur;
    public BlackEffect black;

    [Header("Gardens")]
    public GardenBehaviour[] gardenObjects;
    public List<GardenBehaviour> gardenList = new List<GardenBehaviour>();
    public GardenBehaviour currentGarden;
    public GroundMove groundMove;
    public FoodBowlBehaviour foodBowl;

    [Header("HUD")]
    public GameObject HUD;
    public GameObject allButtons;
    public GameObject topButtons;
    public GameObject midButtons;
    public GameObject botButtons;
    public GameObject panelMessage;
    public GameObject shopButton;
    public GameObject offerButton;
    public GameObject missionButton;
    public GameObject NotificationNewMission;
    public GameObject notifyNewItem;
    public GameObject dialogPreventRayCast;
    public GraphicRaycaster buttonsCanvasRaycaster;
    public Animator animBtnUFO;
    public Text txtCoin;
    public Text txtDiamond;
    public Text txtBattery;
    public Text txtDogBook;
    public ParticleSystem CoinUpdate;
    public ParticleSystem DiamondUpdate;
    public UpdateBuildingBadgeNumber buildingBadge;

    [Header("Dialogs")]
    public ShopManager ShopController;
    public DialogPlayBehaviour dialogPlay;
    public DialogBuildingBehaviour dialogBuilding;
    public DialogNewMissionBehaviour dialogMission;
    public DialogWhatNew whatNew;
    public DialogUnlockGarden dialogUnlockGarden;
    [HideInInspector]
    public DonateBehaviour DonateBox;

    [HideInInspector]
    public bool isCameraMoving;
    [HideInInspector]
    public bool isStartMoving;
    [HideInInspector]
    public bool canTouchBackKey = true;
    [HideInInspector]
    public bool isUnlockingChest;
    [HideInInspector]
    public bool isReceivingMissionReward;
    [HideInInspector]
    public bool isOpenDecorBuilding;
    [HideInInspector]
    public bool isShowShortCutPanel;

    private int shownCoin;
    private int shownDiamond;
    private Coroutine coinCounter;
    private Coroutine diamondCounter;
    private bool moveWithGardenUI;
    private bool moveActivatesGround;
    private Action onCameraArrived;

    private PlayerData Data
    {
        get { return PlayerDataManager.Instance.Current; }
    }

    private NameOfSpace Space
    {
        get { return MonoSingleton<AppManager>.Instance.currentSpace; }
    }

    // There is a chest the player earned and has not opened yet.
    public bool IsHaveUnlockingChest
    {
        get { return Data.listChestCanOpen != null && Data.listChestCanOpen.Count > 0; }
    }

    void Start()
    {
        LoadGarden();
        LoadFishBowls();
        PanelItemBehaviour.Instance.Init();
        dialogBuilding.LoadData();
        dialogBuilding.disable();
        isOpenDecorBuilding = false;

        shownCoin = Data.coin;
        shownDiamond = Data.diamond;
        UpdateCoinAndDiamond(false);
        UpdateBatteryUI();
        ReloadDogBook();
        LoadLanguage();

        Singleton<SoundController>.Instance.playBackgroundMusic(GameConsts.DEFAULT_SOUND_SIMULATION_BACKGROUND_MUSIC, true, true);
        Singleton<SoundController>.Instance.playEnviromentSound();

        whatNew.ShowIfUpdated();
        if (Data.IsFinishBasicTutorial)
        {
            ShowDailyReward();
            if (Singleton<DialogVisitorAndFriendController>.Instance.IsEndOfWeeklyEvent())
            {
                Singleton<DialogVisitorAndFriendController>.Instance.OpenRatingRewardDialog();
            }
        }
        OpenFullChest();
        CheckUnlockChest(true);
        StartTutorial();
        Singleton<AnalyticManager>.Instance.CheckCurrentOffer();
        Singleton<AnalyticManager>.Instance.CheckUpdateOnLauch();
    }

    // Back from the background: asks for an update announcement.
    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            Singleton<AnalyticManager>.Instance.CheckUpdateOnResume();
        }
    }

    #region Gardens
    private List<GardenInfo> GardenInfos
    {
        get
        {
            if (Space == NameOfSpace.BarkleyBay)
            {
                return Data.gardens_II ?? (Data.gardens_II = new List<GardenInfo>());
            }
            return Data.gardens ?? (Data.gardens = new List<GardenInfo>());
        }
    }

    // Builds every garden of the space from the save; a garden the save does not have yet starts locked and empty (the first one open).
    private void LoadGarden()
    {
        List<GardenInfo> infos = GardenInfos;
        for (int i = infos.Count; i < gardenObjects.Length; i++)
        {
            infos.Add(new GardenInfo(i, null, null, i == 0, new DictionaryOfIntAndDog(), 5, Space.ToString()));
        }
        gardenList = new List<GardenBehaviour>();
        for (int i = 0; i < gardenObjects.Length; i++)
        {
            if (infos[i].dogList == null)
            {
                infos[i].dogList = new DictionaryOfIntAndDog();
            }
            gardenObjects[i].Init(i, infos[i]);
            if (infos[i].isUnblock)
            {
                gardenList.Add(gardenObjects[i]);
            }
        }
        currentScreenIndex = Mathf.Clamp(currentScreenIndex, 0, Mathf.Max(0, gardenList.Count - 1));
        MoveCamera(currentScreenIndex, true, true, null, true);
    }

    // Puts back the food left on the ground of this space.
    private void LoadFishBowls()
    {
        List<FishBowlProp> saved = FishBowlBehavior.SavedBowls();
        foreach (FishBowlProp prop in saved.ToArray())
        {
            if (prop.NumOfFood <= 0 || prop.gardenIndex < 0 || prop.gardenIndex >= gardenObjects.Length)
            {
                saved.Remove(prop);
                continue;
            }
            GameObject food = Instantiate(foodBowl.dragItem.foodPrefab, gardenObjects[prop.gardenIndex].transform);
            food.transform.position = new Vector3(prop.x, prop.y, 5);
            food.GetComponent<FishBowlBehavior>().prop = prop;
        }
    }

    // The dogs of the player: in the inventory and in the gardens of both spaces.
    public List<DogProperties> AllCatsInData()
    {
        List<DogProperties> dogs = new List<DogProperties>(Data.dogs);
        foreach (List<GardenInfo> infos in new[] { Data.gardens, Data.gardens_II })
        {
            if (infos == null)
            {
                continue;
            }
            foreach (GardenInfo info in infos)
            {
                if (info.dogList != null)
                {
                    dogs.AddRange(info.dogList.Values);
                }
            }
        }
        return dogs;
    }

    // Gives the player count dogs of that kind (into the inventory when the garden is open) and saves.
    public static void SaveCatData(string catId, int count)
    {
        for (int i = 0; i < count; i++)
        {
            if (PanelItemBehaviour.Instance != null)
            {
                PanelItemBehaviour.Instance.returnCatToPanel(catId, true);
            }
            else
            {
                DogProperties dog = new DogProperties(catId);
                PlayerDataManager.Instance.Current.dogs.Add(dog);
                PlayerDataManager.Instance.AddToDogBook(dog.skin);
            }
        }
        PlayerDataManager.Instance.Save();
        if (Instance != null)
        {
            Instance.ReloadDogBook();
        }
    }
    #endregion

    #region Camera
    // The last garden the camera may go to: the open ones and the next locked one.
    private int MaxScreenIndex
    {
        get { return Mathf.Min(gardenList.Count, gardenObjects.Length - 1); }
    }

    public Vector3 GetCurrentCameraPosition()
    {
        return camPosArray[currentScreenIndex];
    }

    public void move(Vector3 distance)
    {
        if (isStartMoving)
        {
            return;
        }
        if ((currentScreenIndex == 0 && distance.x > 0) || (currentScreenIndex >= MaxScreenIndex && distance.x < 0))
        {
            return;
        }
        Vector3 cameraPos = cameraHolder.position;
        cameraPos.x = GetCurrentCameraPosition().x - distance.x / 2;
        cameraHolder.position = cameraPos;
        isCameraMoving = true;
    }

    public void release()
    {
        if (isStartMoving)
        {
            return;
        }
        float x = cameraHolder.position.x;
        float center = GetCurrentCameraPosition().x;
        int index = currentScreenIndex;
        if (x > center + GameModel.Instance.CameraWidth / 15)
        {
            index++;
        }
        else if (x < center - GameModel.Instance.CameraWidth / 15)
        {
            index--;
        }
        MoveCamera(index, true, true, null);
    }

    public void MoveToGarden(int gardenIndex, Action callback = null)
    {
        MoveCamera(gardenIndex, true, true, callback);
    }

    public void MoveToGardenWithoutUI(int gardenIndex)
    {
        MoveCamera(gardenIndex, false, true, null);
    }

    public void MoveToFirstGarden()
    {
        MoveCamera(0, false, false, null);
    }

    private void MoveCamera(int index, bool withGardenUI, bool activeGround, Action arrived, bool instantly = false)
    {
        currentScreenIndex = Mathf.Clamp(index, 0, Mathf.Max(0, MaxScreenIndex));
        currentGarden = gardenObjects[currentScreenIndex];
        moveWithGardenUI = withGardenUI;
        moveActivatesGround = activeGround;
        onCameraArrived = arrived;
        if (dialogUnlockGarden != null && dialogUnlockGarden.IsActive())
        {
            dialogUnlockGarden.disable();
        }

        float x = GetCurrentCameraPosition().x;
        cameraHolder.DOKill();
        if (instantly)
        {
            cameraHolder.position = new Vector3(x, cameraHolder.position.y, cameraHolder.position.z);
            AppManager.SetToCameraPosition(MonoSingleton<AppManager>.Instance.transform);
            OnCameraMoveDone();
            return;
        }
        isStartMoving = true;
        isCameraMoving = true;
        cameraHolder.DOMoveX(x, CameraMoveDuration).OnComplete(OnCameraMoveDone);
    }

    private void OnCameraMoveDone()
    {
        isStartMoving = false;
        isCameraMoving = false;
        if (AppManager.mCurrentActiveDialog == null)
        {
            buttonsCanvasRaycaster.enabled = true;
        }
        if (moveActivatesGround)
        {
            groundMove.gameObject.SetActive(true);
        }
        // A locked garden shows what unlocks it (and unlocks at once when the garden before it is built up).
        if (moveWithGardenUI && !currentGarden.mInfo.isUnblock && dialogUnlockGarden != null && Data.IsFinishBasicTutorial)
        {
            dialogUnlockGarden.enable();
        }
        Action arrived = onCameraArrived;
        onCameraArrived = null;
        AppManager.SafeCall(arrived);
    }

    // Darkens the garden for a while (the firework toy's night).
    public void EnableFadeNight(float duration)
    {
        StartCoroutine(FadeNight(duration));
    }

    private IEnumerator FadeNight(float duration)
    {
        black.turnOn();
        yield return new WaitForSeconds(duration);
        black.turnOff();
    }
    #endregion

    #region HUD
    // Hides the HUD buttons. isClearLayout: the coin bar too, and darkens the garden; isHideClick: the garden can
    // not be touched; isHideCamera: the camera button and the food bowl go too.
    public void hideUI(bool isClearLayout, bool isHideClick = false, bool isHideCamera = false)
    {
        topButtons.SetActive(false);
        midButtons.SetActive(false);
        botButtons.SetActive(false);
        if (isHideCamera)
        {
            cameraBehaviour.gameObject.SetActive(false);
            foodBowl.gameObject.SetActive(false);
        }
        if (isHideClick)
        {
            dialogPreventRayCast.SetActive(true);
        }
        if (isClearLayout)
        {
            HUD.SetActive(false);
            black.turnOn();
        }
    }

    // Brings the HUD buttons back and lets the garden be touched again; visible: the coin bar (HUD) is shown too.
    public void showUI(bool visible = false)
    {
        topButtons.SetActive(true);
        midButtons.SetActive(true);
        botButtons.SetActive(true);
        cameraBehaviour.gameObject.SetActive(true);
        foodBowl.gameObject.SetActive(true);
        dialogPreventRayCast.SetActive(false);
        buttonsCanvasRaycaster.enabled = true;
        black.turnOff();
        blur.enabled = false;
        if (visible)
        {
            HUD.SetActive(true);
        }
    }

    public void hideBotUI(bool isHideMid = false, bool isHideMessage = false)
    {
        botButtons.SetActive(false);
        if (isHideMid)
        {
            midButtons.SetActive(false);
        }
        if (isHideMessage)
        {
            panelMessage.SetActive(false);
        }
    }

    // The coin bar stays, but its buttons can not be touched.
    public void ShowDisableHUD()
    {
        HUD.SetActive(true);
        DisableTouchHUD();
    }

    public void DisableTouchHUD()
    {
        buttonsCanvasRaycaster.enabled = false;
    }

    public void HideUIForTakePicture()
    {
        hideUI(false);
        HUD.SetActive(false);
    }

    public void HideUIForMissionClaim()
    {
        hideUI(false);
        HUD.SetActive(true);
    }

    public void ShowMissionButton()
    {
        missionButton.SetActive(true);
    }

    public void HideMissionButton()
    {
        missionButton.SetActive(false);
    }

    public void ShowMessagePanel()
    {
        botButtons.SetActive(false);
        panelMessage.SetActive(true);
    }

    public void closePanelMessage()
    {
        if (!panelMessage.activeSelf)
        {
            return;
        }
        panelMessage.SetActive(false);
        botButtons.SetActive(true);
    }

    public void HideShopShortcutPanel()
    {
        isShowShortCutPanel = false;
    }

    // The inventory button's "new items" mark.
    public void turnOffNotifyNewItem()
    {
        notifyNewItem.SetActive(false);
        PlayerPrefs.SetInt(GameConsts.DEFAULT_NEW_ITEM_QUANTITY, 0);
    }

    public void LoadLanguage()
    {
        Font font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        txtCoin.font = font;
        txtDiamond.font = font;
        txtBattery.font = font;
        txtDogBook.font = font;
        dialogBuilding.UpdateText();
        foodBowl.UpdateLanguage();
        ReloadDogBook();
    }
    #endregion

    #region Coins, diamonds, battery, dog book
    public void UpdateCoinAndDiamond(bool withAnim = false)
    {
        if (ShopManager.Instance != null)
        {
            ShopManager.Instance.UpdateCoinsAndDiamonds(withAnim);
        }
        updateCoin(withAnim);
        updateDiamond(withAnim);
    }

    public void updateCoin(bool withAnim)
    {
        int from = shownCoin;
        shownCoin = Data.coin;
        if (coinCounter != null)
        {
            StopCoroutine(coinCounter);
        }
        coinCounter = StartCoroutine(CountText(txtCoin, from, shownCoin, withAnim));
        buildingBadge.UpdateNumber();
    }

    public void updateDiamond(bool withAnim)
    {
        int from = shownDiamond;
        shownDiamond = Data.diamond;
        if (diamondCounter != null)
        {
            StopCoroutine(diamondCounter);
        }
        diamondCounter = StartCoroutine(CountText(txtDiamond, from, shownDiamond, withAnim));
    }

    // Counts the shown number up or down to the new value in about half a second.
    private IEnumerator CountText(Text text, int from, int to, bool withAnim)
    {
        int step = Math.Max(1, Math.Abs(to - from) / 30);
        while (withAnim && from != to)
        {
            from = from < to ? Math.Min(to, from + step) : Math.Max(to, from - step);
            text.text = from.ToString();
            yield return null;
        }
        text.text = to.ToString();
    }

    // Shows the camera batteries left, after refilling the ones whose time has come.
    public void UpdateBatteryUI()
    {
        if (CameraBehaviour.HaveBatteryToRefresh())
        {
            CameraBehaviour.checkTimeRefreshBattery();
        }
        txtBattery.text = string.Format("{0}/{1}", Data.battery, CameraBehaviour.BATTERY_MAX);
    }

    // Shows how many kinds of dogs the player has collected.
    public void ReloadDogBook()
    {
        int collected = Data.listDogsCollected != null ? Data.listDogsCollected.Count : 0;
        txtDogBook.text = string.Format("{0}/{1}", collected, GameConsts.MAX_DOG);
    }

    public void ShowDogBook()
    {
        closePanelItem(true);
        hideUI(false, true, true);
        AppManager.ShowDialog(GameConsts.DEFAULT_PREFAB_DIALOG_CATBOOK, null, () => showUI(true));
    }
    #endregion

    #region Effects
    public void ShowCoinFlyEffect(Vector3 position, int amount, float speed = 0, string sortingLayer = null, int sortingOrder = 0)
    {
        StartCoroutine(FlyEffect(GlobalObjectPool.objectsIndex.coinFly, TypeEffect.Coin, position, CoinUpdate.transform.position, amount, speed, sortingLayer, sortingOrder));
    }

    public void ShowDiamondFlyEffect(Vector3 position, int amount, float speed = 0, string sortingLayer = null, int sortingOrder = 0)
    {
        StartCoroutine(FlyEffect(GlobalObjectPool.objectsIndex.diamondFly, TypeEffect.Diamonds, position, DiamondUpdate.transform.position, amount, speed, sortingLayer, sortingOrder));
    }

    public void ShowDogCharmFlyEffect(Vector3 position, int amount, float speed, string sortingLayer, int sortingOrder)
    {
        Vector3 target = dialogMission.dogMissionItem.transform.position;
        StartCoroutine(FlyEffect(GlobalObjectPool.objectsIndex.dogCharm, TypeEffect.DogCharm, position, target, amount, speed, sortingLayer, sortingOrder));
    }

    // amount pooled rewards fly one after the other from position to the target on the HUD.
    private IEnumerator FlyEffect(GlobalObjectPool.objectsIndex index, TypeEffect type, Vector3 position, Vector3 target, int amount, float speed, string sortingLayer, int sortingOrder)
    {
        for (int i = 0; i < amount; i++)
        {
            GameObject go = Singleton<GlobalObjectPool>.Instance.getFromPool(index, true);
            Vector3 offset = UnityEngine.Random.insideUnitSphere * 0.5f;
            offset.z = 0;
            go.transform.position = position + offset;
            if (!string.IsNullOrEmpty(sortingLayer))
            {
                foreach (Renderer render in go.GetComponentsInChildren<Renderer>())
                {
                    render.sortingLayerName = sortingLayer;
                    render.sortingOrder = sortingOrder;
                }
            }
            FlyToTargetBehaviour fly = go.GetComponent<FlyToTargetBehaviour>();
            fly.typeEffect = type;
            fly.multipleSpeed = speed > 0 ? speed : 1;
            fly.SetFlyTo(target);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void DoItemFadeFly(Vector3 startPosition, Sprite itemImage, Vector3 localScale, Vector3 Rotation, float duration = 1f, FlyAndFade.Direction direction = FlyAndFade.Direction.Up, int strength = 10)
    {
        GameObject go = Singleton<GlobalObjectPool>.Instance.getFromPoolFade(GlobalObjectPool.objectFade.items);
        go.GetComponent<FlyAndFade>().Init(startPosition, itemImage, localScale, Rotation, duration, direction, strength);
    }

    // A star burst over the food just put on the ground.
    public void ShowGettingFood()
    {
        FishBowlBehavior[] foods = currentGarden.GetComponentsInChildren<FishBowlBehavior>();
        Vector3 position = foods.Length > 0 ? foods[foods.Length - 1].transform.position : GetCurrentCameraPosition();
        ShowStarFire(position);
    }

    // A star burst in the garden where a toy was just used.
    public void ShowGettingToys()
    {
        ShowStarFire(currentGarden.transform.position);
    }

    private void ShowStarFire(Vector3 position)
    {
        GameObject star = Singleton<GlobalObjectPool>.Instance.getFromPool(GlobalObjectPool.objectsIndex.starFire, true);
        star.transform.position = new Vector3(position.x, position.y, 0);
    }
    #endregion

    #region Shop, panels, dialogs
    public void OpenShop(OpenShopTo shopMovingTo, Action OnCompletedCloseShop = null, Action OnCompletedOpenShop = null)
    {
        mainCamera.enabled = false;
        uiCamera.enabled = false;
        shopCamera.enabled = true;
        ShopController.OpenShop(shopMovingTo, OnCompletedOpenShop, OnCompletedCloseShop);
    }

    public void openPanelItem()
    {
        PanelItemBehaviour.Instance.appear();
    }

    // Closes the inventory; showBottom: the bottom and middle buttons it covered come back.
    public void closePanelItem(bool showBottom)
    {
        PanelItemBehaviour panel = PanelItemBehaviour.Instance;
        if (panel == null || panel.state != Panel.State.APPEAR)
        {
            return;
        }
        panel.disappear();
        if (showBottom)
        {
            botButtons.SetActive(true);
            midButtons.SetActive(true);
        }
    }

    // The inventory, on the dogs' tab.
    public void openPanelCat()
    {
        PanelItemBehaviour.Instance.OpenTabCat();
        openPanelItem();
    }

    // The dressing room's clothes shop, on the current slot's list, for the dog whose panel is open.
    public void openPanelCloth()
    {
        if (Singleton<DressingRoomBehaviour>.Instance.state == DressingRoomBehaviour.DressingRoomState.AppearPanel)
        {
            Singleton<DressingRoomBehaviour>.Instance.SelectSlotItem(Singleton<DressingRoomBehaviour>.Instance.currentType);
        }
    }

    public void closePanelCloth()
    {
        Singleton<DressingRoomBehaviour>.Instance.HideShop(true);
    }

    // The UFO takes unwanted items from the inventory for coins and diamonds (DonateBehaviour).
    public void ShowDonateBox(Action onClosed = null)
    {
        if (DonateBox != null)
        {
            return;
        }
        DonateBox = AppManager.ShowDialog<DonateBehaviour>(GameConsts.DEFAULT_PREFAB_DIALOG_DONATE_BOX);
        DonateBox.enable(onClosed);
        DonateBox.show();
        black.turnOn();
    }

    public void ShowDialogCompletedUnlockGarden()
    {
        hideUI(false, true, true);
        AppManager.ShowDialog(GameConsts.DEFAULT_PREFAB_DIALOG_COMPLETED_UNBLOCK_GARDEN);
        buildingBadge.UpdateNumber();
    }

    // The daily reward, when a new one can be claimed; it waits for the other dialogs itself.
    private void ShowDailyReward()
    {
        if (Data.currentWeek > DialogDailyReward.MaxWeek || Data.LastDayReceive > GameUtils.getCurrentTimeSecondLocalTime())
        {
            return;
        }
        DialogDailyReward daily = AppManager.ShowDialog<DialogDailyReward>(GameConsts.DEFAULT_PREFAB_DIALOG_DAILY_REWARD);
        if (daily != null)
        {
            daily.Show();
        }
    }

    // Answers the player's wish about notifications; with them on, the lives refill is announced when due.
    public void SetupLocalNotification(bool allow)
    {
        GameSetting.Instance.AllowPush = allow;
        PlayerPrefs.Save();
        LocalNotification.CancelPush();
        LocalNotification.ClearNotification();
        int refill = (GameConsts.MAX_LIFE - Data.life) * 1800;
        if (allow && refill > 0)
        {
            LocalNotification.SendRefillNotification(refill);
        }
    }

    // The back key with no dialog open: closes what is open in the garden, or asks to quit the game.
    public void OnTouchBackKey()
    {
        if (!canTouchBackKey || isStartMoving || isUnlockingChest || isReceivingMissionReward)
        {
            return;
        }
        DressingRoomBehaviour dressingRoom = Singleton<DressingRoomBehaviour>.Instance;
        if (DonateBox != null)
        {
            DonateBox.cancelDonate();
            closePanelItem(true);
        }
        else if (PanelItemBehaviour.Instance.state == Panel.State.APPEAR)
        {
            closePanelItem(true);
        }
        else if (dressingRoom.state == DressingRoomBehaviour.DressingRoomState.ShowShop)
        {
            dressingRoom.HideShop(true);
        }
        else if (dressingRoom.state == DressingRoomBehaviour.DressingRoomState.AppearPanel)
        {
            dressingRoom.HidePanel(true, true);
        }
        else
        {
            hideUI(false, true, true);
            AppManager.ShowYesNo(GameText.Instance.TEXT_DIALOG_QUIT_TITLE, GameText.Instance.TEXT_DIALOG_QUIT_DESC, () =>
            {
                PlayerDataManager.Instance.Save();
                Application.Quit();
            }, () => showUI(true), () => showUI(true));
        }
    }
    #endregion

    #region Chests
    // Opens the chests the player earned, one after the other. isNewCheck is false when an opening that stopped
    // (inventory full) goes on. Start calls it before the tutorial goes on: the first level's chest opens as the
    // tutorial's inventory step begins, which has the dogs wear its cloth.
    public void CheckUnlockChest(bool isNewCheck)
    {
        if (isNewCheck && isUnlockingChest)
        {
            return;
        }
        if (!IsHaveUnlockingChest)
        {
            if (isUnlockingChest)
            {
                isUnlockingChest = false;
                showUI(true);
            }
            return;
        }
        isUnlockingChest = true;
        StartCoroutine(UnlockChest());
    }

    private IEnumerator UnlockChest()
    {
        while (AppManager.mCurrentActiveDialog != null || isReceivingMissionReward || isStartMoving || Singleton<TutorialManager>.Instance.IsTutorialRuning)
        {
            yield return null;
        }
        hideUI(false, true, true);
        ChestInfo chest = Data.listChestCanOpen[0];
        if (chest.rewards == null)
        {
            chest.rewards = new List<RewardInfo>();
        }
        if (!chest.rewardInited)
        {
            FillChest(chest);
        }
        if (chest.coinBonus > 0)
        {
            Data.coin += chest.coinBonus;
            chest.coinBonus = 0;
            ShowCoinFlyEffect(GetCurrentCameraPosition(), 5, 1, "top", 10);
            UpdateCoinAndDiamond(true);
        }
        while (chest.rewards.Count > 0)
        {
            RewardInfo reward = chest.rewards[0];
            if (reward.rewardId != ItemRewardType.Powerup && !PanelItemBehaviour.Instance.IsEnoughSpace(reward.quantity))
            {
                // The player makes room (donates old items, buys storage) or drops this reward; the opening goes on from here.
                DialogNoSpaceBehaviour noSpace = AppManager.ShowDialog<DialogNoSpaceBehaviour>(GameConsts.DEFAULT_PREFAB_DIALOG_NO_SPACE, null, () => CheckUnlockChest(false));
                noSpace.SetRemoveCurrentItemAction(() =>
                {
                    chest.rewards.Remove(reward);
                    CheckUnlockChest(false);
                });
                noSpace.Show(true);
                yield break;
            }
            GiveReward(reward);
            chest.rewards.RemoveAt(0);
            yield return new WaitForSeconds(0.5f);
        }
        Data.listChestCanOpen.RemoveAt(0);
        Data.numOfUnboxedGift++;
        EventDispatcher.Instance.PostEvent(EventID.OnUnlockChest);
        PlayerDataManager.Instance.Save();
        yield return new WaitForSeconds(1f);
        isUnlockingChest = false;
        if (IsHaveUnlockingChest)
        {
            CheckUnlockChest(true);
        }
        else
        {
            showUI(true);
        }
    }

    // The chest the stars of won levels filled can be opened now; the next one starts empty.
    private void OpenFullChest()
    {
        ChestInfo chest = Data.currentChest;
        if (chest == null || !chest.inited || chest.progress < chest.starToUnlock)
        {
            return;
        }
        Data.listChestCanOpen.Add(chest);
        Singleton<LoadChestHelper>.Instance.GenerateNewChest();
    }

    // A chest bought or won without its rewards drawn yet gets the rewards of its stars (Data/RewardGiftConfig, a line
    // for each kind of chest: 1 to 5 stars).
    private static void FillChest(ChestInfo chest)
    {
        foreach (ItemRewardConfig line in GameModel.Instance.rewardGiftConfig[chest.starToUnlock.ToString()])
        {
            chest.rewards.Add(new RewardInfo(line));
        }
        chest.rewardInited = true;
    }

    private void GiveReward(RewardInfo reward)
    {
        switch (reward.rewardId)
        {
            case ItemRewardType.Toy:
                if (!string.IsNullOrEmpty(reward.subId))
                {
                    PanelItemBehaviour.Instance.returnEffectToPanel(reward.subId, reward.quantity);
                }
                break;
            case ItemRewardType.Cloth:
                for (int i = 0; reward.cloth != null && i < reward.quantity; i++)
                {
                    PanelItemBehaviour.Instance.returnClothToPanel(reward.cloth.Type.ToString(), reward.cloth.Id, true);
                }
                break;
            case ItemRewardType.Powerup:
                switch (Array.IndexOf(GameModel.Instance.powerupName, reward.subId))
                {
                    case 0:
                        Data.powerupbreak += reward.quantity;
                        break;
                    case 1:
                        Data.powerupclear += reward.quantity;
                        break;
                    default:
                        Data.powerupdestroy += reward.quantity;
                        break;
                }
                break;
        }
        PanelItemBehaviour.Instance.scrollRect.updateNumOfItem();
        Singleton<SoundController>.Instance.playSound(GameConsts.DEFAULT_SOUND_SIMULATION_NEWITEMAPPEARLEVELUP);
    }
    #endregion

    #region Tutorial
    // Goes on with the garden part of the first tutorial where the player left it. Steps are recorded as they start, so
    // until Tutorial1 is won the save may hold steps the player quit during: they run again, from the greeting, from the
    // thanks once the second dog has come (the save holds it and the food left), or from the Play step once the dogs
    // have eaten (Play then leads to Tutorial1), with the buttons off as the greeting leaves them.
    private void StartTutorial()
    {
        TutorialManager tutorial = Singleton<TutorialManager>.Instance;
        if (!Data.IsFinishTutorial(TutorialStep.ShowTipSwap))
        {
            TutorialStep from = Data.IsFinishTutorial(TutorialStep.TapPlayButtonTut) ? TutorialStep.TapPlayButtonTut
                : Data.IsFinishTutorial(TutorialStep.Dog2_Appear) ? TutorialStep.SayThankMaster : TutorialStep.Dog1_SayHello;
            foreach (TutorialStep step in Data.listTutorialStepDone.FindAll(s => s >= from))
            {
                Data.listTutorialStepDone.Remove(step);
                tutorial.RegistTutorialListener(step);
            }
            tutorial.phase = TutorialPhase.SimulationPhase1;
            tutorial.DisableAllUI();
            tutorial.PostTutorialEvent(from);
            return;
        }
        switch (tutorial.phase)
        {
            case TutorialPhase.SimulationPhase2:
                tutorial.PostTutorialEvent(TutorialStep.OpenInvenory);
                break;
            case TutorialPhase.SimulationPhase3:
                if (Data.IsFinishTutorial(TutorialStep.ShowToyTutorial))
                {
                    tutorial.PostTutorialEvent(TutorialStep.ShowHowToUpgradeBuildingTutorial);
                }
                else
                {
                    tutorial.RegistTutorialListener(TutorialStep.ShowToyTutorial);
                    tutorial.PostTutorialEvent(TutorialStep.ShowToyTutorial);
                }
                break;
        }
    }
    #endregion
}
