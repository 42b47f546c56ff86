/*
 * Runs one match-three round as a per-frame state machine. Update looks up the Action cached for
 * the current State and calls it. Each handler polls the board component chosen in Awake until a
 * step finishes, then moves on through a switchTo method. A round goes READY, INTRO, GOAL, then
 * RUN, which resolves cascades, then BEFORESTART and START, where touch is enabled until a swap
 * moves it to SWAP. After each settle, checkEndGameAndShuffle decides whether to shuffle, offer
 * more turns or start the end chain (MEOW, REMAINSPECIAL, REMAINTURN, ENDPROGRESS, REWARD, END).
 * The class also keeps turn, score, reward and exp counts, animates the coin and diamond HUD and
 * refills lives on a half-second timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/*
Class manage all behaviour of ingame.
This include:
- Control all State of ingame.
- In game resource.
- Power up.
*/

public class GameInstanceBehaviour : MonoSingleton<GameInstanceBehaviour>
{
    /// <summary>
    /// Update uses each value's integer as an index into actions, so the order of these values is
    /// also the order of the handler table. COMBO, DISCONNECT and WAITOFFER get no handler in
    /// InitAction. While in one of them, Update does nothing until some caller sets another state.
    /// </summary>
    public enum State
    {
        READY,
        INTRO,
        GOAL,
        BEFORESTART,
        START,
        RUN,
        CROSS,
        COMBO,
        SWAP,
        SWAPBACK,
        MORETURN,
        SHUFFLE,
        MEOW,
        REMAINSPECIAL,
        REMAINTURN,
        ENDPROGRESS,
        REWARD,
        END,
        DISCONNECT,
        RELOAD,
        WAITOFFER,
    }

    /// <summary>
    /// Read every frame by Update; all switchTo methods and several handlers write it directly.
    /// </summary>
    public State state;

    [Header("Camera")]
    public Camera GamePlayCamera;
    public Camera ShopCamera;
    public ShopManager ShopController;
    [Header("Power up")]
    public GameObject powerupObject;
    public BreakPiece BreakPieceCatAngle;
    public BreakPiece BreakPieceCatPaw;
    public BreakPiece BreakPieceCatGallob;

    //UI Element.

    [Space]
    [Header("UI Elements")]

    public EndGameRewardBehaviour endGameReward;
    public DialogPlayBehaviour dialogPlay;

    public ScoreBarBehaviour scoreBar;
    public Spine.Unity.SkeletonAnimation countEffect;
    public Text txtturn;
    public Text txtscore;
    public BlackEffect black;

    public GameObject boardObject;

    public List<Sprite> bakingSpriteList;
    public List<Material> materialList;
    public List<Material> giftMaterialList;
    public List<Material> sphereMaterialList;

    public Canvas canvasReward;
    public Image canvaseRewardImage;

    public Transform gift1Transform;
    public Transform gift2Transform;
    public Transform gift3Transform;
    public Transform fishTransform;
    public Transform diamondTransform;

    public GameObject resourceHUD;
    public Text txtDiamond;
    public Text txtCoin;

    public Transform PowerUpBreak;

    public Canvas menuCanvas;
    public Canvas hudCanvas;
    public LoadingInGame loadingIngame;

    [HideInInspector]
    public InGameAnalyticsProp inGameAnalyticsData;

    /// <summary>
    /// Captured when the object is constructed. The first animated coin update counts up from this
    /// value, and each later animation starts from the previous target.
    /// </summary>
    private int oldUserCoin = PlayerDataManager.Instance.Current.coin;
    private int oldUserDiamond = PlayerDataManager.Instance.Current.diamond;

    private InGameMenuBehaviour inGameMenu;

    public BoardBehaviours boardInstance;
    private float timereadygame;
    private float timerestartgame;
    private float timecount;

    private int gameTurn;
    private int score;
    private int reward;
    private int expEarn;

    private bool isPauseGame = false;

    private int currentMode;

    /// <summary>
    /// One slot per State value, filled by InitAction; null slots are skipped by Update.
    /// </summary>
    private Action[] actions;

    public bool IsYappyTime = false;

    private Coroutine showMoreTurnCoroutine = null;

    /// <summary>
    /// Set once remaining turns may be handed to the board. checkRemainTurn sets it directly, or
    /// RemainTurn sets it after draining turns above 7.
    /// </summary>
    protected bool IsWaitingForRemainTurn = false;
    /// <summary>
    /// Guards RemainTurn so it starts only once. checkRemainTurn is called every frame while in
    /// MEOW.
    /// </summary>
    protected bool IsWaitingForCoroutineRemainTurn = false;

    /// <summary>
    /// Clears the static instance so a later scene creates a fresh one, and drops the cached
    /// in-match offer flag so Start does not reuse it.
    /// </summary>
    protected override void OnDestroy()
    {
		MonoSingleton<GameInstanceBehaviour>._instance = null;
        GameConsts.IsOfferInMatch3Cached = false;

        Singleton<TutorialManager>.Instance.hideAllTutorialBox();
    }

    /// <summary>
    /// Pushes the saved power-up counts into the three break-piece buttons: powerupdestroy to
    /// CatAngle, powerupbreak to CatPaw and powerupclear to CatGallob.
    /// </summary>
    public void UpdateQuality()
    {
        BreakPieceCatAngle.UpdateQuantity(PlayerDataManager.Instance.Current.powerupdestroy);
        BreakPieceCatPaw.UpdateQuantity(PlayerDataManager.Instance.Current.powerupbreak);
        BreakPieceCatGallob.UpdateQuantity(PlayerDataManager.Instance.Current.powerupclear);
    }

	/// <summary>
	/// Swaps the enabled camera before opening the shop. The open callback is forwarded ahead of
	/// the close callback, matching ShopManager.OpenShop's parameter order.
	/// </summary>
	public void OpenShop(OpenShopTo shopMovingTo = OpenShopTo.None, Action OnCompletedCloseShop = null, Action OnCompletedOpenShop = null)
    {
        GamePlayCamera.enabled = false;
        ShopCamera.enabled = true;
        ShopController.OpenShop(shopMovingTo, OnCompletedOpenShop, OnCompletedCloseShop);
    }

