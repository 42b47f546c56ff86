/*
 * Runs a board mode where gifts one, two or three columns wide drop in from the top, one at a
 * time, and each collected gift counts toward the level goal. The drop order comes from two
 * parallel queues in gameModel: GIFT_LIST holds the type and GIFT_COL the left column, and both
 * are read and popped at index 0. genBoardAtTop spawns the head of the queue only while giftList
 * is empty, and removeGiftFromList pops the queue and moves the drop indicators to the next entry.
 * Collected gift ids (7, 8, 9 for types 1, 2, 3) fill collectedGiftList, which drives the
 * end-of-game check and the reward counters.
 */
using System.Collections.Generic;
using AssemblyCSharp;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using TickedPriorityQueue;

/// <summary>
/// Extends BoardBehaviours with gift spawning, gift-aware fill checks, drop indicators and gift
/// reward bookkeeping; loadCandies must run before the other methods because it creates giftList
/// and dropIndicators.
/// </summary>
public class BoardGiftBehaviour : BoardBehaviours
{
    //====================================================================================================
    [HideInInspector]
    public List<BoardObject> giftList;
    
    /// <summary>
    /// Any non-null entry here makes IsAllCandyInNormalState report false; null entries are allowed
    /// and ignored.
    /// </summary>
    [HideInInspector]
    public List<GameObject> giftCatchOutList = new List<GameObject>();

    //====================================================================================================
    private List<int> collectedGiftList = new List<int>();

    /// <summary>
    /// Scratch index shared across calls to IsAllCandyInNormalState instead of a local loop
    /// variable.
    /// </summary>
    private int tempStatusIndex;

    // UI
    private SpineAnimationBehaviour[] dropIndicators;

    //====================================================================================================

	override public void OnDestroy()
    {
		base.OnDestroy();
    }
	
	//----------------------------------------------
	override public bool IsAllCandyInNormalState()
    {
        // The board counts as settled only when every entry of giftCatchOutList is null; for
        // example [null, obj] returns false at index 1 without reaching the base check.
        if (giftCatchOutList.Count > 0)
        {
            tempStatusIndex = 0;
            while (tempStatusIndex < giftCatchOutList.Count)
            {
                if (giftCatchOutList[tempStatusIndex] != null)
                {
                    return false;
                }
                ++tempStatusIndex;
            }
        }
        return base.IsAllCandyInNormalState();
    }
	
	//----------------------------------------------
	virtual public void createPowerUpBreak(CandyBehaviour candy)
    {
		setupPowerUpManger();
        // The break effect is created at the candy's own cell.
        EffectPowerUpBehaviour powerUp = createPowerUp(candy.mCol, candy.mRow);

		powerUp.InitNew("animation", "item_break", 1);
        // The candy is not hit right away: hitObject and the switch back to run state wait for the
        // power-up's "play" event.
        powerUp.setEventAction("play", () =>
            {
                this.hitObject(candy, candy.mCol, candy.mRow);
                GameInstanceBehaviour.Instance.switchToRunState();
            }
        );
    }
	
	//----------------------------------------------
    override public void fillCrossHole()
    {
        // Logical fill in cross hole
        // Gift 1x1
        if (currentCross.Count > 0)
        {
            // 1x1 gifts are taken from currentCross and filled without any state check.
            for (int i = 0; i < currentCross.Count; i++)
            {
                BoardObject gift = currentCross[i];
                fillCrossHoleObject11(gift);
            }
        }

        // Gift 2x2 && 3x3
        if (giftList.Count > 0)
        {
            for (int i = 0; i < giftList.Count; i++)
            {
                BoardObject gift = giftList[i];
                // Larger gifts are filled only while in normal state, and only when tagged gift22
                // or gift33; other tags are skipped.
                if (gift.IsInNormalState())
                {
                    if (gift.tag == "gift22")
                    {
                        fillCrossHoleObject22(gift);
                    }
                    else if (gift.tag == "gift33")
                    {
                        fillCrossHoleObject33(gift);
                    }
                }
            }
        }
    }

