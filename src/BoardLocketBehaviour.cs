/*
 * Extends the board with a locket mode, where lockets of three sizes are placed from level config
 * and collected as rewards. loadCandies creates the lockets, with ids 7, 8 and 9, before the
 * normal candies and records them in locketList. During play, hits and unify moves call
 * checkHitAround whenever cross objects or lockets remain, and the fill checks dispatch on each
 * locket's tag to the 1x1, 2x2 or 3x3 variant. collectReward records collected locket ids. Those
 * ids drive the end-game test, the per-type counters in the three gift slots, and the
 * remaining-reward list sent to the more-turns dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoardLocketBehaviour : BoardBehaviours
{
    private bool isEndLocketGame;

    /// <summary>
    /// Lockets still on the board. Entries are removed through removeLocketFromList.
    /// </summary>
    [HideInInspector]
    public List<LocketBehaviour> locketList;

    private int tempEndIndex;
    private int tempStatusIndex;

	[HideInInspector]
	public List<GameObject> locketCatchOutList = new List<GameObject>();

    /// <summary>
    /// One entry per collected locket, holding its id (7, 8 or 9). Duplicates are expected, since
    /// countCollectedGift counts them per type.
    /// </summary>
    private List<int> collectedLocketList = new List<int>();

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// The hit and the return to the run state wait for the effect's "play" event, not for the call
    /// itself.
    /// </summary>
    public virtual void createPowerUpBreak(CandyBehaviour candy)
    {
        setupPowerUpManger();

        EffectPowerUpBehaviour eff = createPowerUp(candy.mCol, candy.mRow);
        eff.InitNew("animation", "item_break", 1.0f);
        
        eff.setEventAction("play", delegate()
		{
			hitObject(candy, candy.mCol, candy.mRow);
			MonoSingleton<GameInstanceBehaviour>.Instance.switchToRunState();
		});
	}

    /// <summary>
    /// Marks the locket game as ended the moment the last locket leaves the list.
    /// </summary>
    public void removeLocketFromList(LocketBehaviour locket)
    {
        locketList.Remove(locket);

        if (locketList.Count == 0)
        {
            isEndLocketGame = true;
        }
    }

    /// <summary>
    /// Returns null when the cell is empty, and also when the object there has no LocketBehaviour.
    /// </summary>
    private LocketBehaviour getLocketScriptWithColRow(int col, int row)
    {
        GameObject obj = getObjectWithColRow(col, row);

        if (obj == null)
        {
            return null;
        }

        return obj.GetComponent<LocketBehaviour>();
    }

    public bool IsHaveLocketInList()
    {
        return locketList.Count > 0;
    }

	/// <summary>
	/// Builds one unify group. The group is stored as a list of the score, the special type, the
	/// main candy, and then each plain candy pulled toward it. The main candy is neutralised and
	/// removed from the list at the given index. The loop then handles the remaining entries from
	/// position 1 onward, using the list as it stands after that removal.
	/// </summary>
	protected override void deployUnifyList(ArrayList list, CandyBehaviour candy, int index, int score, int specialtype)
	{
		ArrayList cadyList = new ArrayList();
		
		cadyList.Add(score);
		cadyList.Add(specialtype);
		cadyList.Add(candy);

        // A candy with mPow above 1 waits as a special. Otherwise it waits as a normal candy, and
        // if it is a fish it also spawns a fish candy at its cell.
        if (candy.mPow > 1)
        {
            candy.waitunifyspecial();
        }
        else
        {
            candy.waitunifynormal();

            if (candy.isfish)
            {
                generateCandyFish(candy.mID, candy.mCol, candy.mRow);
            }
        }
        neutralCandy(candy, candy.mID, candy.mCol, candy.mRow, 0);
        list.RemoveAt(index);

        // Neighbour hits are checked only while cross objects or lockets remain. The same
        // condition guards every checkHitAround call in this class.
        if (currentCross.Count > 0 || locketList.Count > 0)
            checkHitAround(candy.mCol, candy.mRow);

        
        for (int i = 1; i < list.Count; i++)
        {
            CandyBehaviour candyTouch = (CandyBehaviour) list[i];
            
            // Candies that are null or not in their normal state are skipped. Blocked candies are
            // unblocked, specials explode, fish are caught out, and only the remaining plain
            // candies join the group and move to the main candy's board position.
            if (candyTouch != null && candyTouch.IsInNormalState())
            {
                if (candyTouch.isBlock)
                {
                    candyTouch.unblock();
                }
                else if (candyTouch.mPow > 1)
                {
                    explodeCandy(candyTouch, candyTouch.mID, candyTouch.mCol, candyTouch.mRow, 0);
                }
                else
                {
                    if (currentCross.Count > 0 || locketList.Count > 0)
                        checkHitAround(candyTouch.mCol, candyTouch.mRow);

                    if (candyTouch.isfish)
                    {
                        removeCandyFromList(candyTouch);
                        candyTouch.normalCatchOut();
                    }
                    else
                    {
                        cadyList.Add(candyTouch);
                        candyTouch.setSelfParam();
                        candyTouch.unify(getBoardPositionWithColRow(candy.mCol, candy.mRow));
                    }
                }
            }
        }

		listUnifyCandies.Add (cadyList);
	}

	/// <summary>
	/// Neighbouring cells are checked before the target takes its own hit.
	/// </summary>
	public override void hitObject(IHitable hitable, int col, int row)
    {
        if (currentCross.Count > 0 || locketList.Count > 0)
            checkHitAround(col, row);

        hitable.hit();
    }

    /// <summary>
    /// Cross objects always use the 1x1 fill. Lockets choose a fill by tag, and any tag other than
    /// "locket11" or "locket22" falls through to the 3x3 variant.
    /// </summary>
    public override void fillCrossHole()
    {
        int i;
        BoardObject obj;

        if (currentCross.Count > 0)
        {
            for (i = 0; i < currentCross.Count; i++)
            {
                obj = currentCross[i];
                fillCrossHoleObject11(obj);
            }
        }

        if (locketList.Count > 0)
        {
            for (i = 0; i < locketList.Count; i++)
            {
                obj = locketList[i];
                
                if (obj.tag == "locket11")
                {
                    fillCrossHoleObject11(obj);
                }
                else if (obj.tag == "locket22")
                {
                    fillCrossHoleObject22(obj);
                }
                else
                {
                    fillCrossHoleObject33(obj);
                }
            }
        }
    }

    /// <summary>
    /// Uses the same tag dispatch as fillCrossHole and returns true at the first object that has a
    /// candy to fill. With no cross objects and no lockets it returns false.
    /// </summary>
    public override bool IsBoardHaveCrossCandyToFill()
    {
        int i;
        BoardObject obj;

        if (currentCross.Count > 0)
        {
            for (i = 0; i < currentCross.Count; i++)
            {
                obj = currentCross[i];
                if (IsBoardHaveCrossCandyGift11(obj))
                {
                    return true;
                }
            }
        }

        if (locketList.Count > 0)
        {
            for (i = 0; i < locketList.Count; i++)
            {
                obj = locketList[i];
                
                if (obj.tag == "locket11")
                {
                    if (IsBoardHaveCrossCandyGift11(obj))
                    {
                        return true;
                    }
                }
                else if (obj.tag == "locket22")
                {
                    if (IsBoardHaveCrossCandyGift22(obj))
                    {
                        return true;
                    }
                }
                else
                {
                    if (IsBoardHaveCrossCandyGift33(obj))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

	/// <summary>
	/// Compares against the number of collected lockets, not the lockets left on the board.
	/// </summary>
	public override bool isEndGame()
	{
		return collectedLocketList.Count >= gameModel.NUM_OF_LOCKET_SPAWN;
	}
	 
	/// <summary>
	/// The config's Type selects the size: 1 makes a 1x1 locket, 2 makes a 2x2, and any other value
	/// makes a 3x3. Lockets are written into listCandies before loadCandiesNormal runs.
	/// </summary>
	protected override void loadCandies(ref GameObject[][] candies, int[][] tiles, int[][] iceCubes)
	{
        locketList = new List<LocketBehaviour>();
		List<object> locketConfig = gameModel.LocketConfig;
		for (int i = 0; i < locketConfig.Count; i++)
		{
			Dictionary<string, System.Object> dic = locketConfig[i] as Dictionary<string, System.Object>;

            int type = Convert.ToInt16(dic["Type"]);

            if (type == 1)
            {
                generateCandyNormalLocket11(Convert.ToInt16(dic["HP"]), Convert.ToInt16(dic["Col"]), Convert.ToInt16(dic["Row"]));
            }
            else if (type == 2)
            {
                generateCandyNormalLocket22(Convert.ToInt16(dic["HP"]), Convert.ToInt16(dic["Col"]), Convert.ToInt16(dic["Row"]));
            }
            else 
            {
                generateCandyNormalLocket33(Convert.ToInt16(dic["HP"]), Convert.ToInt16(dic["Col"]), Convert.ToInt16(dic["Row"]));
            }
		}

		loadCandiesNormal(ref candies, tiles, iceCubes);
	}

	/// <summary>
	/// Creates the 1x1 locket with candy id 7 and the matching name from candynameList. The 2x2 and
	/// 3x3 builders below follow the same steps with ids 8 and 9.
	/// </summary>
	private void generateCandyNormalLocket11(int hp, int col, int row)
	{
		var obj = Instantiate(Resources.Load("prefabs/puzzle/locket11")) as GameObject;
		obj.transform.SetParent(transform);

		Locket11Behaviour candyScript = obj.GetComponent<Locket11Behaviour>();
		candyScript.transform.localPosition = getBoardPositionWithColRow(col, row);

		candyScript.Init(7, hp, col, row, candynameList[7]);
		
		listCandies[col][row] = obj;

        locketList.Add(candyScript);
	}

    private void generateCandyNormalLocket22(int hp, int col, int row)
    {
        var obj = Instantiate(Resources.Load("prefabs/puzzle/locket22")) as GameObject;
        obj.transform.SetParent(transform);

        Locket22Behaviour candyScript = obj.GetComponent<Locket22Behaviour>();
        candyScript.transform.localPosition = getBoardPositionWithColRow(col, row);

        candyScript.Init(8, hp, col, row, candynameList[8]);

        listCandies[col][row] = obj;

        locketList.Add(candyScript);
    }

    private void generateCandyNormalLocket33(int hp, int col, int row)
    {
        var obj = Instantiate(Resources.Load("prefabs/puzzle/locket33")) as GameObject;
        obj.transform.SetParent(transform);

        Locket33Behaviour candyScript = obj.GetComponent<Locket33Behaviour>();
        candyScript.transform.localPosition = getBoardPositionWithColRow(col, row);

        candyScript.Init(9, hp, col, row, candynameList[9]);

        listCandies[col][row] = obj;

        locketList.Add(candyScript);
    }

	/// <summary>
	/// Registers this board as the shared BoardBehaviours instance.
	/// </summary>
	public override void setUp()
	{
		BoardBehaviours.mInstance = this;
        gameModel = GameModel.Instance;
	}

	/// <summary>
	/// Any catch-out object that still exists keeps the board from counting as settled. Destroyed
	/// Unity objects compare equal to null here, so they no longer block it.
	/// </summary>
	public override bool IsAllCandyInNormalState()
	{
		if (locketCatchOutList.Count > 0)
		{
			tempStatusIndex = 0;
			while (tempStatusIndex < locketCatchOutList.Count)
			{
				if (locketCatchOutList[tempStatusIndex] != null)
				{
					return false;
				}
				tempStatusIndex++;
			}
		}

		return base.IsAllCandyInNormalState();
	}

	private int countCollectedGift(int id)
	{
        int j = 0;
        for (int i = 0; i < collectedLocketList.Count; i++)
        {
            if (collectedLocketList[i] == id)
            {
                j++;
            }
        }

        return j;
	}

    /// <summary>
    /// Hides each gift slot whose maximum is 0, then repositions the slots that remain. The order
    /// of assignments matters.
    /// </summary>
    public override void setUpReward()
    {
        base.setUpReward();

        List<int> remainLocket = new List<int>{1,2,3};

        if (GameModel.Instance.GIFT_TYPE_1_MAX == 0)
        {
            MonoSingleton<GameInstanceBehaviour>.Instance.gift1Transform.gameObject.SetActive(false);
            remainLocket.Remove(1);
        }

        if (GameModel.Instance.GIFT_TYPE_2_MAX == 0)
        {
            MonoSingleton<GameInstanceBehaviour>.Instance.gift2Transform.gameObject.SetActive(false);
            remainLocket.Remove(2);
        }

        if (GameModel.Instance.GIFT_TYPE_3_MAX == 0)
        {
            MonoSingleton<GameInstanceBehaviour>.Instance.gift3Transform.gameObject.SetActive(false);
            remainLocket.Remove(3);
        }

        // When one slot remains and it is slot 1 or 3, that slot takes slot 2's position. When
        // only slot 2 remains, it stays where it is.
        if (remainLocket.Count == 1)
        {
            if (remainLocket[0] == 1)
            {
                MonoSingleton<GameInstanceBehaviour>.Instance.gift1Transform.position = MonoSingleton<GameInstanceBehaviour>.Instance.gift2Transform.position;
            }
            else if (remainLocket[0] == 3)
            {
                MonoSingleton<GameInstanceBehaviour>.Instance.gift3Transform.position = MonoSingleton<GameInstanceBehaviour>.Instance.gift2Transform.position;
            }
        } 
        else if (remainLocket.Count == 2)
        {
            // When slot 1 is hidden, slot 3 first takes slot 2's position, and only then does slot
            // 2 move to slot 1's position. Reversing these two lines would place both slots at
            // slot 1's position. When slot 2 is hidden, slot 3 fills its position. When slot 3 is
            // hidden, nothing moves.
            if (!remainLocket.Contains(1))
            {
                MonoSingleton<GameInstanceBehaviour>.Instance.gift3Transform.position = MonoSingleton<GameInstanceBehaviour>.Instance.gift2Transform.position;
                MonoSingleton<GameInstanceBehaviour>.Instance.gift2Transform.position = MonoSingleton<GameInstanceBehaviour>.Instance.gift1Transform.position;
            }
            else if (!remainLocket.Contains(2))
            {
                MonoSingleton<GameInstanceBehaviour>.Instance.gift3Transform.position = MonoSingleton<GameInstanceBehaviour>.Instance.gift2Transform.position;   
            }
        }
    }

	/// <summary>
	/// Updates only the visible slots, showing each as "collected/max" for ids 7, 8 and 9. For
	/// example, two id-8 entries with a maximum of 2 show "2/2" and switch on the slot's second
	/// child.
	/// </summary>
	public override void updateRewardText()
	{
        int collectedCount = 0;
        if (MonoSingleton<GameInstanceBehaviour>.Instance.gift1Transform.gameObject.activeSelf)
        {
            collectedCount = countCollectedGift(7);

            MonoSingleton<GameInstanceBehaviour>.Instance.gift1Transform.GetChild(0).GetComponent<Text>().text = collectedCount + "/" + GameModel.Instance.GIFT_TYPE_1_MAX;
            if (collectedCount >= GameModel.Instance.GIFT_TYPE_1_MAX)
            {
                MonoSingleton<GameInstanceBehaviour>.Instance.gift1Transform.GetChild(1).gameObject.SetActive(true);
            }
        }

        if (MonoSingleton<GameInstanceBehaviour>.Instance.gift2Transform.gameObject.activeSelf)
        {
            collectedCount = countCollectedGift(8);

            MonoSingleton<GameInstanceBehaviour>.Instance.gift2Transform.GetChild(0).GetComponent<Text>().text = collectedCount + "/" + GameModel.Instance.GIFT_TYPE_2_MAX;
            if (collectedCount >= GameModel.Instance.GIFT_TYPE_2_MAX)
            {
                MonoSingleton<GameInstanceBehaviour>.Instance.gift2Transform.GetChild(1).gameObject.SetActive(true);
            }
        }

        if (MonoSingleton<GameInstanceBehaviour>.Instance.gift3Transform.gameObject.activeSelf)
        {
            collectedCount = countCollectedGift(9);

            MonoSingleton<GameInstanceBehaviour>.Instance.gift3Transform.GetChild(0).GetComponent<Text>().text = collectedCount + "/" + GameModel.Instance.GIFT_TYPE_3_MAX;
            if (collectedCount >= GameModel.Instance.GIFT_TYPE_3_MAX)
            {
                MonoSingleton<GameInstanceBehaviour>.Instance.gift3Transform.GetChild(1).gameObject.SetActive(true);
            }
        }
    }

	public override int getMaxReward()
	{
	    return gameModel.NUM_OF_LOCKET_SPAWN;
	}

	/// <summary>
	/// Converts locket ids to gift types using id minus 6, so 7 becomes 1, 8 becomes 2 and 9
	/// becomes 3. There is one entry per locket still on the board.
	/// </summary>
	public override List<int> getRemainListReward()
	{
		List<int> tempList = new List<int>();

		for (int i = 0; i < locketList.Count; i++)
		{
            tempList.Add(locketList[i].mID - 7 + 1);
		}

		return tempList;
	}

	public override bool isHaveReward()
	{
		return collectedLocketList.Count > 0;
	}

    /// <summary>
    /// This uses equality, while isEndGame uses "at least".
    /// </summary>
    public override bool isGetAllReward()
	{
		return collectedLocketList.Count == getMaxReward();
	}

	/// <summary>
	/// Each call records one locket id, adds one reward, and refreshes the counters.
	/// </summary>
	public override void collectReward(int id)
	{
		collectedLocketList.Add(id);
		MonoSingleton<GameInstanceBehaviour>.Instance.addReward(1);
        
	    updateRewardText();
	}

    private void UpdateMission(int mId)
    {
    }

    /// <summary>
    /// isFinishShowReward is set whether or not anything has been collected.
    /// </summary>
    public override void showReward()
    {
	    if ( (collectedLocketList != null) && (collectedLocketList.Count > 0) )
	    {
        }

       isFinishShowReward = true;
	}

    /// <summary>
    /// Resets the completion and purchase flags before the dialog opens, and passes the dialog the
    /// gift types of the lockets still on the board.
    /// </summary>
    public override void showMoreTurnBoard()
    {
        isFinishShowMoreTurn = false;
        isPurchaseMoreTurnSuccess = false;
        MonoSingleton<GameInstanceBehaviour>.Instance.resourceHUD.SetActive(true);

        if (IsBoardTouchable)
        {
            IsBoardTouchable = false;
        }

        DialogMoreTurnBehaviour e = AppManager.ShowDialog<DialogMoreTurnBehaviour>("prefabs/puzzle/dialog/DialogMoreTurn");
        e.loadMoreTurnGiftReward(getRemainListReward());
    }

    /// <summary>
    /// The text components are found by child index paths inside the dialog prefab. The finished
    /// board is passed to showGoalBoardProcess with the value 3.0f.
    /// </summary>
    public override void showGoalBoard()
    {
        isFinishShowGoal = false;

        GameObject go = Instantiate(Resources.Load("prefabs/puzzle/DialogGoalBoardLocket")) as GameObject;
        go.transform.localScale *= gameModel.GlobalScale;
        go.transform.position = Vector3.zero;
        
        Text goalDesc = AppManager.SafeGetChildComponent<Text>(go.transform, 0, 2);
        goalDesc.font = FontManager.Instance.GetFont(FontType.ChaleOne);
        goalDesc.text = GameText.Instance.TEXT_GOAL_LOCK_DESC;

        Text goalTitle = AppManager.SafeGetChildComponent<Text>(go.transform, 0, 1, 0);
        goalTitle.font = FontManager.Instance.GetFont(FontType.ChaleOne);
        goalTitle.text = GameText.Instance.TEXT_GOAL_TITLE;

        StartCoroutine(showGoalBoardProcess(go, 3.0f));
    }

}