    void InitAction()
    {
        // Builds the handler table by walking every enum value, so the array length always matches
        // the enum count (21). Values without a case keep a null slot.
        var listState = Enum.GetValues(typeof(State));
        actions = new Action[listState.Length];
        foreach (State state in listState)
        {
            switch (state)
            {
                case State.READY:
                    actions[(int)state] = updateReadyState;
                    break;
                case State.INTRO:
                    actions[(int)state] = updateIntroState;
                    break;
                case State.GOAL:
                    actions[(int)state] = updateGoalState;
                    break;
                case State.START:
                    actions[(int)state] = updateStartState;
                    break;
                case State.BEFORESTART:
                    actions[(int)state] = updateBeforeStartState;
                    break;
                case State.RUN:
                    actions[(int)state] = updateRunState;
                    break;
                case State.CROSS:
                    actions[(int)state] = updateCrossState;
                    break;
                case State.SWAP:
                    actions[(int)state] = updateSwapState;
                    break;
                case State.SWAPBACK:
                    actions[(int)state] = updateSwapBackState;
                    break;
                case State.MORETURN:
                    actions[(int)state] = updateMoreTurnState;
                    break;
                case State.SHUFFLE:
                    actions[(int)state] = updateShuffleState;
                    break;
                case State.MEOW:
                    actions[(int)state] = updateMeoWState;
                    break;
                case State.REMAINSPECIAL:
                    actions[(int)state] = updateRemainSpecialState;
                    break;
                case State.REMAINTURN:
                    actions[(int)state] = updateRemainTurnState;
                    break;
                case State.ENDPROGRESS:
                    actions[(int)state] = updateEndProgressState;
                    break;
                case State.REWARD:
                    actions[(int)state] = updateRewardState;
                    break;
                case State.END:
                    actions[(int)state] = updateEndState;
                    break;
                case State.RELOAD:
                    actions[(int)state] = updateReloadState;
                    break;
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Mode 0 uses the base board; modes 1 to 3 add a gift, locket or baking subclass. Any
        // other mode leaves boardInstance at its serialized value, and setUp is called on that.
        currentMode = GameModel.Instance.currentMode;

        switch (currentMode)
        {
            case 1:
                boardInstance = boardObject.AddComponent<BoardGiftBehaviour>();
                break;
            case 2:
                boardInstance = boardObject.AddComponent<BoardLocketBehaviour>();
                break;
            case 3:
                boardInstance = boardObject.AddComponent<BoardBakingBehaviour>();
                break;
            case 0:
                boardInstance = boardObject.AddComponent<BoardBehaviours>();
                break;
        }
        boardInstance.setUp();
        PlayerPrefs.SetInt("HAS_PLAYED", 1);
        PlayerPrefs.Save();

        GameModel.Instance.IsPlayedMatch3 = true;
        AppManager.Instance.IsReadyShowSpeechDogs = true;

        // Until the basic tutorial is finished, the reward image gets its own Canvas. That Canvas
        // sorts on the "board" layer at order 100, independent of its parent canvas.
        if (!PlayerDataManager.Instance.Current.IsFinishBasicTutorial)
        {
            canvasReward = canvaseRewardImage.gameObject.AddComponent<Canvas>();
            canvasReward.pixelPerfect = false;
            canvasReward.overrideSorting = true;
            Instance.canvasReward.sortingLayerName = "board";
            Instance.canvasReward.sortingOrder = 100;
        }

    }

    // Use this for initialization
    void Start()
	{
		SoundController.Instance.playBackgroundMusicDelayLoop(3, true);
		SoundController.Instance.stopEnviromentSound();
		// Round counters start here. Reload repeats the same resets when an out-of-turn tutorial
		// round is restarted.
		gameTurn = GameModel.Instance.GAME_TURN;
		score = 0;
		reward = 0;
		expEarn = 0;

		UpdateCoinAndDiamond (false);

		timereadygame = 0f; // delay start game because boardinstance setUp need to take time.
		timerestartgame = 2f;

		txtturn.text = gameTurn.ToString();
		txtscore.text = string.Format("{0}: {1}", GameText.Instance.TEXT_SCORE_TITLE, "0");

		scoreBar.InitScoreBar(GameModel.Instance.ExpList);

		inGameMenu = menuCanvas.transform.GetChild(0).GetComponent<InGameMenuBehaviour>();

		boardInstance.setUpReward();
		PowerUpManager.Instance.Init();
		PowerUpManager.Instance.disableTouchPowerUp();
		boardInstance.disableBoardTouch();

		// Power-ups and board touch stay off until switchToStartState turns them on after the
		// intro and first cascade.
		Instance.powerupObject.gameObject.SetActive(false);

		// Must run before the first Update, which indexes actions by state.
		InitAction(); // Init all cached Action.
		LoadLanguage();

        // If a match-start offer is cached, the round waits in WAITOFFER, which has no handler,
        // while the offer dialog is shown. Otherwise READY begins the board load on the next
        // frame, because timereadygame is 0.
        if (GameConsts.IsOfferInMatch3Cached && GameConsts.CachedOffer.DecisionPoint == "OfferMatch3DecisionPoint")
        {
            this.state = State.WAITOFFER;
            ShowOffer();
        }
        else
        {
            this.state = State.READY;
        }

        // Called once now, then every 0.5 s; CheckRefreshLife cancels its own repeat once lives
        // reach 5.
        CheckRefreshLife();
		InvokeRepeating ("CheckRefreshLife", 0f, 0.5f);
	}

    /// <summary>
    /// Reload game in case out of turn and cancel purchase.
    /// </summary>
    void Reload()
    {
        loadingIngame.gameObject.SetActive(true);
        loadingIngame.ShowLoadingAnimIngame();
        // Clears the current board and resets counters without reloading the scene. The actual
        // board load happens in updateReloadState.
        boardInstance.ClearBoard();

        gameTurn = GameModel.Instance.GAME_TURN;
        score = 0;
        reward = 0;
        expEarn = 0;
			
        timereadygame = 0f;
        timerestartgame = 2f;

        txtturn.text = gameTurn.ToString();
        txtscore.text = string.Format("{0}: {1}", GameText.Instance.TEXT_SCORE_TITLE, "0");
        boardInstance.setUpReward();
        boardInstance.disableBoardTouch();

        InitAction();

        // Clearing the handle lets checkEndGameAndShuffle schedule the out-of-turn popup again in
        // the restarted round.
        showMoreTurnCoroutine = null;
        // updateReloadState waits until timereadygame falls below -1, about one second from the
        // reset 0, and then goes straight to RUN without intro or goal.
        this.state = State.RELOAD;
    }

    IEnumerator _Reload(AsyncOperation async)
    {
        while (async.progress < 1f)
        {
            yield return null;
        }
    }

    void Update()
    {
        // Pausing only stops state handlers. Coroutines and the InvokeRepeating life check keep
        // running.
        if (!isPauseGame)
        {
            var action = actions[(int)state];
            if (action != null)
            {
                action();
            }
        }
    }

    /*
    Game -> Update() -> actions.
    */
    #region State Update Function
    void updateReadyState()
    {
        // Starts at 0 from Start, so the board loads on the first frame in READY.
        timereadygame -= Time.deltaTime;
        if (timereadygame < 0f)
        {
            boardInstance.loadBoard(false);
            boardInstance.updateRewardText();
            state = State.INTRO;
        }
    }
    void updateIntroState()
    {
        // The goal board is shown only when every candy is idle, the in-game loading overlay is
        // hidden, no basic tutorial step is active and the scene loader has finished.
        if (boardInstance.IsAllCandyInNormalState() && !loadingIngame.gameObject.activeSelf && !Singleton<TutorialManager>.Instance.IsInBasicTutorial && Singleton<NewLoadingScreenBehaviour>.Instance.isLoadingFinish)
            showGoal();
    }
    void updateGoalState()
    {
        if (boardInstance.IsFinishShowGoal())
        {
            menuCanvas.gameObject.SetActive(true);
            // Counts matches already on the freshly shown board, so RUN resolves them before the
            // player gets touch.
            boardInstance.CountAllBoardHaveMatchThree();
            Singleton<TutorialManager>.Instance.PostTutorialEvent(TutorialStep.UsePowerup);
            switchToRunState();
        }
    }
    void updateBeforeStartState()
    {
        // Any falling candy or empty top cell sends play back to RUN. timecount (0.5 s from
        // switchToDelayStartState) delays enabling input after the board settles.
        if (!boardInstance.IsAllCandyInNormalState() || boardInstance.IsBoardNullAtTop())
            switchToRunState();
        timecount -= Time.smoothDeltaTime;
        if (timecount < 0f)
        {
            switchToStartState();
        }
    }
    void updateStartState()
    {
        if (!boardInstance.IsAllCandyInNormalState() || boardInstance.IsBoardNullAtTop())
            switchToRunState();
        // timecount counts down from TIME_SHOW_HINT only while no hint is shown.
        // resetTimeCountHint restarts it, and showHint is called each frame once it runs out.
        if (!boardInstance.isShowingHint)
        {
            timecount -= Time.smoothDeltaTime;
            if (timecount < 0f)
            {
                boardInstance.showHint();
            }
        }
    }
    void updateRunState()
    {

        // Pending matches are applied first, and the frame ends there. Refill and settle checks
        // run only on a frame with no queued matches.
        if (boardInstance.getMatchThreeDicCount() > 0)
        {
            boardInstance.applyMatchThreeCandyDic();
            boardInstance.swapCheckEndRow();
            return;
        }

        if (boardInstance.HaveUnifyCandyInList())
        {
            boardInstance.checkUnifyStatus();
        }

        if (boardInstance.IsBoardNullAtTop())
        {
            boardInstance.genBoardAtTop();
        }

        // Nothing more is decided until every candy is idle; the steps above keep refilling in the
        // meantime.
        if (!boardInstance.IsAllCandyInNormalState())
        {
            return;
        }

        if (boardInstance.IsBoardHaveCrossCandyToFill())
        {
            switchToCrossState();
        }
        else
        {
            // When the board is settled with no cross holes, the chain count is advanced and the
            // whole board is recounted. If new matches are found, the next frame applies them. If
            // none are found, the round is evaluated for end, out of turns or shuffle.
            boardInstance.addChainCount();

            boardInstance.CountAllBoardHaveMatchThree();

            if (boardInstance.getMatchThreeDicCount() <= 0)
            {
                checkEndGameAndShuffle();
            }
        }
    }
    void updateCrossState()
    {
        // Fills cross holes every frame, topping up empty top cells first. Once no cross holes
        // remain and candies are idle, it recounts and either evaluates the round or returns to
        // RUN.
        boardInstance.fillCrossHole();
        if (boardInstance.IsBoardNullAtTop())
        {
            boardInstance.genBoardAtTop();
        }
        else
        {
            if (boardInstance.IsBoardHaveCrossCandyToFill())
            {

            }

            else if (boardInstance.IsAllCandyInNormalState())
            {
                boardInstance.addChainCount();
                boardInstance.CountAllBoardHaveMatchThree();
                if (boardInstance.getMatchThreeDicCount() <= 0)
                {
                    checkEndGameAndShuffle();
                }
                else
                {
                    switchToRunState();
                }
            }
        }
    }
    void updateSwapState()
    {
        // Waits for the swap animation. A special combo always costs a move and triggers the
        // fusion effect, leaving state unchanged here. A normal swap costs a move only if it
        // creates a match; otherwise the candies swap back with no turn spent.
        if (boardInstance.IsAllCandyFinishSwaping())
        {
            if (boardInstance.IsComboSpecial())
            {
                makeAMove();
                boardInstance.createFusionEffect();
            }
            else
            {
                boardInstance.CountSwapCandyHaveMatchThree();

                if (boardInstance.getMatchThreeDicCount() > 0)
                {
                    makeAMove();
                    switchToRunState();
                }
                else
                {
                    boardInstance.swapBack();
                    switchToSwapBackState();
                }
            }
        }
    }
    void updateSwapBackState()
    {
        if (boardInstance.IsAllCandyFinishSwaping())
        {
            // Input is released once the swap-back finishes. The board's pending match count then
            // picks between evaluating the round and returning to START.
            boardInstance.startRelease();
            if (boardInstance.getMatchThreeDicCount() <= 0)
            {
                checkEndGameAndShuffle();
            }
            else
            {
                switchToStartState();
            }
        }
    }
    void updateMoreTurnState()
    {
        // After the more-turn board closes, a purchase adds 5 turns and resumes play through the
        // delay-start state. Without a purchase, a round with zero reward counts as a loss before
        // EndGame runs.
        if (boardInstance.IsFinishShowMoreTurn)
        {
            if (boardInstance.IsPurchaseMoreTurnSuccess)
            {
                gameTurn += 5;
                updateTurn();
                switchToDelayStartState();
                showMoreTurnCoroutine = null;
            }
            else
            {
                if (getReward() == 0)
                {
                    PlayerDataManager.Instance.Current.TotalLoss++;
                }
                showMoreTurnCoroutine = null;
                EndGame();
            }
        }
    }
    void updateShuffleState()
    {
        if (boardInstance.IsFinishShuffle())
        {
            switchToRunState();
        }
    }
    void updateMeoWState()
    {
        // Records moves left every frame while the MeoW board is shown, so analytics holds the
        // count at the end.
        inGameAnalyticsData.MoveLeft = gameTurn;

        if (boardInstance.IsFinishShowMeoWBoard())
        {
            checkRemainSpecial();
        }
    }

    /// <summary>
    /// True for zero or negative turns; makeAMove clamps at 0, so in normal play this means exactly
    /// 0.
    /// </summary>
    bool IsOutOfTurn()
    {
        if (gameTurn <= 0)
        {
            return true;
        }

        return false;
    }

    void updateRemainSpecialState()
    {
        // Specials exploding at round end can empty cells, so the top is refilled while waiting
        // for the board to report they are finished.
        if (boardInstance.IsBoardNullAtTop())
        {
            boardInstance.genBoardAtTop();
        }

        if (boardInstance.IsFinishRemainSpecial())
        {
            switchToRunState();
        }
    }
    void updateRemainTurnState()
    {
        if (boardInstance.IsBoardNullAtTop())
        {
            boardInstance.genBoardAtTop();
        }
        // Returning to RUN lets cascades from the remaining-turn effect resolve. The settle then
        // re-enters checkEndGameAndShuffle and the end chain again.
        if (boardInstance.IsFinishRemainTurn())
        {
            switchToRunState();
        }
    }
    void updateEndProgressState()
    {
		if (boardInstance.IsFinishEndProgress())
        {
            // After the exp progress animation ends, control goes to checkReward, the same path
            // EndGame takes when no exp was earned.
            checkReward();
        }
    }
    void updateRewardState()
    {
        if (boardInstance.IsFinishShowReward)
        {
            switchToEndState();
        }
    }
    void updateEndState()
    {
        // timerestartgame is set to 2 in Start and Reload. This body runs once, because
        // switchToDisconnectState moves to a state with no handler.
        timerestartgame -= Time.deltaTime;
        if (timerestartgame <= 0f)
        {
            switchToDisconnectState();
            // A round with a reward advances the Match3 tutorial phases and counts a solved
            // puzzle. Data is saved before the simulation scene matching the current space is
            // loaded.
            if (boardInstance.isHaveReward())
            {
                if (Singleton<TutorialManager>.Instance.phase == TutorialPhase.Match3Phase1)
                {
                    Singleton<TutorialManager>.Instance.phase = TutorialPhase.SimulationPhase2;
                }
                else if (Singleton<TutorialManager>.Instance.phase == TutorialPhase.Match3Phase2)
                {
                    Singleton<TutorialManager>.Instance.phase = TutorialPhase.SimulationPhase3;
                    Singleton<TutorialManager>.Instance.RegistTutorialListener(TutorialStep.ShowToyTutorial);
                }
                PlayerDataManager.Instance.Current.puzzleSolvedInWeek++;
            }
            PlayerDataManager.Instance.Save();
            SoundController.Instance.pauseBackgroundMusic();
            switch(AppManager.Instance.currentSpace)
            {
                case NameOfSpace.WooferDelta:
                    Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene("State_Simulation", 65);
                    break;
                case NameOfSpace.BarkleyBay:
                    Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene("State_Simulation_II", 65);
                    break;
            }
        }
    }

    void updateReloadState()
    {
        timereadygame -= Time.deltaTime;
        // Counts about one second past zero before rebuilding the board after Reload.
        if (timereadygame < -1f)
        {
            boardInstance.loadBoard(true);
            boardInstance.updateRewardText();
            state = State.RUN;
        }
    }
    #endregion

    #region Action game

    #region Score/Turn in game
    /// <summary>
    /// The score text always updates; the bar only grows until it reports it is full.
    /// </summary>
    public void addScore(int val)
    {
        score += val;
        updateScore();
        if (!scoreBar.IsScoreBarMax())
        {
            scoreBar.addScore(val);
        }
    }
    public void updateScore()
    {
        txtscore.text = string.Format("{0}: {1}", GameText.Instance.TEXT_SCORE_TITLE, score );
    }
    public void addExpEarn(int val)
    {
        expEarn += val;
    }
    public void setExpEarn(int val)
    {
        expEarn = val;
    }
    /// <summary>
    /// Also used to take turns away. Nothing clamps the result here, so a negative argument can
    /// push gameTurn below 0.
    /// </summary>
    public void addTurn(int turn)
    {
        gameTurn += turn;
        updateTurn();
    }

    public void addReward(int val)
    {
        reward += val;
    }
    public int getReward()
    {
        return reward;
    }

    public void checkEndGameAndShuffle()
    {
        // When the load count is at least 3 and GIFT_COL has entries, the round goes to
        // DISCONNECT, which has no handler, and stops here.
        if ((PlayerDataManager.Instance.Current.timesLoadMatchThreeGame >= 3) && (GameModel.Instance.GIFT_COL != null) && (GameModel.Instance.GIFT_COL.Count > 0))
        {
            switchToDisconnectState();
            return;
        }
		if (boardInstance.HaveRewardTextChainShow())
		{
			boardInstance.showRewardTextChain();
		}
		// The chain count is reset after its reward text is shown, so each settled cascade starts
		// counting again from the board's reset value.
		boardInstance.resetChainCount();
		if (boardInstance.isEndGame())
		{
			switchToDisconnectState();

            // With the goal met, leftover specials or turns go through the MeoW chain; otherwise
            // the game ends at once.
            if (boardInstance.IsBoardHaveSpecialCandy() || gameTurn > 0)
            {
                showMeoWBoard();
            }
            else
            {
                EndGame();
            }
        }
        else
        {
            if (IsOutOfTurn())
            {
                // If the cached offer is the out-of-move one, which makeAMove engages at 5 turns
                // left, it replaces the more-turn popup and is used only once. Otherwise the popup
                // coroutine is started only if none is pending.
                if (GameConsts.IsOfferInMatch3Cached && GameConsts.CachedOffer.DecisionPoint == "OfferOutOfMoveDesicionPoint")
                {
                    ShowOffer(isMoreTurn: true);
                    GameConsts.IsOfferInMatch3Cached = false;
                    switchToMoreTurnState();
                }
                else
                {
                    if (showMoreTurnCoroutine == null)
            			showMoreTurnCoroutine = StartCoroutine (WaitToShowMoreTurnPopup ());
                }
            }
            else
            {
                // With turns left, the board is recounted for possible moves. Any hint leads to
                // BEFORESTART; none forces a shuffle.
                boardInstance.CountAllBoardHintCandy();

                if (boardInstance.getListHintCount() > 0)
                {
                    switchToDelayStartState();
                }
                else
                {
                    shuffle();
                }
            }
        }
    }

    /// <summary>
    /// Started once per out-of-turn moment; showMoreTurnCoroutine holds its handle until the popup
    /// resolves or Reload clears it.
    /// </summary>
    public IEnumerator WaitToShowMoreTurnPopup()
    {
        //Showing more turn only if all candies are in normal state
        yield return new WaitUntil(() => boardInstance.IsAllCandyInNormalState());
        //add some delay
        yield return new WaitForSeconds(1.5f);
        showMoreTurnPopUp();
    }

    void showGoal()
    {
        boardInstance.showGoalBoard();
        switchToGoalState();
    }

    public void showMoreTurnPopUp()
    {
        // Checked again because the board may have met its goal during the 1.5 s wait.
        if (!boardInstance.isEndGame())
        {
            if (!PlayerDataManager.Instance.Current.IsFinishBasicTutorial)//chua xong tutorial co ban
            {
                black.turnOn();
                // Before the basic tutorial is done, no turns are sold. Both alert buttons restart
                // the round through Reload.
                AppManager.ShowAlert(GameText.Instance.TEXT_TUTORIAL_DIALOG_OUT_OF_MOVES_TITLE, GameText.Instance.TEXT_TUTORIAL_DIALOG_OUT_OF_MOVES_DECS, () =>
                {
                    Reload();
                }, () =>
                {
                    Reload();
                }, GameText.Instance.TEXT_DIALOG_OKIE, -9999, "overlay");
            }
            else
            {
                black.turnOn();
                boardInstance.showMoreTurnBoard();
            }
            // MORETURN then waits for the board's IsFinishShowMoreTurn, or Reload overrides it.
            switchToMoreTurnState();
        }
    }

    void shuffle()
    {
        // State is set before the board starts shuffling, so updateShuffleState polls the shuffle
        // that starts on the next line.
        switchToShuffleState();
        boardInstance.shuffle();
    }
    //func show popup meow , chi cho display 1 lan.
    void showMeoWBoard()
    {
        // HaveShowMeoWBoard stays true after the first showing, so later passes skip straight to
        // checkRemainSpecial.
        if (!boardInstance.HaveShowMeoWBoard())
        {
            boardInstance.showMeoWBoard();
            switchToMeoWState();
        }
        else
        {
            checkRemainSpecial();
        }
    }

    void checkRemainSpecial()
    {
        // Each pass explodes any specials still on the board and waits in REMAINSPECIAL. The chain
        // reaches checkRemainTurn only when no special remains.
        if (boardInstance.checkBoardHaveSpecialCandy())
        {
            boardInstance.explodeRemainSpecial();
            switchToRemainSpecialState();
        }
        else
        {
            checkRemainTurn();
        }
    }

    void checkRemainTurn()
    {
        // Three cases with turns left: if ShowToyTutorial is unfinished and RemainTurn has not
        // started, the coroutine drains turns first. If the basic tutorial is finished, the wait
        // is skipped. Otherwise nothing happens this call until RemainTurn sets
        // IsWaitingForRemainTurn.
        if (gameTurn > 0)
        {
            if (!IsWaitingForRemainTurn)
            {
                //only run coruotine once
                if (!IsWaitingForCoroutineRemainTurn && !PlayerDataManager.Instance.Current.IsFinishTutorial(TutorialStep.ShowToyTutorial))
                {
                    StartCoroutine(RemainTurn());
                    Debug.Log("Remain Turn Corountine ........................................ !!!!");
                }
                else if (PlayerDataManager.Instance.Current.IsFinishBasicTutorial)
                {
                    IsWaitingForRemainTurn = true;
                }
            }

            if (IsWaitingForRemainTurn)
            {
                Debug.Log("Remain Turn ........................................ !!!!");
                switchToRemainTurnState();
                // Hands the board the turn count and the value 7 once IsWaitingForRemainTurn is
                // set.
                boardInstance.proceedRemainTurn(gameTurn, 7);
            }
        }

        else
        {
            EndGame();
        }
    }

    /// <summary>
    /// Drains turns above 7 one at a time every 0.2 s, each giving 1000 points and a floating score
    /// near the score text. For example, 10 turns take three steps, add 3000 points and leave 7. It
    /// then marks the wait done and calls checkRemainTurn, which passes the remaining turns to the
    /// board.
    /// </summary>
    IEnumerator RemainTurn()
    {
        IsWaitingForCoroutineRemainTurn = true;
        if (gameTurn > 7)
        {
            while (gameTurn > 7)
            {
                gameTurn = Mathf.Clamp(gameTurn - 1, 7, int.MaxValue);
                updateTurn();
                addScore(1000);
                GenerateScore(1000, txtscore.transform.position + new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-2f, 0f), 0));
                yield return new WaitForSeconds(0.2f);
            }
        }
        yield return null;
        IsWaitingForRemainTurn = true;
        checkRemainTurn();
    }