    //----------------------------------------------
    override public bool IsBoardHaveCrossCandyToFill()
    {
        // Returns true at the first 1x1 cross or larger gift that still has a hole to fill; gifts
        // tagged neither gift22 nor gift33 are never checked.
        if (currentCross.Count > 0)
        {
            for (int i = 0; i < currentCross.Count; i++)
            {
                var cross = (BoardObject)currentCross[i];
                if (IsBoardHaveCrossCandyGift11(cross))
                {
                    return true;
                }
            }
        }

        if (giftList.Count > 0)
        {
            for (int i = 0; i < giftList.Count; i++)
            {
                BoardObject gift = giftList[i];
                if (gift.tag == "gift22")
                {
                    if (IsBoardHaveCrossCandyGift22(gift))
                    {
                        return true;
                    }
                }
                else if (gift.tag == "gift33")
                {
                    if (IsBoardHaveCrossCandyGift33(gift))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    //----------------------------------------------
    override public void genBoardAtTop() {
        // Spawns at most one gift at a time, since giftList must be empty. For the queue head,
        // type 1 spawns a 1x1, type 2 a 2x2 and any other value a 3x3. For example GIFT_LIST [2,1]
        // with GIFT_COL [4,0] spawns a 2x2 at column 4. The base top generation runs afterward in
        // every case.
        if (giftList.Count == 0 && gameModel.GIFT_LIST.Count > 0)
        {
            int type = gameModel.GIFT_LIST[0];
            if (type == 1)
            {
                genBoardAtTopGift11(gameModel.GIFT_COL[0]);
            }
            else if (type == 2)
            {
                genBoardAtTopGift22(gameModel.GIFT_COL[0]);
            }
            else
            {
                genBoardAtTopGift33(gameModel.GIFT_COL[0]);
            }
        }

        base.genBoardAtTop();
    }

    //----------------------------------------------
    override protected float getBonusHigh(GameObject obj)
    {
        // Height used for an object by type: gift22 is two tiles, gift33 and giftpart are three,
        // and anything else is one.
        if (obj.tag == "gift22")
        {
            return boardTileH * 2;
        }
        else if (obj.tag == "gift33")
        {
            return boardTileH * 3;
        }
        else if (obj.tag == "giftpart")
        {
            return boardTileH * 3;
        }
        return boardTileH;
    }

    //----------------------------------------------
    private void genBoardAtTopGift11(int col)
    {
        // ListTopRow gives the target row for the column; a negative value, or an occupied cell,
        // means nothing spawns this call.
        int endGenRow = ListTopRow[col];
        if (endGenRow >= 0 && listCandies[col][endGenRow] == null)
        {
            // The start height begins just past the visible line. The scan then finds the first
            // object in a higher row of this column and raises the start to one tile past it. For
            // example, with visibleliney 5, tileH 1 and an object at y 5.2, top becomes 6.2 rather
            // than 5.5.
            float top = this.visibleliney + 0.5f;

            for (int i = endGenRow + 1; i < boardRow; i++)
            {
                GameObject obj = listCandies[col][i];
                if (obj != null)
                {
                    if (top < obj.transform.localPosition.y + boardTileH)
                    {
                        top = obj.transform.localPosition.y + boardTileH;
                    }
                    break;
                }
            }

            generateCandyNewGenGift11(col, endGenRow, top);
        }
    }

    //----------------------------------------------
    private bool isColRowQualifiedForGenGift22(int col, int row)
    {
        // For a 2x2 the anchor cell and its right neighbour must be empty, the neighbour tile must
        // be normal, and every lower-index row of col+1 must be empty. Only the right column is
        // scanned down. The caller must leave room for col+1 in the column range.
        if (listCandies[col][row] != null || listCandies[col + 1][row] != null || !IsBoardTileNormalAtColRow(col + 1, row))
        {
            return false;
        }
        for (int rowdown = row - 1; rowdown >= 0; rowdown--)
        {
            if (listCandies[col + 1][rowdown] != null)
            {
                return false;
            }
        }
        return true;
    }

    //----------------------------------------------
    private void genBoardAtTopGift22(int col)
    {
        int endGenRow = ListTopRow[col];
        if (endGenRow >= 0 && isColRowQualifiedForGenGift22(col, endGenRow))
        {
            float top = visibleliney + 0.5f;

            // Both columns are checked row by row, and the scan stops at the first object found in
            // either; the offset is two tiles to fit the gift's height.
            for (int i = endGenRow + 1; i < boardRow; i++)
            {
                GameObject obj = listCandies[col][i];
                if (obj != null)
                {
                    if (top < obj.transform.localPosition.y + boardTileH * 2)
                    {
                        top = obj.transform.localPosition.y + boardTileH * 2;
                    }
                    break;
                }

                obj = listCandies[col + 1][i];
                if (obj != null)
                {
                    if (top < obj.transform.localPosition.y + boardTileH * 2)
                    {
                        top = obj.transform.localPosition.y + boardTileH * 2;
                    }
                    break;
                }
            }

            generateCandyNewGenGift22(col, endGenRow, top);
        }
    }

    //----------------------------------------------
    private bool isColRowQualifiedForGenGift33(int col, int row)
    {
        // Same rule as the 2x2 check but across col+1 and col+2, so col must leave two columns of
        // room.
        if (listCandies[col][row] != null || listCandies[col + 1][row] != null || listCandies[col + 2][row] != null || !IsBoardTileNormalAtColRow(col + 1, row) || !IsBoardTileNormalAtColRow(col + 2, row))
        {
            return false;
        }
        for (int rowdown = row - 1; rowdown >= 0; rowdown--)
        {
            if (listCandies[col + 1][rowdown] != null || listCandies[col + 2][rowdown] != null)
            {
                return false;
            }
        }
        return true;
    }

    //----------------------------------------------
    private void genBoardAtTopGift33(int col)
    {
        int endGenRow = ListTopRow[col];
        if (endGenRow >= 0 && isColRowQualifiedForGenGift33(col, endGenRow))
        {
            float top = visibleliney + 0.5f;

            // Three columns are scanned per row with a three-tile offset, and the first hit in any
            // column ends the scan.
            for (int i = endGenRow + 1; i < boardRow; i++)
            {
                GameObject obj = listCandies[col][i];
                if (obj != null)
                {
                    if (top < obj.transform.localPosition.y + boardTileH * 3)
                    {
                        top = obj.transform.localPosition.y + boardTileH * 3;
                    }
                    break;
                }

                obj = listCandies[col + 1][i];
                if (obj != null)
                {
                    if (top < obj.transform.localPosition.y + boardTileH * 3)
                    {
                        top = obj.transform.localPosition.y + boardTileH * 3;
                    }
                    break;
                }

                obj = listCandies[col + 2][i];
                if (obj != null)
                {
                    if (top < obj.transform.localPosition.y + boardTileH * 3)
                    {
                        top = obj.transform.localPosition.y + boardTileH * 3;
                    }
                    break;
                }
            }

            generateCandyNewGenGift33(col, endGenRow, top);
        }
    }

    //----------------------------------------------
    public void generateCandyNewGenGift11(int col, int row, float sy)
    {
        // The prefab is instantiated, parented under the board, and its scale is reset to one.
        GameObject candy = Instantiate(Resources.Load("prefabs/puzzle/gift11")) as GameObject;
        candy.transform.SetParent(transform);
        candy.transform.localScale = Vector3.one;

        var gift = candy.GetComponent<Gift11Behaviour>();

        // The id 7 is the value updateRewardText counts for the type-1 slot; the 2x2 and 3x3 paths
        // use 8 and 9.
        initGift11Gen(gift, 7, col, row, sy);
        // Only the anchor cell holds the gift object.
        listCandies[col][row] = candy;
        // Adding to giftList blocks further spawns in genBoardAtTop until removeGiftFromList
        // removes it.
        giftList.Add(gift);

        // The queued gift is now on the board, so its indicators are hidden; removeGiftFromList
        // shows the next one.
        hideIndicator();
    }

    //----------------------------------------------
    public void generateCandyNewGenGift22(int col, int row, float sy)
    {
        GameObject candy = Instantiate(Resources.Load("prefabs/puzzle/gift22")) as GameObject;
        candy.transform.SetParent(transform);
        candy.transform.localScale = Vector3.one;

        var gift = candy.GetComponent<Gift22Behaviour>();

        initGift22Gen(gift, 8, col, row, sy);
        listCandies[col][row] = candy;
        giftList.Add(gift);

        // The board-wide flag is raised for multi-cell gifts.
        hasGiftInBoard = true;
        hideIndicator();
    }

    //----------------------------------------------
    public void generateCandyNewGenGift33(int col, int row, float sy)
    {
        GameObject candy = Instantiate(Resources.Load("prefabs/puzzle/gift33")) as GameObject;
        candy.transform.SetParent(transform);
        candy.transform.localScale = Vector3.one;

        var gift = candy.GetComponent<Gift33Behaviour>();

        initGift33Gen(gift, 9, col, row, sy);
        listCandies[col][row] = candy;
        giftList.Add(gift);

        hasGiftInBoard = true;
        hideIndicator();
    }

    //----------------------------------------------
    private void initGift11Gen(Gift11Behaviour gift, int id, int col, int row, float starty)
    {
        // The position is set at the start height before InitGen, which also receives the final
        // board position. candynameList is indexed by id, so it needs at least ten entries for id
        // 9.
        this.setObjectPosition(gift.transform, col, row, starty);
        gift.InitGen(id, col, row, candynameList[id], this.getBoardPositionWithColRow(col, row));
    }

    //----------------------------------------------
    private void initGift22Gen(Gift22Behaviour gift, int id, int col, int row, float starty)
    {
        this.setObjectPosition(gift.transform, col, row, starty);
        gift.InitGen(id, col, row, candynameList[id], this.getBoardPositionWithColRow(col, row));
    }

    //----------------------------------------------
    private void initGift33Gen(Gift33Behaviour gift, int id, int col, int row, float starty)
    {
        this.setObjectPosition(gift.transform, col, row, starty);
        gift.InitGen(id, col, row, candynameList[id], this.getBoardPositionWithColRow(col, row));
    }

    //---------------------------------------------------
    public void showIndicator(int type, int col)
    {
        // Types outside 1 to 3 leave the indicators as they are.
        if (type == 1)
        {
            loadIndicatorType1(col);
        }
        else if (type == 2)
        {
            loadIndicatorType2(col);
        }
        else if (type == 3)
        {
            loadIndicatorType3(col);
        }
    }
    
    //---------------------------------------------------
    private void loadIndicatorPositionAndSkin(SpineAnimationBehaviour indicator, int col, string skin)
    {
        // Each indicator sits one tile height in y from the row-0 position of its column, and is
        // activated before its skin is set.
        var pos = getBoardPositionWithColRow(col, 0);
        pos.y += boardTileH;
        indicator.transform.localPosition = pos;
        indicator.gameObject.SetActive(true);
        indicator.setSkin(skin, false);
    }

    //---------------------------------------------------
    private void loadIndicatorType1(int col)
    {
        // A single-column drop uses only indicator 0, so 1 and 2 are hidden in case a wider gift
        // left them on.
        dropIndicators[1].gameObject.SetActive(false);
        dropIndicators[2].gameObject.SetActive(false);
        
        loadIndicatorPositionAndSkin(dropIndicators[0], col, "Common");
    }

    //---------------------------------------------------
    private void loadIndicatorType2(int col)
    {
        // Two-column drops show indicators 0 and 1 over col and col+1 and hide the third.
        dropIndicators[2].gameObject.SetActive(false);
        
        loadIndicatorPositionAndSkin(dropIndicators[0], col, "Rare");
        loadIndicatorPositionAndSkin(dropIndicators[1], col + 1, "Rare");
    }

     //---------------------------------------------------
    private void loadIndicatorType3(int col)
    {
        // Three-column drops use all three indicators, so nothing needs hiding.
        loadIndicatorPositionAndSkin(dropIndicators[0], col, "Legendary");
        loadIndicatorPositionAndSkin(dropIndicators[1], col + 1, "Legendary");
        loadIndicatorPositionAndSkin(dropIndicators[2], col + 2, "Legendary");
    }

    //---------------------------------------------------
    public void hideIndicator()
    {
        for (int i = 0; i < dropIndicators.Length; i++)
        {
            dropIndicators[i].gameObject.SetActive(false);
        }
    }

    //----------------------------------------------
    public void removeGiftFromList(BoardObject gift)
    {
        // The queue heads are popped no matter which gift is passed, so each removal must match
        // the gift that was spawned from index 0. For example GIFT_LIST [2,3] with GIFT_COL [4,1]
        // becomes [3] and [1], and indicators then light columns 1 to 3.
        this.giftList.Remove(gift);

        gameModel.GIFT_LIST.RemoveAt(0);
        gameModel.GIFT_COL.RemoveAt(0);
        if (gameModel.GIFT_LIST.Count > 0)
        {
            showIndicator(gameModel.GIFT_LIST[0], gameModel.GIFT_COL[0]);
        }
        else
        {
            hideIndicator();
        }
    }

    //----------------------------------------------
    override protected void loadCandies(ref GameObject[][] candies, int[][] tiles, int[][] iceCubes)
    {
        // giftList and the three indicators are created before base loading. Each indicator is
        // initialised and hidden, then showIndicator lights the first queue entry, which requires
        // GIFT_LIST and GIFT_COL to be non-empty at load.
        giftList = new List<BoardObject>();

        dropIndicators = new SpineAnimationBehaviour[3];
        for (int i = 0; i < dropIndicators.Length; i++)
        {
            GameObject tmp = Instantiate(Resources.Load("prefabs/puzzle/DropIndicator")) as GameObject;
            tmp.transform.SetParent(transform);

            dropIndicators[i] = tmp.GetComponent<SpineAnimationBehaviour>();
            dropIndicators[i].Init();
            tmp.SetActive(false);
        }
        showIndicator(gameModel.GIFT_LIST[0], gameModel.GIFT_COL[0]);

        base.loadCandies(ref candies, tiles, iceCubes);
    }

    //---------------------------------------------------
    public override bool isEndGame()
    {
        // Uses >=, so the game also ends if more gifts are collected than NUM_OF_GIFT_SPAWN.
        return collectedGiftList.Count >= gameModel.NUM_OF_GIFT_SPAWN;
    }

    //---------------------------------------------------
    public override void setUpReward()
    {
        base.setUpReward();
        // Reward slots whose type has a max of 0 are hidden, and the remaining slots are shifted
        // toward the slot-2 position.
        List<int> giftRealType = new List<int>{ 1, 2, 3 };

        if (GameModel.Instance.GIFT_TYPE_1_MAX == 0)
        {
            GameInstanceBehaviour.Instance.gift1Transform.gameObject.SetActive(false);
            giftRealType.Remove(1);
        }

        if (GameModel.Instance.GIFT_TYPE_2_MAX == 0)
        {
            GameInstanceBehaviour.Instance.gift2Transform.gameObject.SetActive(false);
            giftRealType.Remove(2);
        }

        if (GameModel.Instance.GIFT_TYPE_3_MAX == 0)
        {
            GameInstanceBehaviour.Instance.gift3Transform.gameObject.SetActive(false);
            giftRealType.Remove(3);
        }

        // With one type left, type 1 or type 3 moves onto slot 2's position and type 2 stays where
        // it is.
        if (giftRealType.Count == 1)
        {
            if (giftRealType[0] == 1)
            {
                GameInstanceBehaviour.Instance.gift1Transform.position = GameInstanceBehaviour.Instance.gift2Transform.position;
            }
            else if (giftRealType[0] == 3)
            {
                GameInstanceBehaviour.Instance.gift3Transform.position = GameInstanceBehaviour.Instance.gift2Transform.position;
            }
        }
        else if (giftRealType.Count == 2 && !giftRealType.Contains(1))
        {
            
            // Slot 3 must copy slot 2's position before slot 2 moves to slot 1's, or slot 3 would
            // land on slot 1. When types 1 and 2 remain, or all three or none remain, nothing
            // moves.
            GameInstanceBehaviour.Instance.gift3Transform.position = GameInstanceBehaviour.Instance.gift2Transform.position;
            GameInstanceBehaviour.Instance.gift2Transform.position = GameInstanceBehaviour.Instance.gift1Transform.position;
        }
        else if (giftRealType.Count == 2 && !giftRealType.Contains(2))
        {
            // With types 1 and 3 left, type 3 closes the gap at slot 2.
            GameInstanceBehaviour.Instance.gift3Transform.position = GameInstanceBehaviour.Instance.gift2Transform.position;
        }
    }

    //---------------------------------------------------
    int countCollectedGift(int id)
    {
        // Counts how many times id appears in collectedGiftList.
        int countCollect = 0;
        for (int i = 0; i < collectedGiftList.Count; i++)
        {
            if (collectedGiftList[i] == id)
            {
                countCollect++;
            }
        }

        return countCollect;
    }

    //---------------------------------------------------
    public override void updateRewardText()
    {
        // Ids 7, 8 and 9 feed slots 1, 2 and 3, and hidden slots are skipped. Child 0 shows
        // "count/max", and child 1 is turned on once the count reaches the max. For example,
        // collected [7,7,9] with a type-1 max of 2 shows "2/2" and activates child 1; nothing here
        // turns it off again.
        int countCollect = 0;
        if (GameInstanceBehaviour.Instance.gift1Transform.gameObject.activeSelf)
        {
            countCollect = countCollectedGift(7);
            GameInstanceBehaviour.Instance.gift1Transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = countCollect + "/" + GameModel.Instance.GIFT_TYPE_1_MAX;

            if (countCollect >= GameModel.Instance.GIFT_TYPE_1_MAX)
            {
                GameInstanceBehaviour.Instance.gift1Transform.GetChild(1).gameObject.SetActive(true);
            }
        }

        if (GameInstanceBehaviour.Instance.gift2Transform.gameObject.activeSelf)
        {
            countCollect = countCollectedGift(8);
            GameInstanceBehaviour.Instance.gift2Transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = countCollect + "/" + GameModel.Instance.GIFT_TYPE_2_MAX;

            if (countCollect >= GameModel.Instance.GIFT_TYPE_2_MAX)
            {
                GameInstanceBehaviour.Instance.gift2Transform.GetChild(1).gameObject.SetActive(true);
            }
        }

        if (GameInstanceBehaviour.Instance.gift3Transform.gameObject.activeSelf)
        {
            countCollect = countCollectedGift(9);
            GameInstanceBehaviour.Instance.gift3Transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = countCollect + "/" + GameModel.Instance.GIFT_TYPE_3_MAX;

            if (countCollect >= GameModel.Instance.GIFT_TYPE_3_MAX)
            {
                GameInstanceBehaviour.Instance.gift3Transform.GetChild(1).gameObject.SetActive(true);
            }
        }
    }

    //---------------------------------------------------
    public override int getMaxReward()
    {
        // The goal is the number of gifts the level spawns.
        return gameModel.NUM_OF_GIFT_SPAWN;
    }

    //---------------------------------------------------
    public override List<int> getRemainListReward()
    {
        // Returns gameModel's own list, so callers see later pops by removeGiftFromList.
        return gameModel.GIFT_LIST;
    }

    //---------------------------------------------------
    public override bool isHaveReward()
    {
        // True once at least one gift has been collected.
        return this.collectedGiftList.Count > 0;
    }

    //---------------------------------------------------
    public override bool isGetAllReward()
    {
        // Uses exact equality, unlike isEndGame's >=.
        return this.collectedGiftList.Count == getMaxReward();
    }

    //---------------------------------------------------
    public override void collectReward(int id)
    {
        // Each collected gift is recorded by id and adds one reward on the game instance.
        this.collectedGiftList.Add(id);
        MonoSingleton<GameInstanceBehaviour>.Instance.addReward(1);
    }

    //---------------------------------------------------
    public override void showReward()
    {
        if (collectedGiftList != null)
        {
        }

        // The reward display is marked finished right away.
        isFinishShowReward = true;
    }

    //---------------------------------------------------
    public override void showGoalBoard()
    {
        // isFinishShowGoal is cleared before the dialog is built, and the dialog is handed to
        // showGoalBoardProcess with 3.
        isFinishShowGoal = false;
        GameObject dialogGoal = Instantiate(Resources.Load("prefabs/puzzle/DialogGoalBoardGift")) as GameObject;
        dialogGoal.transform.localScale *= gameModel.GlobalScale;
        dialogGoal.transform.position = Vector3.zero;

        // Child path (0,2) holds the goal description text and (0,1,0) the title, and both get the
        // same font.
        UnityEngine.UI.Text targetText = AppManager.SafeGetChildComponent<UnityEngine.UI.Text>(dialogGoal.transform, 0, 2);
        targetText.font = FontManager.Instance.GetFont(FontType.ChaleOne);
        targetText.text = GameText.Instance.TEXT_GOAL_GIFT_DESC;

        targetText = AppManager.SafeGetChildComponent<UnityEngine.UI.Text>(dialogGoal.transform, 0, 1, 0);
        targetText.font = FontManager.Instance.GetFont(FontType.ChaleOne);
        targetText.text = GameText.Instance.TEXT_GOAL_TITLE;
        StartCoroutine(showGoalBoardProcess(dialogGoal, 3));
    }

    //---------------------------------------------------
    public override void showMoreTurnBoard()
    {
        // Both more-turn flags are reset and the resource HUD is shown before the dialog opens.
        isFinishShowMoreTurn = false;
        isPurchaseMoreTurnSuccess = false;
        GameInstanceBehaviour.Instance.resourceHUD.SetActive(true);

        // Touch is turned off while the more-turn dialog is open.
        if (IsBoardTouchable)
        {
            IsBoardTouchable = false;
        }

        var dialog = AppManager.ShowDialog<DialogMoreTurnBehaviour>("prefabs/puzzle/dialog/DialogMoreTurn");
        // The dialog receives the live remaining gift queue from getRemainListReward.
        dialog.loadMoreTurnGiftReward(getRemainListReward());
    }
}