    protected void GenerateScore(int value, Vector3 position)
    {
        // Takes a pooled score label, parents it under the board singleton and colours it with a
        // random entry from scoreColorList.
        var script = PoolController.Instance.retrieveScoreFromPool();
        script.transform.SetParent(BoardBehaviours.Instance.transform);
        script.transform.localPosition = position;
        script.gameObject.SetActive(true);
        script.Init(value, GameModel.Instance.scoreColorList[UnityEngine.Random.Range(0, GameModel.Instance.scoreColorList.Length)]);
    }

    public void EndGame()
    {
        // Touch and the in-game menu are always disabled. A win goes on through the exp and reward
        // steps, a loss goes straight to END, and either way the analytics end event is sent.
        boardInstance.disableBoardTouch();
        menuCanvas.gameObject.SetActive(false);
        if (boardInstance.isHaveReward())
        {
            // if win.
            checkUserLevelEarn();
            inGameAnalyticsData.IsWin = true;
            AppManager.Instance.IsVictory = true;
            PlayerDataManager.Instance.Current.TotalWins++;
        }
        else
        {
            // if loss
            black.maxOn();
            switchToEndState();
            inGameAnalyticsData.IsWin = false;
            AppManager.Instance.IsVictory = false;
        }

        Singleton<AnalyticManager>.Instance.SetMathThreeGameEndEvent(inGameAnalyticsData);
    }

    /// <summary>
    /// The new level and exp are saved before the progress animation. showEndProgress still gets
    /// the old values so it can animate from them. With zero exp, the animation is skipped and
    /// control goes to checkReward.
    /// </summary>
    public void checkUserLevelEarn()//after reward.
    {
        //exp earn
        var currentLevel = (int)PlayerDataManager.Instance.Current.Level;
        var currentExp = (int)PlayerDataManager.Instance.Current.exp;
        calculateNewLevel(currentLevel, currentExp, expEarn );
        if (expEarn > 0)
        {
            black.turnOn();
            boardInstance.showEndProgress(currentLevel, currentExp, expEarn);
            switchToEndProgressState();
        }
        else
        {
            checkReward();
        }
    }

    /// <summary>
    /// levelConfig[level - 1] is the exp needed to leave that level. For example, at level 3 with
    /// 50 exp, earning 120 gives 170; if levelConfig[2] is 100, the result is level 4 with 70. The
    /// loop repeats while the remainder still covers the next threshold. At level 11, exp is set to
    /// that level's threshold and the loop stops.
    /// </summary>
    public void calculateNewLevel(int currentLevel, int currentExp, int expearn)
    {
        currentExp = currentExp + expearn;
        int levelSampleExp = GameModel.Instance.levelConfig[(currentLevel - 1)];
        bool isLevelUp = false;
        while (currentExp >= levelSampleExp)
        {
            if (currentLevel >= 11)
            {
                currentExp = levelSampleExp;
                break;
            }
            isLevelUp = true;
            currentLevel += 1;
            currentExp -= levelSampleExp;
            levelSampleExp = GameModel.Instance.levelConfig[(currentLevel - 1)];
            GameConsts.IsJustLevelUp = true;
        }
        saveRecord(currentLevel, currentExp, isLevelUp);
    }

    void saveRecord(int level, int exp, bool islevelup)
    {
        PlayerDataManager.Instance.Current.Level = level;
        PlayerDataManager.Instance.Current.exp = exp;
        if (islevelup)
        {
            // On a level-up, the unlock count is recorded and the user pack is reloaded for the
            // new level.
            PlayerDataManager.Instance.Current.numofnewitemunlocked = GameModel.Instance.GetNumOfItemUnlockAtLevel(PlayerDataManager.Instance.Current.Level);
            GameModel.Instance.loadUserPack(PlayerDataManager.Instance.Current.Level);
        }
    }

    /// <summary>
    /// A win shows the reward board and waits in REWARD. No reward marks a defeat and goes to END.
    /// </summary>
    public void checkReward()
    {
        if (boardInstance.isHaveReward())
        {
            black.turnOn();
            boardInstance.showReward();
            switchToRewardState();
        }
        else
        {
            AppManager.Instance.IsVictory = false;
            black.maxOn();
            switchToEndState();
        }
    }

    public void makeAMove()
    {
        // Never goes below 0. The label and the low-turn effect are refreshed on every move.
        gameTurn = Mathf.Clamp(gameTurn - 1, 0, int.MaxValue);
        txtturn.text = gameTurn.ToString();

        outOfTurnEffect();
        // At exactly 5 turns left, before the MeoW board, the out-of-move offer is engaged.
        // checkEndGameAndShuffle looks for that same decision point name.
        if (gameTurn == 5 && !boardInstance.HaveShowMeoWBoard())
        {
            Singleton<AnalyticManager>.Instance.EngageOffer("OfferOutOfMoveDesicionPoint", null, string.Empty);
        }
    }

    public bool IsOutOfMoveTurn()
    {
        return gameTurn == 0;
    }

    void outOfTurnEffect()
    {
        // The countdown effect turns on from 5 turns down and turns off at 0. Between 6 and above,
        // this method does not touch it.
        if (gameTurn <= 0)
        {
            countEffect.gameObject.SetActive(false);
        }
        else if(gameTurn <= 5 && !boardInstance.HaveShowMeoWBoard())
        {
            countEffect.gameObject.SetActive(true);
        }
    }

    void updateTurn()
    {
        txtturn.text = gameTurn.ToString();
    }

    public void resetTimeCountHint()
    {
        timecount = GameModel.Instance.TIME_SHOW_HINT;
    }
    #endregion

    #region coin resource
    public void updateTextCoin(bool withAnim = true)
    {
        if (withAnim)
        {
            // Runs on AppManager, so the count-up is tied to AppManager's lifetime, not this
            // object's.
            AppManager.Instance.StartCoroutine(_updateTextCoin());
        }
        else
        {
            txtCoin.text = userCoin + "";
        }
    }
    IEnumerator _updateTextCoin()
    {
        // The old value is swapped for the new target first, so the next call animates from here.
        // The step is 1 or -1, or distance / 60 when the gap exceeds 120. For example, 0 to 301
        // steps by 5, shows 305 on the last step, and then the final line writes 301.
        int currentCoin = oldUserCoin;
        oldUserCoin = userCoin;
        int distance = userCoin - currentCoin;
        int unit = 1;
        if (distance < 0)
        {
            unit = -1;
        }
        if (Math.Abs(distance) > 120)
        {
            unit = distance / 60;
        }
        var endFrame = new WaitForEndOfFrame();
        // With a zero distance the step is 1, so one frame shows target + 1 before the exact value
        // is written.
        while ((currentCoin <= userCoin && unit > 0) || (currentCoin >= userCoin && unit < 0))
        {
            currentCoin = currentCoin + unit;
            txtCoin.text = currentCoin + "";
            yield return endFrame;
        }
        txtCoin.text = userCoin + "";
    }

    public void updateTextDiamond(bool withAnim = true)
    {
        if (withAnim)
        {
            AppManager.Instance.StartCoroutine(_updateTextDiamond());
        }
        else
        {
            txtDiamond.text = userDiamond + "";
        }
    }
    /// <summary>
    /// Same stepping as the coin animation, applied to diamonds.
    /// </summary>
    IEnumerator _updateTextDiamond()
    {
        int currentDiamond = oldUserDiamond;
        oldUserDiamond = userDiamond;
        int distance = userDiamond - currentDiamond;
        int unit = 1;
        if (distance < 0)
        {
            unit = -1;
        }
        if (Math.Abs(distance) > 120)
        {
            unit = distance / 60;
        }
        var endFrame = new WaitForEndOfFrame();
        while ((currentDiamond <= userDiamond && unit > 0) || (currentDiamond >= userDiamond && unit < 0))
        {
            currentDiamond = currentDiamond + unit;
            txtDiamond.text = currentDiamond + "";
            yield return endFrame;
        }
        txtDiamond.text = userDiamond + "";
    }

    /// <summary>
    /// Display targets for the HUD animations, loaded from player data or bumped by bonusCoin.
    /// </summary>
    private int userCoin;
    private int userDiamond;

	public void updateCoin(bool withAnim = true) {
		userCoin = PlayerDataManager.Instance.Current.coin;
		updateTextCoin (withAnim);
	}

	/// <summary>
	/// Raises only the displayed target, not the saved coin total, and animates toward it.
	/// </summary>
	public void bonusCoin(int bonus) {
        this.userCoin += bonus;
		updateTextCoin(true);
	}

	public void updateDiamond(bool withAnim = true){
		userDiamond = PlayerDataManager.Instance.Current.diamond;
		updateTextDiamond (withAnim);
	}

    public void UpdateCoinAndDiamond(bool withAnim = true)
    {
        // ReferenceEquals checks for a true null reference rather than using Unity's overloaded
        // equality for destroyed objects.
        if (!ReferenceEquals(ShopManager.Instance, null))
		{
			ShopManager.Instance.UpdateCoinsAndDiamonds(withAnim);
		}
        updateCoin(withAnim);
        updateDiamond(withAnim);
    }
    #endregion


    /*
     * State functions
     */

    #region Switch State
    public void switchReadyState()
    {
        state = State.READY;
    }
    void switchToGoalState()
    {
        state = State.GOAL;
    }
    public void switchToDelayStartState()
    {
        // Half a second of settling before updateBeforeStartState hands the board to the player.
        timecount = 0.5f;
        state = State.BEFORESTART;
    }
    /// <summary>
    /// The only place where power-ups and board touch are turned on. The hint countdown restarts
    /// from TIME_SHOW_HINT.
    /// </summary>
    public void switchToStartState()
    {
        PowerUpManager.Instance.enableTouchPowerUp();
        PowerUpManager.Instance.startTrackAlert();
        boardInstance.enableBoardTouch();
        boardInstance.startRelease();
        boardInstance.resetChainCount();
        boardInstance.debugSetSpecial();

        timecount = GameModel.Instance.TIME_SHOW_HINT;
        state = State.START;
    }
    /// <summary>
    /// Blocks power-ups and touch while cascades resolve; CROSS and DISCONNECT do the same.
    /// </summary>
    public void switchToRunState()
    {
        PowerUpManager.Instance.disableTouchPowerUp();
        PowerUpManager.Instance.stopAlertCoroutine();
        boardInstance.disableBoardTouch();
        state = State.RUN;
    }
    public void switchToCrossState()
    {
        PowerUpManager.Instance.disableTouchPowerUp();
        PowerUpManager.Instance.stopAlertCoroutine();
        boardInstance.disableBoardTouch();
        state = State.CROSS;
    }
    public void switchToComboState()
    {
        state = State.COMBO;
    }
    public void switchToSwapState()
    {
        PowerUpManager.Instance.disableTouchPowerUp();
        PowerUpManager.Instance.stopAlertCoroutine();
        state = State.SWAP;
    }
    public void switchToSwapBackState()
    {
        state = State.SWAPBACK;
    }
    void switchToMoreTurnState()
    {
        state = State.MORETURN;
    }
    public void switchToShuffleState()
    {
        state = State.SHUFFLE;
    }
    public void switchToMeoWState()
    {
        state = State.MEOW;
    }
    public void switchToRemainSpecialState()
    {
        state = State.REMAINSPECIAL;
    }
    public void switchToRemainTurnState()
    {
        state = State.REMAINTURN;
    }
    public void switchToEndProgressState()
    {
        state = State.ENDPROGRESS;
    }
    /// <summary>
    /// A win resets the random candy counters, adds one life up to 5 unless hearts are unlimited,
    /// and records the puzzle achievement before REWARD.
    /// </summary>
    public void switchToRewardState()
    {
        AppManager.Instance.IsVictory = true;
        PlayerDataManager.Instance.Current.percentCandyRandom = 0;
        PlayerDataManager.Instance.Current.TimeCandyRandomCalled = 0;
        if (!GameUtils.IsUnlimitedHeart())
        {
            PlayerDataManager.Instance.Current.life = Mathf.Clamp(PlayerDataManager.Instance.Current.life + 1, 0, 5);
        }
        Singleton<AchievementController>.Instance.AddCollectPuzzleAchivement();
        state = State.REWARD;
    }
    public void switchToEndState()
    {
        // The chest difficulty sets the two bonus terms; any unlisted difficulty leaves them at 0
        // and 1.
        MapDifficulty mapDifficulty = PlayerDataManager.Instance.Current.currentChest.GetMapDifficulty();
        int timesPerCollectItem = 0;
        int percentCandyEarn = 1;;
        switch (mapDifficulty)
        {
            case MapDifficulty.Easy:
                timesPerCollectItem = 5;
                percentCandyEarn = 4;
                break;
            case MapDifficulty.Medium:
                timesPerCollectItem = 4;
                percentCandyEarn = 6;
                break;
            case MapDifficulty.Hard:
                timesPerCollectItem = 3;
                percentCandyEarn = 8;
                break;
            case MapDifficulty.VeryHard:
                timesPerCollectItem = 2;
                percentCandyEarn = 10;
                break;
        }
        // Every third end call sets a bonus percent, and the others set 0. For example, on Medium
        // the sixth call gives (6 / 3) * 4 + 6 = 14, clamped to at most 33. After a win,
        // switchToRewardState has just zeroed the counter, so that END counts as 1.
        PlayerDataManager.Instance.Current.TimeCandyRandomCalled += 1;
        if (PlayerDataManager.Instance.Current.TimeCandyRandomCalled % 3 == 0)//== 3 call
        {
            PlayerDataManager.Instance.Current.percentCandyRandom = Mathf.Clamp((PlayerDataManager.Instance.Current.TimeCandyRandomCalled/3) * timesPerCollectItem + percentCandyEarn, 0, 33);
        }
        else
        {
            PlayerDataManager.Instance.Current.percentCandyRandom = 0;
        }
        state = State.END;
    }
    /// <summary>
    /// DISCONNECT has no handler, so the state machine idles here until another caller changes
    /// state.
    /// </summary>
    public void switchToDisconnectState()
    {
        PowerUpManager.Instance.disableTouchPowerUp();
        PowerUpManager.Instance.stopAlertCoroutine();
        boardInstance.disableBoardTouch();
        state = State.DISCONNECT;
    }
    #endregion

    #region User Input Control
    public void OnTouchBackKey()
    {
        // The back key is ignored while IsYappyTime is set. Otherwise a selected power-up is
        // cancelled first, before the menu is hidden or the quit flow is opened.
        if (IsYappyTime)
            return;

        if (PowerUpManager.Instance.mPowerUpInSelect != null)
        {
            PowerUpManager.Instance.mPowerUpInSelect.cancel();
        }
        else
        {
            if (inGameMenu.gameObject.activeInHierarchy)
            {
                if (inGameMenu.isActive)
                {
                    inGameMenu.HideMenu();
                }
                else
                {
                    inGameMenu.OnQuitButtonClick();
                }
            }
        }
    }

    #endregion

    #region System Game Control
    public void pauseGame()
    {
        if (!isPauseGame)
        {
            isPauseGame = true;
        }
    }
    public void resumeGame()
    {
        if (isPauseGame)
        {
            isPauseGame = false;
        }
    }
    public void quitGame()
    {
    }
    #endregion

    #endregion

	public void LoadLanguage()
	{
		Font FONT_LANGUAJE 							     = FontManager.Instance.GetFont (FontType.PoesenOne);
        // The turn label's first child holds the localized "moves" caption drawn under the number.
        Text txtTurnUnderCanvas = txtturn.transform.GetChild(0).GetComponent<Text>();
		txtTurnUnderCanvas.text 						 = GameText.Instance.TEXT_INGAME_HUD_MOVES;

        txtturn.font = FONT_LANGUAJE;
        txtTurnUnderCanvas.font = FONT_LANGUAJE;
        txtscore.font = FONT_LANGUAJE;
	}

    void ShowOffer(bool isMoreTurn = false)
    {
        GameInstanceBehaviour.Instance.black.turnOn();
        BoardBehaviours.Instance.disableBoardTouch();
        PowerUpManager.Instance.disableTouchPowerUp();
        // Blocks the board and power-ups behind the dark overlay while the offer dialog is open.
        // The out-of-move variant passes an extra true flag.
        var dialogOffer = AppManager.ShowDialog<DialogDDNAOffer>("prefabs/simulation/DialogDDNAOffer");
        if (isMoreTurn)
        {
            //Ban khi da out hoac moi chi con 1 chan
            dialogOffer.SetDialogData(GameConsts.CachedOffer, true, true, true);
        }
        else
        {
            dialogOffer.SetDialogData(GameConsts.CachedOffer, true, true);
        }
    }

    public void DoItemFadeFly(Vector3 startPosition, Sprite itemImage, Vector3 localScale, Vector3 Rotation, float duration = 1f, FlyAndFade.Direction direction = FlyAndFade.Direction.Up, int strength = 10)
	{
        // Takes a pooled fade object and lets its FlyAndFade component run the fly-and-fade from
        // the given start.
        GameObject go = GlobalObjectPool.Instance.getFromPoolFade (GlobalObjectPool.objectFade.items);
        FlyAndFade fadeFlyItem = go.GetComponent<FlyAndFade>();
        fadeFlyItem.Init(startPosition, itemImage, localScale, Rotation, duration, direction, strength);

	}

    void CheckRefreshLife()
    {
        // Stops the repeating check for good once lives reach 5. Nothing in this class restarts
        // it.
        if (PlayerDataManager.Instance.Current.life >= 5)
        {
            CancelInvoke ("CheckRefreshLife");
			return;
		}
		
		if (GameUtils.GetTimeRefillNextLife () <= 0) {
			// Integer division turns the refill time into a life count: a value of 0 gives 1900 /
			// 1800 = 1, and -1700 gives 3600 / 1800 = 2. The total is capped at 5, the play dialog
			// is reset and the refill timer restarts.
			int newLife = (1900 - GameUtils.GetTimeRefillNextLife ()) / 1800;
			PlayerDataManager.Instance.Current.life += newLife;
			if (PlayerDataManager.Instance.Current.life > 5) {
				PlayerDataManager.Instance.Current.life = 5;
			}
            dialogPlay.ResetState();
            //update time refresh
			GameUtils.SetTimeRefreshLife();
		}
	}

}
