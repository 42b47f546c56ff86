/*
 * Runs a match-three puzzle board as a Unity component: it builds the grid from the level's tile
 * map, turns touches and swipes into swaps, finds hint moves and matches, merges or clears matched
 * candies with score popups, fires special-candy, combo and power-up explosions, refills the board
 * from the top and plays the end-of-level sequences. Every board object lives in listCandies,
 * indexed [column][row] with row 0 at the top, while the level map listTiles is indexed
 * [row][column]. setUp must run before loadBoard, because loadBoard reads gameModel. Matching
 * keeps state across calls: matchThreeDic gathers groups until applyMatchThreeCandyDic consumes
 * them, listUnifyCandies holds merges until checkUnifyStatus finishes them, and
 * startObject/endObject keep the last swap pair for swapBack and the swap match check.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BoardBehaviours : MonoBehaviour
{
	/// <summary>
	/// Chance, in percent, that randomCandyId returns the most-drawn id instead of a uniform pick.
	/// loadBoard sets it from the player's percentCandyRandom.
	/// </summary>
	[HideInInspector]
	public float currentRandom;

	/// <summary>
	/// Grid size, set in loadBoard from the tile map: boardRow is the number of map rows and
	/// boardColumn the length of the first row.
	/// </summary>
	public int boardColumn, boardRow;
	/// <summary>
	/// Unscaled tile size in board-local units. It is used for local positions such as
	/// getBoardPositionWithColRow and the spawn heights.
	/// </summary>
	public float boardTileW, boardTileH;
	/// <summary>
	/// Tile size multiplied by gameModel.GlobalScale. World-space code uses it: touch-to-cell
	/// mapping and line-effect offsets.
	/// </summary>
	public float boardTileWScale, boardTileHScale;

	/// <summary>
	/// Board contents indexed [column][row]. A null entry is an empty or unplayable cell. Every
	/// move, swap and removal must keep this array in step with each object's mCol/mRow.
	/// </summary>
	public GameObject[][] listCandies;
	protected GameModel gameModel;

	/// <summary>
	/// Singleton reference. setUp assigns it and OnDestroy clears it.
	/// </summary>
	protected static BoardBehaviours mInstance;

	/// <summary>
	/// Per column, the first (topmost) playable row, or -1 when the column has none. The refill
	/// methods spawn new candies at this row.
	/// </summary>
	protected int[] ListTopRow;
	protected string[] candynameList;
	protected int[] candytypeList;
	/// <summary>
	/// Camera half-height plus one tile. loadCandiesFlying uses it as the start height of flying
	/// candies.
	/// </summary>
	protected float sizey;
	/// <summary>
	/// Board-local y of the top edge of the grid. New candies start above this line.
	/// </summary>
	protected float visibleliney;
	/// <summary>
	/// World position of the grid's top-left corner. GetColRowWithPosition measures touches from
	/// it.
	/// </summary>
	protected Vector3 WorldPosition;

	private Transform EffectHolder;
	private GameObject hintAnim;
	private RewardTextBehaviour rewardTextAnim;

	public static BoardBehaviours Instance
	{
		get { return mInstance; }
	}

	/// <summary>
	/// Besides clearing the singleton, cancels the repeating RandomBoard idle-animation invoke and
	/// any pending ReturnNormal.
	/// </summary>
	public virtual void OnDestroy()
	{
		mInstance = null;
		CancelInvoke();

	}

	/// <summary>
	/// Counts how often randomCandyId has produced each candy id. returnMax reads it to find the
	/// most frequent id.
	/// </summary>
	public Dictionary<int, int> candyCallTime = new Dictionary<int, int>();
	
	#region CHAIN
	/// <summary>
	/// Pending merges. Each entry is [score, match type, centre candy, merging candies...].
	/// checkUnifyStatus finishes an entry once only the three header items remain.
	/// </summary>
	public List<ArrayList> listUnifyCandies = new List<ArrayList>();
	#endregion

	/// <summary>
	/// Objects that block normal falling: trapped candies, iced candies, ladybug blockers, rocks,
	/// metal, cupcakes and iced jam jars. The fill logic slides candies diagonally around them, and
	/// while the list is non-empty, matches and hits also hit the four neighbours of each cleared
	/// cell.
	/// </summary>
	protected List<BoardObject> currentCross = new List<BoardObject>();

	#region BOARD_SWAP

	/// <summary>
	/// Gate for startTouch, swipe and startRelease. swipe clears it once a swap starts, and the
	/// game flow sets it again with enableBoardTouch.
	/// </summary>
	public bool IsBoardTouchable = true;

	public void disableBoardTouch()
	{
		IsBoardTouchable = false;
	}

	public void enableBoardTouch()
	{
		IsBoardTouchable = true;
	}

	/// <summary>
	/// Converts a screen position to a cell and returns the object there. Cells off the board give
	/// null, because getBoardObjectWithColRow bounds-checks.
	/// </summary>
	public BoardObject getBoardObjectAtPosition(Vector3 pos)
	{
		Vector2 colrow = GetColRowWithPosition(pos);
		return getBoardObjectWithColRow((int)colrow.x, (int)colrow.y);
	}

	private bool IsTouchNotFixColumnRow(int touchcol, int touchrow, Vector2 contrainpos1, Vector2 contrainpos2)
	{
		// True when touchcol differs from at least one of the two x values and touchrow differs
		// from at least one of the two y values. For example, (2,3) against (2,3) and (2,3) is
		// false, but against (2,3) and (4,3) it is true.
		return (touchcol != contrainpos1.x || touchcol != contrainpos2.x) && (touchrow != contrainpos1.y || touchrow != contrainpos2.y);
	}

	public Vector2 GetColRowWithPosition(Vector3 position)
	{
		// The screen point goes through the main camera, then is made relative to the grid's
		// top-left corner. Inside the grid x is positive and y is negative, because rows grow
		// downward.
		Vector3 wpos = Camera.main.ScreenToWorldPoint(position);
		wpos -= WorldPosition;
		// A point left of or above the grid maps to (-1,-1). Points past the right or bottom edge
		// still produce indices, so callers check the upper bounds themselves.
		if (wpos.x < 0f || wpos.y > 0f)
		{
			return new Vector2(-1f, -1f);
		}

		// Truncation and Abs turn the offsets into indices. With boardTileWScale 0.8, x = 1.7
		// gives col (int)2.125 = 2, and y = -0.5 gives row |(int)-0.625| = 0.
		int col = Mathf.Abs((int)(wpos.x / boardTileWScale));
		int row = Mathf.Abs((int)(wpos.y / boardTileHScale));
		return new Vector2(col, row);
	}

	/// <summary>
	/// Records the candy under the finger as the swap source. It ignores touches outside the grid
	/// and objects that are locked, blocked or not swappable.
	/// </summary>
	public void startTouch(Vector3 pos)
	{
		if (!IsBoardTouchable)
		{
			return;
		}

		Vector2 colrow = GetColRowWithPosition(pos);
		int col = (int)colrow.x;
		int row = (int)colrow.y;
		if (col < 0 || col >= boardColumn || row < 0 || row >= boardRow)
		{
			return;
		}

		startObject = getBoardObjectWithColRow(col, row);
		if (startObject == null || !IsBoardObjectSwapable(startObject))
		{
			startObject = null;
			return;
		}
		// The cast component is kept so that the combo checks (IsComboSpecial, createFusionEffect)
		// can read mPow after the swap.
		startCandy = startObject.GetComponent<CandyBehaviour>();
	}

	/// <summary>
	/// direction 1 is left (col-1), 2 is up (row-1, toward row 0 at the top), 3 is right and 4 is
	/// down. A target outside the grid or an unswappable target cancels the gesture through
	/// startRelease.
	/// </summary>
	public void swipe(int direction)
	{
		if (!IsBoardTouchable || startObject == null)
		{
			return;
		}

		int col = startObject.mCol;
		int row = startObject.mRow;
		int targetCol = col;
		int targetRow = row;

		if (direction == 1)
		{
			targetCol = col - 1;
		}
		else if (direction == 2)
		{
			targetRow = row - 1;
		}
		else if (direction == 3)
		{
			targetCol = col + 1;
		}
		else if (direction == 4)
		{
			targetRow = row + 1;
		}

		if (targetCol < 0 || targetCol >= boardColumn || targetRow < 0 || targetRow >= boardRow)
		{
			startRelease();
			return;
		}

		endObject = getBoardObjectWithColRow(targetCol, targetRow);
		if (endObject == null || !IsBoardObjectSwapable(endObject))
		{
			startRelease();
			return;
		}

		// A visible hint is cleared before the swap so that its candies stop their hint animation.
		if (isShowingHint)
		{
			normalizeHintCandies();
		}

		endCandy = endObject.GetComponent<CandyBehaviour>();
		// The grid entries are exchanged now, and each object animates to the other's cell. Touch
		// stays disabled until the game flow re-enables it, which keeps startObject/endObject
		// fixed for swapBack and CountSwapCandyHaveMatchThree.
		swapCandyInList(startObject, startObject.mCol, startObject.mRow, endObject, endObject.mCol, endObject.mRow);
		disableBoardTouch();
		MonoSingleton<GameInstanceBehaviour>.Instance.switchToSwapState();
	}

	/// <summary>
	/// Drops the pending swap source and target. While touch is disabled, as after a swipe, it does
	/// nothing, so a completed swipe keeps its pair.
	/// </summary>
	public void startRelease()
	{
		if (!IsBoardTouchable)
		{
			return;
		}

		startObject = null;
		endObject = null;
	}

	#endregion

	protected List<EffectBehaviour> effectList = new List<EffectBehaviour>();
	protected Transform tilesTransform;

	/// <summary>
	/// Level map indexed [row][column]. 0 marks a hole, and other values are tile types from the
	/// level data.
	/// </summary>
	private int[][] listTiles;
	/// <summary>
	/// Not assigned in this class.
	/// </summary>
	protected TileBehaviour[,] tileScripts;

	/// <summary>
	/// Popup colours indexed by candy id. GenerateScoreAtColRow clamps out-of-range ids to the last
	/// colour.
	/// </summary>
	private Color[] scoreColorList;

	/// <summary>
	/// Fish placed by the level map at load time. getMaxReward adds it to the spawn quota.
	/// </summary>
	private int NumOfFishOnBoard = 0;
	//SWAP CANDY
	private BoardObject startObject;
	/// <summary>
	/// startObject and endObject are the two objects of the latest swipe. The swap checks, swapBack
	/// and swapCheckEndRow all work on this pair after the grid has been updated.
	/// </summary>
	private BoardObject endObject;

	private CandyBehaviour startCandy;
	private CandyBehaviour endCandy;

	// CHAIN
	private int chainCount = 0;
	/// <summary>
	/// Extra points per candy in the current cascade: CHAIN_REWARD_POINT times chainCount.
	/// resetChainCount sets it back to zero.
	/// </summary>
	private int chainreward = 0;

	//BOARD TILE
	private float StartX;
	/// <summary>
	/// StartX/StartY are the local centre of cell (0,0). StartBorderX/Y are the same for the border
	/// grid, which has one extra ring of cells, and EndX/EndY are never set here.
	/// </summary>
	private float StartY;
	private float StartBorderX;
	private float StartBorderY;
	private float EndX;
	private float EndY;
	/// <summary>
	/// Counts drop-type objects spawned by genBoardAtTopDropType. numOfFish counts fish spawned by
	/// refills against NUM_OF_FISH_SPAWN.
	/// </summary>
	private int numOfDropType = 0;
	protected int numOfFish = 0;
	private int GiftIndex = 0;

	/// <summary>
	/// Candidate hint moves. Each list holds two candies, and the hint shows them swapping with
	/// each other.
	/// </summary>
	private List<List<CandyBehaviour>> hintDic = new List<List<CandyBehaviour>>();
	/// <summary>
	/// Hint pair involving a sphere (power 5). When filled, it is preferred over every entry in
	/// hintDic.
	/// </summary>
	private List<CandyBehaviour> priorityHintList = new List<CandyBehaviour>();
	/// <summary>
	/// The list currently on display, kept so normalizeHintCandies can stop its animation.
	/// </summary>
	private List<CandyBehaviour> currentHintList;
	[HideInInspector]
	public bool isShowingHint = false;

	protected bool hasGiftInBoard = false;


	#region SETUP_BOARD
	/// <summary>
	/// False while loadBoard fills the grid, so the initial fill uses only uniform random ids.
	/// Later refills may use the most-drawn-id bias.
	/// </summary>
	public bool isCompletedGenerate = false;
	#endregion
	#region TUTORIAL
	private int tutorialIndex = 0;
	private int[] tutorialcandyid = new int[] { 0, 1, 2, 3, 4, 2 };
	#endregion

	#region HINT
	//HINT ACTION
	public void enableHintAnim(int direction, Vector3 boardpos)
	{
		// Direction 1 is a horizontal pair and rotates the arrow by 90 degrees. Any other value
		// leaves it unrotated for a vertical pair. The arrow sits at the midpoint of the two
		// candies.
		if (direction == 1)
		{
			hintAnim.transform.localRotation = Quaternion.Euler(0, 0, 90);
		}
		else
		{
			hintAnim.transform.localRotation = Quaternion.Euler(0, 0, 0);
		}

		hintAnim.transform.localPosition = boardpos;
		hintAnim.SetActive(true);
	}

	public void disableHintAnim()
	{
		hintAnim.SetActive(false);
	}

	public void showHint()
	{
		// No hints during the first match-three tutorial phase or the power-up tutorial step.
		if (Singleton<TutorialManager>.Instance.phase == TutorialPhase.Match3Phase1 ||
			Singleton<TutorialManager>.Instance.currentStep == TutorialStep.UsePowerup)
		{
			return;
		}

		// Recomputes every hint from the current board, so hints never refer to candies that have
		// since moved.
		CountAllBoardHintCandy();

		if (priorityHintList.Count > 0)
		{
			currentHintList = priorityHintList;
			activeHintList(currentHintList);
			return;
		}

		if (hintDic.Count > 0)
		{
			// With no sphere hint, one ordinary hint is picked at random.
			currentHintList = hintDic[Random.Range(0, hintDic.Count)];
			activeHintList(currentHintList);
		}

	}

	private void activeHintList(List<CandyBehaviour> list)
	{
		// Before display, a hint list must contain two distinct candies that share a row or column
		// both in the grid and on screen. Otherwise it is dropped from hintDic and nothing is
		// shown.
		if (list == null || list.Count < 2)
		{
			isShowingHint = false;
			hintDic.Remove(list);
			return;
		}

		CandyBehaviour candy1 = list[0];
		CandyBehaviour candy2 = list[1];

		if (candy1 == candy2)
		{
			isShowingHint = false;
			hintDic.Remove(list);
			return;
		}

		// The localPosition comparison also rejects pairs still in flight, whose grid cells line
		// up but whose sprites do not yet.
		if ((candy1.mCol != candy2.mCol && candy1.mRow != candy2.mRow) ||
			(candy1.transform.localPosition.x != candy2.transform.localPosition.x && 
				candy1.transform.localPosition.y != candy2.transform.localPosition.y))
		{
			isShowingHint = false;
			hintDic.Remove(list);
			return;
		}
		isShowingHint = true;

		// Same column: the candy with the smaller row is higher up, so it plays "hint_down" and
		// the other plays "hint_up". The same-row branch uses left and right.
		if (candy1.mCol == candy2.mCol)
		{
			//doc
			enableHintAnim(2, (candy1.transform.localPosition + candy2.transform.localPosition) / 2);

			if (candy1.mRow < candy2.mRow)
			{
				candy1.hint("hint_down");
				candy2.hint("hint_up");
			}
			else
			{
				candy1.hint("hint_up");
				candy2.hint("hint_down");
			}

		}
		else if (candy1.mRow == candy2.mRow)
		{
			//ngang
			enableHintAnim(1, (candy2.transform.localPosition + candy1.transform.localPosition) / 2);

			if (candy1.mCol < candy2.mCol)
			{
				candy1.hint("hint_right");
				candy2.hint("hint_left");
			}
			else
			{
				candy1.hint("hint_left");
				candy2.hint("hint_right");
			}
		}

	}

	/// <summary>
	/// Stops the arrow and both candy animations, then empties and removes the shown list. If the
	/// shown list was priorityHintList, that list is emptied too.
	/// </summary>
	public void normalizeHintCandies()

	{
		disableHintAnim();
		for (int i = 0; i < currentHintList.Count; i++)
		{
			currentHintList[i].normalize();
		}

		currentHintList.Clear();
		hintDic.Remove(currentHintList);
		isShowingHint = false;
	}

	/// <summary>
	/// Counts only ordinary hints; a priority sphere hint is not included.
	/// </summary>
	public int getListHintCount()
	{

		return hintDic.Count;
	}

	/// <summary>
	/// Rebuilds both hint stores by running checkHintCandy on every candy that has no ice cube.
	/// </summary>
	public void CountAllBoardHintCandy()
	{
		hintDic.Clear();
		priorityHintList.Clear();
		for (int i = 0; i < boardColumn; i++)
		{
			for (int j = 0; j < boardRow; j++)
			{
				CandyBehaviour candy = getCandyScriptWithColRow(i, j);

				if (candy != null && candy.iceCube == null)
				{
					checkHintCandy(hintDic, candy);
				}

			}
		}
	}

	/// <summary>
	/// The candy that would move into the gap must share the reference colour and be neither
	/// blocked nor iced.
	/// </summary>
	private bool IsMoveCandyQualifiedForTrackHint(CandyBehaviour candy, int id)
	{
		return candy != null && candy.mID == id && !candy.isBlock && candy.iceCube == null;
	}

	/// <summary>
	/// The gap candy, which swaps away, may be any colour but must be swappable, not blocked and
	/// not iced.
	/// </summary>
	private bool IsBufferCandyQualifiedForTrackHint(CandyBehaviour candy)
	{
		return candy != null && !candy.isBlock && candy.GetComponent<ISwapable>() != null && candy.iceCube == null;
	}

	/// <summary>
	/// The candies already in place must share the colour, must not be spheres and must not be
	/// iced.
	/// </summary>
	private bool IsNormalCandyQualifiedForTrackHint(CandyBehaviour candy, int id)
	{
		return candy != null && candy.mID == id && candy.mPow != 5 && candy.iceCube == null;
	}

	/// <summary>
	/// Checks a five-candy pattern. movecandy has to swap with buffercandy, and then buffercandy's
	/// cell joins candy1, candy2 and candy3 in a match with the reference candy. The stored hint is
	/// [movecandy, buffercandy].
	/// </summary>
	private bool trackNormal5Hint(List<List<CandyBehaviour>> hints, CandyBehaviour candy, CandyBehaviour movecandy, CandyBehaviour buffercandy, CandyBehaviour candy1, CandyBehaviour candy2,
		CandyBehaviour candy3)
	{
		if (IsMoveCandyQualifiedForTrackHint(movecandy, candy.mID) && IsBufferCandyQualifiedForTrackHint(buffercandy)
			&& IsNormalCandyQualifiedForTrackHint(candy1, candy.mID)
			&& IsNormalCandyQualifiedForTrackHint(candy2, candy.mID)
			&& IsNormalCandyQualifiedForTrackHint(candy3, candy.mID))
		{
			List<CandyBehaviour> hint = new List<CandyBehaviour>();

			hint.Add(movecandy);
			hint.Add(buffercandy);

			hints.Add(hint);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Same as trackNormal5Hint with one fewer required candy, for patterns that would form four.
	/// </summary>
	private bool trackNormal4Hint(List<List<CandyBehaviour>> hints, CandyBehaviour candy, CandyBehaviour movecandy, CandyBehaviour buffercandy, CandyBehaviour candy1, CandyBehaviour candy2)
	{
		if (IsMoveCandyQualifiedForTrackHint(movecandy, candy.mID) && IsBufferCandyQualifiedForTrackHint(buffercandy)
			&& IsNormalCandyQualifiedForTrackHint(candy1, candy.mID)
			&& IsNormalCandyQualifiedForTrackHint(candy2, candy.mID))
		{
			List<CandyBehaviour> hint = new List<CandyBehaviour>();
			hint.Add(movecandy);
			hint.Add(buffercandy);

			hints.Add(hint);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Here the reference candy itself moves: it swaps with buffercandy and then lines up with
	/// candy1 and candy2. The hint is [candy, buffercandy].
	/// </summary>
	private bool trackNormal3Hint(List<List<CandyBehaviour>> hints, CandyBehaviour candy, CandyBehaviour buffercandy, CandyBehaviour candy1, CandyBehaviour candy2)
	{
		if (!candy.isBlock && candy.iceCube == null && IsBufferCandyQualifiedForTrackHint(buffercandy)
			&& IsNormalCandyQualifiedForTrackHint(candy1, candy.mID)
			&& IsNormalCandyQualifiedForTrackHint(candy2, candy.mID))
		{
			List<CandyBehaviour> hint = new List<CandyBehaviour>();

			hint.Add(candy);
			hint.Add(buffercandy);

			hints.Add(hint);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Three-candy pattern with a gap: movecandy slides into buffercandy's cell between the
	/// reference candy and candy1.
	/// </summary>
	private bool trackNormal3WithMoveHint(List<List<CandyBehaviour>> hints, CandyBehaviour candy, CandyBehaviour movecandy, CandyBehaviour buffercandy, CandyBehaviour candy1)
	{
		if (IsMoveCandyQualifiedForTrackHint(movecandy, candy.mID) && IsBufferCandyQualifiedForTrackHint(buffercandy)
			&& IsNormalCandyQualifiedForTrackHint(candy1, candy.mID))
		{
			List<CandyBehaviour> hint = new List<CandyBehaviour>();

			hint.Add(movecandy);
			hint.Add(buffercandy);

			hints.Add(hint);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Two adjacent specials (power 2 or more) make a combo hint when neither is blocked or iced.
	/// </summary>
	private bool trackSpecialHint(List<List<CandyBehaviour>> hints, CandyBehaviour candy, CandyBehaviour candy1)
	{
		if (!candy1.isBlock && candy1.mPow >= 2 && candy1.iceCube == null && !candy.isBlock && candy.iceCube == null)
		{
			List<CandyBehaviour> hint = new List<CandyBehaviour>();

			hint.Add(candy1);
			hint.Add(candy);

			hints.Add(hint);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Fills priorityHintList with a sphere and its neighbour. checkSpecialHint only calls this
	/// while the list is empty, so at most one pair is stored.
	/// </summary>
	private bool trackPriorityHint(CandyBehaviour candy, CandyBehaviour candy1)
	{
		if (!candy1.isBlock && candy1.iceCube == null && !candy.isBlock && candy.iceCube == null)
		{
			priorityHintList.Add(candy1);
			priorityHintList.Add(candy);

			return true;
		}

		return false;
	}

	/// <summary>
	/// Looks for a five-in-a-line move with the reference candy at one end. The middle cell (offset
	/// 2) is the gap, and a same-coloured candy beside it moves in. For example, a candy at (2,5)
	/// with matching candies at (3,5), (5,5), (6,5) and (4,4) gives the hint [(4,4), (4,5)].
	/// </summary>
	private bool checkSphereHint(List<List<CandyBehaviour>> hints, CandyBehaviour candy, int col, int row)
	{
		CandyBehaviour candy1 = getCandyScriptWithColRowEnsure(col + 1, row);
		CandyBehaviour candy2 = getCandyScriptWithColRowEnsure(col + 2, row);
		CandyBehaviour candy3 = getCandyScriptWithColRowEnsure(col + 3, row);
		CandyBehaviour candy4 = getCandyScriptWithColRowEnsure(col + 4, row);

		CandyBehaviour buffer = getCandyScriptWithColRowEnsure(col + 2, row - 1);
		// Arguments are reordered: buffer is passed as movecandy and candy2, the middle cell, as
		// the gap.
		if (trackNormal5Hint(hints, candy, buffer, candy2, candy1, candy3, candy4))
		{
			return true;
		}

		buffer = getCandyScriptWithColRowEnsure(col + 2, row + 1);
		if (trackNormal5Hint(hints, candy, buffer, candy2, candy1, candy3, candy4))
		{
			return true;
		}

		// RETURN VERTICAL

		candy1 = getCandyScriptWithColRowEnsure(col, row + 1);
		candy2 = getCandyScriptWithColRowEnsure(col, row + 2);
		candy3 = getCandyScriptWithColRowEnsure(col, row + 3);
		candy4 = getCandyScriptWithColRowEnsure(col, row + 4);

		buffer = getCandyScriptWithColRowEnsure(col - 1, row + 2);
		if (trackNormal5Hint(hints, candy, buffer, candy2, candy1, candy3, candy4))
		{
			return true;
		}

		buffer = getCandyScriptWithColRowEnsure(col + 1, row + 2);
		if (trackNormal5Hint(hints, candy, buffer, candy2, candy1, candy3, candy4))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Looks for L and T shapes of five. A candy moves into the corner or junction cell (candy2's
	/// cell), joining the two arms. In the first case the arms are candy, candy1 to the right, and
	/// candy3, candy4 going up from col+2, and the mover comes from col+3 or from below the corner.
	/// </summary>
	private bool checkSquareHint(List<List<CandyBehaviour>> hints, CandyBehaviour candy, int col, int row)
	{
		CandyBehaviour candy1 = getCandyScriptWithColRowEnsure(col + 1, row);
		CandyBehaviour candy2 = getCandyScriptWithColRowEnsure(col + 2, row);
		CandyBehaviour candy3 = getCandyScriptWithColRowEnsure(col + 2, row - 1);
		CandyBehaviour candy4 = getCandyScriptWithColRowEnsure(col + 2, row - 2);
		CandyBehaviour buffer = getCandyScriptWithColRowEnsure(col + 3, row);
		if (trackNormal5Hint(hints, candy, buffer, candy2, candy1, candy3, candy4))
		{
			return true;
		}
		buffer = getCandyScriptWithColRowEnsure(col + 2, row + 1);
		if (trackNormal5Hint(hints, candy, buffer, candy2, candy1, candy3, candy4))
		{
			return true;
		}

		// The same L mirrored to the left of the reference candy, with the vertical arm going up.
		candy1 = getCandyScriptWithColRowEnsure(col - 1, row);
		candy2 = getCandyScriptWithColRowEnsure(col - 2, row);
		candy3 = getCandyScriptWithColRowEnsure(col - 2, row - 1);
		candy4 = getCandyScriptWithColRowEnsure(col - 2, row - 2);
		buffer = getCandyScriptWithColRowEnsure(col - 3, row);
		if (trackNormal5Hint(hints, candy, buffer, candy2, candy1, candy3, candy4))
		{
			return true;
		}
		buffer = getCandyScriptWithColRowEnsure(col - 2, row + 1);
		if (trackNormal5Hint(hints, candy, buffer, candy2, candy1, candy3, candy4))
		{
			return true;
		}
		// Left arm with the vertical arm going down.
		candy1 = getCandyScriptWithColRowEnsure(col - 1, row);
		candy2 = getCandyScriptWithColRowEnsure(col - 2, row);
		candy3 = getCandyScriptWithColRowEnsure(col - 2, row + 1);
		candy4 = getCandyScriptWithColRowEnsure(col - 2, row + 2);
		buffer = getCandyScriptWithColRowEnsure(col - 3, row);
		if (trackNormal5Hint(hints, candy, buffer, candy2, candy1, candy3, candy4))
		{
			return true;
		}
		buffer = getCandyScriptWithColRowEnsure(col - 2, row - 1);
		if (trackNormal5Hint(hints, candy, buffer, candy2, candy1, candy3, candy4))
		{
			return true;
		}

		// Right arm with the vertical arm going down.
		candy1 = getCandyScriptWithColRowEnsure(col + 1, row);
		candy2 = getCandyScriptWithColRowEnsure(col + 2, row);
		candy3 = getCandyScriptWithColRowEnsure(col + 2, row + 1);
		candy4 = getCandyScriptWithColRowEnsure(col + 2, row + 2);
		buffer = getCandyScriptWithColRowEnsure(col + 3, row);
		if (trackNormal5Hint(hints, candy, buffer, candy2, candy1, candy3, candy4))
		{
			return true;
		}
		buffer = getCandyScriptWithColRowEnsure(col + 2, row - 1);
		if (trackNormal5Hint(hints, candy, buffer, candy2, candy1, candy3, candy4))
		{
			return true;
		}
		// T shapes: the junction at col+2 has one candy above and one below, and only the candy at
		// col+3 can move in.
		candy1 = getCandyScriptWithColRowEnsure(col + 1, row);
		candy2 = getCandyScriptWithColRowEnsure(col + 2, row);
		candy3 = getCandyScriptWithColRowEnsure(col + 2, row - 1);
		candy4 = getCandyScriptWithColRowEnsure(col + 2, row + 1);
		buffer = getCandyScriptWithColRowEnsure(col + 3, row);
		if (trackNormal5Hint(hints, candy, buffer, candy2, candy1, candy3, candy4))
		{
			return true;
		}


		// Vertical T shapes: the reference candy is at the end of a column arm and the junction's
		// side cells are filled.
		candy1 = getCandyScriptWithColRowEnsure(col, row + 1);
		candy2 = getCandyScriptWithColRowEnsure(col, row + 2);
		candy3 = getCandyScriptWithColRowEnsure(col + 1, row + 2);
		candy4 = getCandyScriptWithColRowEnsure(col - 1, row + 2);
		buffer = getCandyScriptWithColRowEnsure(col, row + 3);
		if (trackNormal5Hint(hints, candy, buffer, candy2, candy1, candy3, candy4))
		{
			return true;
		}
		candy1 = getCandyScriptWithColRowEnsure(col - 1, row);
		candy2 = getCandyScriptWithColRowEnsure(col - 2, row);
		candy3 = getCandyScriptWithColRowEnsure(col - 2, row - 1);
		candy4 = getCandyScriptWithColRowEnsure(col - 2, row + 1);
		buffer = getCandyScriptWithColRowEnsure(col - 3, row);
		if (trackNormal5Hint(hints, candy, buffer, candy2, candy1, candy3, candy4))
		{
			return true;
		}
		candy1 = getCandyScriptWithColRowEnsure(col, row - 1);
		candy2 = getCandyScriptWithColRowEnsure(col, row - 2);
		candy3 = getCandyScriptWithColRowEnsure(col - 1, row - 2);
		candy4 = getCandyScriptWithColRowEnsure(col + 1, row - 2);
		buffer = getCandyScriptWithColRowEnsure(col, row - 3);
		if (trackNormal5Hint(hints, candy, buffer, candy2, candy1, candy3, candy4))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Looks for four-in-a-line moves: the gap is the cell next to the reference candy (candy1),
	/// two matching candies lie beyond it, and a matching candy beside the gap moves in. Right,
	/// down, left and up are tried in that order.
	/// </summary>
	private bool checkLineHint(List<List<CandyBehaviour>> hints, CandyBehaviour candy, int col, int row)
	{
		CandyBehaviour candy1 = getCandyScriptWithColRowEnsure(col + 1, row);
		CandyBehaviour candy2 = getCandyScriptWithColRowEnsure(col + 2, row);
		CandyBehaviour candy3 = getCandyScriptWithColRowEnsure(col + 3, row);

		CandyBehaviour buffer = getCandyScriptWithColRowEnsure(col + 1, row - 1);
		if (trackNormal4Hint(hints, candy, buffer, candy1, candy2, candy3))
		{
			return true;
		}

		buffer = getCandyScriptWithColRowEnsure(col + 1, row + 1);
		if (trackNormal4Hint(hints, candy, buffer, candy1, candy2, candy3))
		{
			return true;
		}

		// RETURN VERTICAL

		candy1 = getCandyScriptWithColRowEnsure(col, row + 1);
		candy2 = getCandyScriptWithColRowEnsure(col, row + 2);
		candy3 = getCandyScriptWithColRowEnsure(col, row + 3);

		buffer = getCandyScriptWithColRowEnsure(col - 1, row + 1);
		if (trackNormal4Hint(hints, candy, buffer, candy1, candy2, candy3))
		{
			return true;
		}

		buffer = getCandyScriptWithColRowEnsure(col + 1, row + 1);
		if (trackNormal4Hint(hints, candy, buffer, candy1, candy2, candy3))
		{
			return true;
		}

		// RETURN LEFT

		candy1 = getCandyScriptWithColRowEnsure(col - 1, row);
		candy2 = getCandyScriptWithColRowEnsure(col - 2, row);
		candy3 = getCandyScriptWithColRowEnsure(col - 3, row);

		buffer = getCandyScriptWithColRowEnsure(col - 1, row - 1);
		if (trackNormal4Hint(hints, candy, buffer, candy1, candy2, candy3))
		{
			return true;
		}

		buffer = getCandyScriptWithColRowEnsure(col - 1, row + 1);
		if (trackNormal4Hint(hints, candy, buffer, candy1, candy2, candy3))
		{
			return true;
		}

		// RETURN VERTICAL

		candy1 = getCandyScriptWithColRowEnsure(col, row - 1);
		candy2 = getCandyScriptWithColRowEnsure(col, row - 2);
		candy3 = getCandyScriptWithColRowEnsure(col, row - 3);

		buffer = getCandyScriptWithColRowEnsure(col - 1, row - 1);
		if (trackNormal4Hint(hints, candy, buffer, candy1, candy2, candy3))
		{
			return true;
		}

		buffer = getCandyScriptWithColRowEnsure(col + 1, row - 1);
		if (trackNormal4Hint(hints, candy, buffer, candy1, candy2, candy3))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Looks for three-candy moves, in this order: the reference candy slides one cell along a line
	/// toward two matching candies; a matching candy drops into the gap between the reference candy
	/// and one more; or the reference candy moves one cell sideways into a perpendicular pair. For
	/// example, candies at (1,0), (2,0) and (3,0) with the reference at (0,0) give [(0,0), (1,0)].
	/// </summary>
	private void checkNormalHint(List<List<CandyBehaviour>> hints, CandyBehaviour candy, int col, int row)
	{
		CandyBehaviour candy1 = getCandyScriptWithColRowEnsure(col + 1, row);
		CandyBehaviour candy2 = getCandyScriptWithColRowEnsure(col + 2, row);
		CandyBehaviour candy3 = getCandyScriptWithColRowEnsure(col + 3, row);
		if (trackNormal3Hint(hints, candy, candy1, candy2, candy3))
		{
			return;
		}

		// RETURN VERTICAL

		candy1 = getCandyScriptWithColRowEnsure(col, row + 1);
		candy2 = getCandyScriptWithColRowEnsure(col, row + 2);
		candy3 = getCandyScriptWithColRowEnsure(col, row + 3);
		if (trackNormal3Hint(hints, candy, candy1, candy2, candy3))
		{
			return;
		}

		// RETURN LEFT

		candy1 = getCandyScriptWithColRowEnsure(col - 1, row);
		candy2 = getCandyScriptWithColRowEnsure(col - 2, row);
		candy3 = getCandyScriptWithColRowEnsure(col - 3, row);
		if (trackNormal3Hint(hints, candy, candy1, candy2, candy3))
		{
			return;
		}

		// RETURN VERTICAL

		candy1 = getCandyScriptWithColRowEnsure(col, row - 1);
		candy2 = getCandyScriptWithColRowEnsure(col, row - 2);
		candy3 = getCandyScriptWithColRowEnsure(col, row - 3);
		if (trackNormal3Hint(hints, candy, candy1, candy2, candy3))
		{
			return;
		}

		// Gap patterns: the cell next to the reference candy is the gap, and the matching candy
		// beyond it needs a matching neighbour of the gap to move in.
		candy1 = getCandyScriptWithColRowEnsure(col + 1, row);
		candy2 = getCandyScriptWithColRowEnsure(col + 2, row);
		CandyBehaviour buffer = getCandyScriptWithColRowEnsure(col + 1, row - 1);
		if (trackNormal3WithMoveHint(hints, candy, buffer, candy1, candy2))
		{
			return;
		}

		buffer = getCandyScriptWithColRowEnsure(col + 1, row + 1);
		if (trackNormal3WithMoveHint(hints, candy, buffer, candy1, candy2))
		{
			return;
		}


		candy1 = getCandyScriptWithColRowEnsure(col, row + 1);
		candy2 = getCandyScriptWithColRowEnsure(col, row + 2);
		buffer = getCandyScriptWithColRowEnsure(col + 1, row + 1);
		if (trackNormal3WithMoveHint(hints, candy, buffer, candy1, candy2))
		{
			return;
		}
		buffer = getCandyScriptWithColRowEnsure(col - 1, row + 1);
		if (trackNormal3WithMoveHint(hints, candy, buffer, candy1, candy2))
		{
			return;
		}

		// The reference candy moves down into (col,row+1) and completes a line along row+1, first
		// to the left and then to the right.
		candy1 = getCandyScriptWithColRowEnsure(col, row + 1);
		candy2 = getCandyScriptWithColRowEnsure(col - 1, row + 1);
		candy3 = getCandyScriptWithColRowEnsure(col - 2, row + 1);
		if (trackNormal3Hint(hints, candy, candy1, candy2, candy3))
		{
			return;
		}

		candy2 = getCandyScriptWithColRowEnsure(col + 1, row + 1);
		candy3 = getCandyScriptWithColRowEnsure(col + 2, row + 1);
		if (trackNormal3Hint(hints, candy, candy1, candy2, candy3))
		{
			return;
		}

		// The reference candy moves left into (col-1,row) and completes a line along column col-1,
		// first upward and then downward.
		candy1 = getCandyScriptWithColRowEnsure(col - 1, row);
		candy2 = getCandyScriptWithColRowEnsure(col - 1, row - 1);
		candy3 = getCandyScriptWithColRowEnsure(col - 1, row - 2);
		if (trackNormal3Hint(hints, candy, candy1, candy2, candy3))
		{
			return;
		}
		candy2 = getCandyScriptWithColRowEnsure(col - 1, row + 1);
		candy3 = getCandyScriptWithColRowEnsure(col - 1, row + 2);
		if (trackNormal3Hint(hints, candy, candy1, candy2, candy3))
		{
			return;
		}


		// The reference candy moves up into (col,row-1) and completes a line along row-1.
		candy1 = getCandyScriptWithColRowEnsure(col, row - 1);
		candy2 = getCandyScriptWithColRowEnsure(col - 1, row - 1);
		candy3 = getCandyScriptWithColRowEnsure(col - 2, row - 1);
		if (trackNormal3Hint(hints, candy, candy1, candy2, candy3))
		{
			return;
		}
		candy2 = getCandyScriptWithColRowEnsure(col + 1, row - 1);
		candy3 = getCandyScriptWithColRowEnsure(col + 2, row - 1);
		if (trackNormal3Hint(hints, candy, candy1, candy2, candy3))
		{
			return;
		}


		// The reference candy moves right into (col+1,row) and completes a line along column
		// col+1.
		candy1 = getCandyScriptWithColRowEnsure(col + 1, row);
		candy2 = getCandyScriptWithColRowEnsure(col + 1, row - 1);
		candy3 = getCandyScriptWithColRowEnsure(col + 1, row - 2);
		if (trackNormal3Hint(hints, candy, candy1, candy2, candy3))
		{
			return;
		}
		candy2 = getCandyScriptWithColRowEnsure(col + 1, row + 1);
		candy3 = getCandyScriptWithColRowEnsure(col + 1, row + 2);
		if (trackNormal3Hint(hints, candy, candy1, candy2, candy3))
		{
			return;
		}

	}

	/// <summary>
	/// With a sphere as the reference candy, the first unblocked, un-iced neighbour becomes the
	/// priority hint. Otherwise a special neighbour becomes a combo hint. The prioritylist argument
	/// is not read; the method uses the field directly.
	/// </summary>
	private bool checkSpecialHint(List<List<CandyBehaviour>> hints, List<CandyBehaviour> prioritylist, CandyBehaviour candy, int col, int row)
	{
		CandyBehaviour otherCandy = getCandyScriptWithColRowEnsure(col, row);
		if (otherCandy == null)
		{
			return false;
		}

		if (candy.mPow == 5 && priorityHintList.Count == 0 && trackPriorityHint(candy, otherCandy))
		{
			return true;
		}

		if (otherCandy.mPow >= 2 && trackSpecialHint(hints, candy, otherCandy))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Each candy contributes at most one hint. Checks run from the most valuable move down: a
	/// special-candy combo, five in a line, L/T shapes, four in a line, then plain threes. The
	/// first check that succeeds ends the search.
	/// </summary>
	private void checkHintCandy(List<List<CandyBehaviour>> hints, CandyBehaviour candy)
	{
		int col = candy.mCol;
		int row = candy.mRow;

		// Combo checks only run for a candy that is already special. Right, down, left and up
		// neighbours are tried in turn.
		if (candy.mPow >= 2)
		{

			if (checkSpecialHint(hints, priorityHintList, candy, col + 1, row))
			{
				return;
			}
			if (checkSpecialHint(hints, priorityHintList, candy, col, row + 1))
			{
				return;
			}
			if (checkSpecialHint(hints, priorityHintList, candy, col - 1, row))
			{
				return;
			}
			if (checkSpecialHint(hints, priorityHintList, candy, col, row - 1))
			{
				return;
			}

		}

		//SPHERE LINE HORI 5 ngang giua hoac doc giua
		if (checkSphereHint(hints, candy, col, row))
		{
			// For example, if the candy has no special neighbour and no five-candy move, the
			// search falls through to the four-in-a-line check and then to the threes.
			return;
		}

		// LINE SQUARE
		if (checkSquareHint(hints, candy, col, row))
		{
			return;
		}

		// 4
		if (checkLineHint(hints, candy, col, row))
		{
			return;
		}

		//NORMAL 3
		checkNormalHint(hints, candy, col, row);
	}
	#endregion

	#region MATCH_THREE

	/// <summary>
	/// Match groups waiting to be deployed. Entry 0 of each ArrayList is the match type (5
	/// five-line, 4 L/T, 3 horizontal four, 2 vertical four, 1 plain three), and entries 1 and up
	/// are the candies.
	/// </summary>
	private List<ArrayList> matchThreeDic = new List<ArrayList>();

	#region MATCH_THREE_ALL_CANDY

	public int getMatchThreeDicCount()
	{
		return matchThreeDic.Count;
	}

	public void clearMatchThreeDic()
	{
		matchThreeDic.Clear();
	}
		
	/// <summary>
	/// Full-board scan, used when matches can arise anywhere, such as after a refill. Spheres and
	/// iced candies are skipped as starting points.
	/// </summary>
	public void CountAllBoardHaveMatchThree()
	{
		for (int i = 0; i < boardColumn; i++)
		{
			for (int j = 0; j < boardRow; j++)
			{
				CandyBehaviour candy = getCandyScriptWithColRow(i, j);

				if (candy != null && candy.iceCube == null && candy.mPow != 5)
				{
					CountCandyHaveMatchThree(matchThreeDic, candy);
				}
			}
		}
		GameUtils.sortArrayListAtFirst(matchThreeDic);
	}

	/// <summary>
	/// checkAroundCandy fills the four shared run lists, and checkMatchCandy turns them into
	/// groups. The lists are overwritten on every call.
	/// </summary>
	private void CountCandyHaveMatchThree(List<ArrayList> dic, CandyBehaviour candy)
	{
		checkAroundCandy(candy, boundcandyDicLeft, boundcandyDicRight, boundcandyDicTop, boundcandyDicDown);
		checkMatchCandy(dic, candy, boundcandyDicLeft, boundcandyDicRight, boundcandyDicTop, boundcandyDicDown);
	}


	#endregion

	#region MATCH_THREE_SWAP_CANDY

	/// <summary>
	/// After a swipe, only the two swapped cells are checked, each with itself at the centre of the
	/// runs. Marking a candy priority makes deployMatchThreeCandy keep it as the merge centre.
	/// </summary>
	public void CountSwapCandyHaveMatchThree()
	{
		// Only objects tagged "candy" are cast and checked. Other swappable objects contribute no
		// match.
		if (startObject.tag == "candy")
		{
			CandyBehaviour candy = (CandyBehaviour)startObject;
			candy.priority = true;
			CountSwapCandyHaveMatchThree(matchThreeDic, candy);
		}

		if (endObject.tag == "candy")
		{
			CandyBehaviour candy = (CandyBehaviour)endObject;
			candy.priority = true;
			CountSwapCandyHaveMatchThree(matchThreeDic, candy);
		}

		GameUtils.sortArrayListAtFirst(matchThreeDic);
	}

	private void CountSwapCandyHaveMatchThree(List<ArrayList> dic, CandyBehaviour candy)
	{
		checkAroundCandy(candy, boundcandyDicLeft, boundcandyDicRight, boundcandyDicTop, boundcandyDicDown);
		checkMatchSwapCandy(dic, candy, boundcandyDicLeft, boundcandyDicRight, boundcandyDicTop, boundcandyDicDown);
	}

	#endregion

	/// <summary>
	/// A run may only include candies of the same id that are not spheres, are in their normal
	/// state and have no ice. Candies still moving or exploding break a run.
	/// </summary>
	private bool IsCandyQualifiedForCheck(CandyBehaviour candy, int id)
	{
		return candy != null && candy.mID == id && candy.mPow != 5 && candy.IsInNormalState() && candy.iceCube == null;
	}

	#region MATCH_THREE_COMMON
	
	/// <summary>
	/// Shared scratch lists for checkAroundCandy. Left and right grow outward along the row, and
	/// top (decreasing row) and down (increasing row) grow along the column.
	/// </summary>
	private ArrayList boundcandyDicLeft = new ArrayList();
	private ArrayList boundcandyDicTop = new ArrayList();
	private ArrayList boundcandyDicRight = new ArrayList();
	private ArrayList boundcandyDicDown = new ArrayList();

	private void checkAroundCandy(CandyBehaviour candy, ArrayList left, ArrayList right, ArrayList top, ArrayList down)
	{
		left.Clear();
		// Each run walks outward from the candy and stops at the first cell that fails
		// IsCandyQualifiedForCheck, so only contiguous candies are collected.
		for (int i = candy.mCol - 1; i >= 0; i--)
		{
			CandyBehaviour boundcandy = getCandyScriptWithColRow(i, candy.mRow);

			if (IsCandyQualifiedForCheck(boundcandy, candy.mID))
			{
				left.Add(boundcandy);
			}
			else
			{
				break;
			}
		}

		right.Clear();
		for (int i = candy.mCol + 1; i < boardColumn; i++)
		{
			CandyBehaviour boundcandy = getCandyScriptWithColRow(i, candy.mRow);
			if (IsCandyQualifiedForCheck(boundcandy, candy.mID))
			{
				right.Add(boundcandy);
			}
			else
			{
				break;
			}
		}
					

		top.Clear();
		for (int i = candy.mRow - 1; i >= 0; i--)
		{
			CandyBehaviour boundcandy = getCandyScriptWithColRow(candy.mCol, i);

			if (IsCandyQualifiedForCheck(boundcandy, candy.mID))
			{
				top.Add(boundcandy);
			}
			else
			{
				break;
			}
		}

		down.Clear();
		for (int i = candy.mRow + 1; i < boardRow; i++)
		{
			CandyBehaviour boundcandy = getCandyScriptWithColRow(candy.mCol, i);

			if (IsCandyQualifiedForCheck(boundcandy, candy.mID))
			{
				down.Add(boundcandy);
			}
			else
			{
				break;
			}
		}

	}

	/// <summary>
	/// Builds up to three groups per candy, independently: a five-line, an L/T shape and a straight
	/// line. Overlapping groups are settled by addToMatchThreeCandyDic. Since every candy is
	/// scanned, a run is found from several of its members.
	/// </summary>
	private void checkMatchCandy(List<ArrayList> matchthree, CandyBehaviour candy, ArrayList left, ArrayList right, ArrayList top, ArrayList down)
	{
		ArrayList boundmatchthree = new ArrayList();

		// Line 5 && L
		if (right.Count >= 4)
		{
			boundmatchthree.Add(5);
			boundmatchthree.Add(candy);

			for (int i = 0; i < 4; i++)
			{
				boundmatchthree.Add(right[i]);
			}

			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
		else if (down.Count >= 4)
		{
			boundmatchthree.Add(5);
			boundmatchthree.Add(candy);
			for (int i = 0; i < 4; i++)
			{

				boundmatchthree.Add(down[i]);
			}

			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}




		//BOMB

		boundmatchthree = new ArrayList();
		boundmatchthree.Add(4);
		boundmatchthree.Add(candy);



		if (left.Count >= 2 && top.Count >= 2)
		{
			boundmatchthree.Add(left[0]);
			boundmatchthree.Add(left[1]);
			boundmatchthree.Add(top[0]);
			boundmatchthree.Add(top[1]);

			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
		else if (left.Count >= 2 && down.Count >= 2)
		{
			boundmatchthree.Add(left[0]);
			boundmatchthree.Add(left[1]);
			boundmatchthree.Add(down[0]);
			boundmatchthree.Add(down[1]);

			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
		else if (right.Count >= 2 && top.Count >= 2)
		{
			boundmatchthree.Add(right[0]);
			boundmatchthree.Add(right[1]);
			boundmatchthree.Add(top[0]);
			boundmatchthree.Add(top[1]);

			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
		else if (right.Count >= 2 && down.Count >= 2)
		{
			boundmatchthree.Add(right[0]);
			boundmatchthree.Add(right[1]);
			boundmatchthree.Add(down[0]);
			boundmatchthree.Add(down[1]);

			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
		else if (left.Count >= 1 && right.Count >= 1 && top.Count >= 2)
		{
			boundmatchthree.Add(left[0]);
			boundmatchthree.Add(top[0]);
			boundmatchthree.Add(top[1]);
			boundmatchthree.Add(right[0]);

			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
		else if (left.Count >= 1 && right.Count >= 1 && down.Count >= 2)
		{
			boundmatchthree.Add(left[0]);
			boundmatchthree.Add(down[0]);
			boundmatchthree.Add(down[1]);
			boundmatchthree.Add(right[0]);

			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
		else if (top.Count >= 1 && down.Count >= 1 && left.Count >= 2)
		{
			boundmatchthree.Add(top[0]);
			boundmatchthree.Add(left[0]);
			boundmatchthree.Add(left[1]);
			boundmatchthree.Add(down[0]);

			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
		else if (top.Count >= 1 && down.Count >= 1 && right.Count >= 2)
		{
			boundmatchthree.Add(top[0]);
			boundmatchthree.Add(right[0]);
			boundmatchthree.Add(right[1]);
			boundmatchthree.Add(down[0]);

			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
		else if (left.Count >= 1 && right.Count >= 1 && down.Count >= 1 && top.Count >= 1)
		{
			boundmatchthree.Add(left[0]);
			boundmatchthree.Add(down[0]);
			boundmatchthree.Add(top[0]);
			boundmatchthree.Add(right[0]);

			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}



		//LINES

		boundmatchthree = new ArrayList();

		// Exact run lengths to the right or below: 3 gives a four-line (type 3 horizontal, type 2
		// vertical) and 2 gives a plain three (type 1). For a run at columns 0 to 3, column 0
		// yields type 3 and column 1 yields a type 1 group, which the merge step then drops.
		if (right.Count == 3)
		{
			boundmatchthree.Add(3);
			boundmatchthree.Add(candy);

			for (int i = 0; i < 3; i++)
			{
				boundmatchthree.Add(right[i]);

			}

			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
		else if (down.Count == 3)
		{
			boundmatchthree.Add(2);
			boundmatchthree.Add(candy);
			for (int i = 0; i < 3; i++)
			{
				boundmatchthree.Add(down[i]);

			}

			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
		else if (right.Count == 2)
		{
			boundmatchthree.Add(1);
			boundmatchthree.Add(candy);

			for (int i = 0; i < 2; i++)
			{
				boundmatchthree.Add(right[i]);

			}

			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
		else if (down.Count == 2)
		{
			boundmatchthree.Add(1);
			boundmatchthree.Add(candy);
			for (int i = 0; i < 2; i++)
			{
				boundmatchthree.Add(down[i]);
			}

			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
	}


	/// <summary>
	/// Swap version: the swapped candy may sit anywhere inside the run, so lengths are counted on
	/// both sides. Two on each side gives a five-line. An L/T shape gives type 4. Three in a line
	/// through the candy gives type 3 or 2, and a plain three gives type 1. Only the first matching
	/// case adds a group.
	/// </summary>
	private void checkMatchSwapCandy(List<ArrayList> matchthree, CandyBehaviour candy, ArrayList left, ArrayList right, ArrayList top, ArrayList down)
	{
		ArrayList boundmatchthree = new ArrayList();

		// Line 5 && L

		if (left.Count == 2 && right.Count == 2)
		{
			boundmatchthree.Add(5);
			boundmatchthree.Add(candy);


			for (int i = 0; i < left.Count; i++)
			{
				boundmatchthree.Add(left[i]);

			}

			for (int i = 0; i < right.Count; i++)
			{
				boundmatchthree.Add(right[i]);

			}
			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
		else if (top.Count == 2 && down.Count == 2)
		{
			boundmatchthree.Add(5);
			boundmatchthree.Add(candy);
			for (int i = 0; i < top.Count; i++)
			{
				boundmatchthree.Add(top[i]);

			}

			for (int i = 0; i < down.Count; i++)
			{
				boundmatchthree.Add(down[i]);

			}
			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
		else if (left.Count >= 2 && top.Count >= 2)
		{
			boundmatchthree.Add(4);
			boundmatchthree.Add(candy);

			boundmatchthree.Add(left[0]);
			boundmatchthree.Add(left[1]);
			boundmatchthree.Add(top[0]);
			boundmatchthree.Add(top[1]);

			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
		else if (left.Count >= 2 && down.Count >= 2)
		{
			boundmatchthree.Add(4);
			boundmatchthree.Add(candy);

			boundmatchthree.Add(left[0]);
			boundmatchthree.Add(left[1]);
			boundmatchthree.Add(down[0]);
			boundmatchthree.Add(down[1]);

			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
		else if (right.Count >= 2 && top.Count >= 2)
		{
			boundmatchthree.Add(4);
			boundmatchthree.Add(candy);

			boundmatchthree.Add(right[0]);
			boundmatchthree.Add(right[1]);
			boundmatchthree.Add(top[0]);
			boundmatchthree.Add(top[1]);

			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
		else if (right.Count >= 2 && down.Count >= 2)
		{
			boundmatchthree.Add(4);
			boundmatchthree.Add(candy);

			boundmatchthree.Add(right[0]);
			boundmatchthree.Add(right[1]);
			boundmatchthree.Add(down[0]);
			boundmatchthree.Add(down[1]);

			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
		else if (left.Count >= 1 && right.Count >= 1 && top.Count >= 2)
		{
			boundmatchthree.Add(4);
			boundmatchthree.Add(candy);

			boundmatchthree.Add(left[0]);
			boundmatchthree.Add(top[0]);
			boundmatchthree.Add(top[1]);
			boundmatchthree.Add(right[0]);

			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
		else if (left.Count >= 1 && right.Count >= 1 && down.Count >= 2)
		{
			boundmatchthree.Add(4);
			boundmatchthree.Add(candy);

			boundmatchthree.Add(left[0]);
			boundmatchthree.Add(down[0]);
			boundmatchthree.Add(down[1]);
			boundmatchthree.Add(right[0]);

			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
		else if (top.Count >= 1 && down.Count >= 1 && left.Count >= 2)
		{
			boundmatchthree.Add(4);
			boundmatchthree.Add(candy);

			boundmatchthree.Add(top[0]);
			boundmatchthree.Add(left[0]);
			boundmatchthree.Add(left[1]);
			boundmatchthree.Add(down[0]);

			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
		else if (top.Count >= 1 && down.Count >= 1 && right.Count >= 2)
		{
			boundmatchthree.Add(4);
			boundmatchthree.Add(candy);


			boundmatchthree.Add(top[0]);
			boundmatchthree.Add(right[0]);
			boundmatchthree.Add(right[1]);
			boundmatchthree.Add(down[0]);

			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
		else if ((left.Count == 2 && right.Count == 1) || (left.Count == 1 && right.Count == 2))
		{
			boundmatchthree.Add(3);
			boundmatchthree.Add(candy);


			for (int i = 0; i < left.Count; i++)
			{
				boundmatchthree.Add(left[i]);
			}

			for (int i = 0; i < right.Count; i++)
			{
				boundmatchthree.Add(right[i]);
			}
			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
		else if ((top.Count == 2 && down.Count == 1) || (top.Count == 1 && down.Count == 2))
		{
			boundmatchthree.Add(2);
			boundmatchthree.Add(candy);
			for (int i = 0; i < top.Count; i++)
			{
				boundmatchthree.Add(top[i]);
			}

			for (int i = 0; i < down.Count; i++)
			{
				boundmatchthree.Add(down[i]);

			}
			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
		else if ((left.Count == 1 && right.Count == 1) || (left.Count == 0 && right.Count == 2) || (left.Count == 2 && right.Count == 0))
		{
			boundmatchthree.Add(1);
			boundmatchthree.Add(candy);


			for (int i = 0; i < left.Count; i++)
			{
				boundmatchthree.Add(left[i]);

			}

			for (int i = 0; i < right.Count; i++)
			{
				boundmatchthree.Add(right[i]);

			}
			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}
		else if ((top.Count == 1 && down.Count == 1) || (top.Count == 0 && down.Count == 2) || (top.Count == 2 && down.Count == 0))
		{
			boundmatchthree.Add(1);
			boundmatchthree.Add(candy);
			for (int i = 0; i < top.Count; i++)
			{
				boundmatchthree.Add(top[i]);

			}

			for (int i = 0; i < down.Count; i++)
			{
				boundmatchthree.Add(down[i]);

			}
			addToMatchThreeCandyDic(matchthree, boundmatchthree);
		}

	}

	/// <summary>
	/// Compares GameObject instance ids from the given start indexes onward. Callers pass 1 to skip
	/// the match-type slot.
	/// </summary>
	private bool isListCandyIntersect(ArrayList list1, int fromindex1, ArrayList list2, int fromindex2)
	{
		for (int i = fromindex1; i < list1.Count; i++)
		{
			for (int j = fromindex2; j < list2.Count; j++)
			{
				if (((CandyBehaviour)list1[i]).gameObject.GetInstanceID() == ((CandyBehaviour)list2[j]).gameObject.GetInstanceID())
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Keeps overlapping groups from both deploying. A new group is compared only with the first
	/// existing group it shares a candy with: if it has more entries, it replaces that group (moved
	/// to the end); otherwise it is discarded. A group with no overlap is appended. For example, an
	/// existing 5-entry four-line beats a 4-entry three that overlaps it.
	/// </summary>
	private void addToMatchThreeCandyDic(List<ArrayList> dic, ArrayList boundList)
	{
		bool duplicate = true;
		for (int i = 0; i < dic.Count; i++)
		{
			ArrayList l = dic[i];
			if (isListCandyIntersect(l, 1, boundList, 1))
			{
				if (boundList.Count > l.Count)
				{
					dic.RemoveAt(i);
					dic.Add(boundList);
					return;
				}
				else
				{
					duplicate = false;
				}
				break;
			}
		}

		if (duplicate)
		{
			dic.Add(boundList);
		}
	}

	/// <summary>
	/// A candy can still be deployed if it exists, is active and is not frozen in ice.
	/// </summary>
	private bool IsCandyQualifiedForDeploy(CandyBehaviour candy)
	{
		return candy != null && candy.gameObject.activeSelf && candy.iceCube == null;
	}

	private bool IsListQualifiedForDeploy(ArrayList list)
	{
		for (int i = 1; i < list.Count; i++)
		{
			if (!IsCandyQualifiedForDeploy((CandyBehaviour)list[i]))
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// i-- then i++ leave i at 0, so each pass handles the first remaining group and removes it,
	/// until the list is empty. Groups containing an inactive or iced candy are removed without
	/// deploying.
	/// </summary>
	public void applyMatchThreeCandyDic()
	{
		for (int i = 0; i < matchThreeDic.Count; i--, i++)
		{
			if (IsListQualifiedForDeploy(matchThreeDic[i]))
			{
				deployMatchThreeCandy(matchThreeDic[i]);
			}
			matchThreeDic.RemoveAt(i);
		}
	}

	#endregion

	#region MATCH_THREE_DEPLOY

	private List<int> rewardPointList = new List<int>();

	private void deployMatchThreeCandy(ArrayList boundlist)
	{
		// Score is (base + upgrade + chain bonus) times the number of candies times the buff. For
		// example, BASIC_POINT 10, upgrade 0, chain 0, three candies and buff 1 give 30.
		int score = (int)((gameModel.BASIC_POINT + PlayerDataManager.Instance.Current.upgradePoint + chainreward) * (boundlist.Count - 1) * PlayerDataManager.Instance.Current.buff);
		int match = (int)boundlist[0];
		int candyindex = 1;
		CandyBehaviour candy = (CandyBehaviour)boundlist[candyindex];
		// Choosing the centre: a swapped (priority) candy stays the centre. Otherwise L/T groups
		// keep the junction candy at index 1, and line groups take index Count/2, which is the
		// middle candy of a three (index 2 of 4). If the chosen candy is blocked, the first
		// unblocked candy is used instead, and candy is null when every candy is blocked.
		if (!candy.priority)
		{
			if (match != 4)
			{
				candyindex = boundlist.Count / 2;
				candy = (CandyBehaviour)boundlist[candyindex];
			}

			if (candy.isBlock)
			{
				candy = null;
				candyindex = 1;
				for (; candyindex < boundlist.Count; candyindex++)
				{
					CandyBehaviour c = (CandyBehaviour)boundlist[candyindex];
					if (!c.isBlock)
					{
						candy = c;
						break;
					}
				}
			}
		}




		// Type 2 and up with a usable centre merge into a new special. Plain threes, or groups
		// without a usable centre, are cleared directly.
		if (candy != null && match > 1)
		{
			deployUnifyList(boundlist, candy, candyindex, score, match);
		}
		else
		{
			deployNormalList(boundlist, candy, candyindex, score);
		}
	}

	/// <summary>
	/// Starts a merge. The header [score, type, centre] goes first, the centre's own power fires at
	/// its cell, and each plain candy in the group slides toward the centre and is appended.
	/// checkUnifyStatus later reveals the new special once all the sliding candies are done.
	/// </summary>
	protected virtual void deployUnifyList(ArrayList list, CandyBehaviour candy, int index, int score, int specialtype)
	{
		ArrayList unifylist = new ArrayList();
		unifylist.Add(score);
		unifylist.Add(specialtype);
		unifylist.Add(candy);

		// A centre that is already special fires through neutralCandy below. A plain centre that
		// is a fish releases a fish copy, which flies out as a collected reward.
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

		// The centre is removed from the group so that the loop below does not hit it a second
		// time.
		list.RemoveAt(index);

		if (currentCross.Count > 0)
		{
			checkHitAround(candy.mCol, candy.mRow);
		}

		// Other members: a blocked candy loses its trap instead of merging, a special explodes in
		// place, a fish is removed from the grid and caught, and any other candy joins the merge.
		for (int i = 1; i < list.Count; i++)
		{
			CandyBehaviour c = (CandyBehaviour)list[i];
			if (c != null && c.IsInNormalState())
			{
				if (c.isBlock)
				{
					c.unblock();
				}
				else if (c.mPow > 1)
				{
					checkHitAround(c.mCol, c.mRow);
					explodeCandy(c, c.mID, c.mCol, c.mRow, 0);
				}
				else
				{
					if (currentCross.Count > 0)
					{
						checkHitAround(c.mCol, c.mRow);
					}

					if (c.isfish)
					{
						removeCandyFromList(c);
						c.normalCatchOut();
					}
					else
					{
						unifylist.Add(c);
						c.setSelfParam();
						c.unify(getBoardPositionWithColRow(candy.mCol, candy.mRow));
					}
				}
			}
		}

		listUnifyCandies.Add(unifylist);
	}

	/// <summary>
	/// Clears a group without creating a special. The popup appears at the centre, one row higher
	/// for a special centre (clamped to row 0), and every member still in its normal state is hit
	/// once.
	/// </summary>
	private void deployNormalList(ArrayList list, CandyBehaviour candy, int index, int score)
	{
		Singleton<SoundController>.Instance.playSoundMatch3();
		if (candy == null)
		{
			// When no unblocked centre was found, a random member (index 1 or more) stands in, so
			// a popup and hit still happen.
			index = Random.Range(1, list.Count);
			candy = ((CandyBehaviour)list[index]);
		}

		if (candy.mPow >= 2)
		{
			int row = Mathf.Max(candy.mRow - 1, 0);
			GenerateScoreAtColRow(score, candy.mID, candy.mCol, row);
			MonoSingleton<GameInstanceBehaviour>.Instance.addScore(score);
			hitObject(candy, candy.mCol, candy.mRow);
		}
		else
		{
			GenerateScoreAtColRow(score, candy.mID, candy.mCol, candy.mRow);
			MonoSingleton<GameInstanceBehaviour>.Instance.addScore(score);
			hitObject(candy, candy.mCol, candy.mRow);
		}

		list.RemoveAt(index);

		for (int i = 1; i < list.Count; i++)
		{
			CandyBehaviour c = (CandyBehaviour)list[i];
			if (c != null && c.IsInNormalState())
			{
				hitObject(c, c.mCol, c.mRow);
			}

		}
	}
	#endregion

	#endregion

	/// <summary>
	/// Hits the four orthogonal neighbours. checkHitPart only affects those that react to adjacent
	/// hits or are iced.
	/// </summary>
	protected virtual void checkHitAround(int col, int row)
	{
		checkHitPart(col, row - 1);
		checkHitPart(col + 1, row);
		checkHitPart(col, row + 1);
		checkHitPart(col - 1, row);
	}

	/// <summary>
	/// Out-of-grid cells return null from getBoardObjectWithColRow and are skipped. Only objects
	/// with ICheckHit or an ice cube get hit here.
	/// </summary>
	protected void checkHitPart(int col, int row)
	{
		BoardObject boardObject = getBoardObjectWithColRow(col, row);
		if (boardObject == null || !IsObjectCheckHit(boardObject))
		{
			return;
		}

		IHitable hitable = boardObject.GetComponent<IHitable>();
		hitable.hit();
	}

	public void hitObject(int col, int row)
	{
		IHitable hitable = getHitableScriptWithColRow(col, row);
		hitObject(hitable, col, row);
	}

	/// <summary>
	/// With any blocking object on the board, a hit also damages the cell's neighbours, so blockers
	/// next to a match take damage.
	/// </summary>
	public virtual void hitObject(IHitable hitable, int col, int row)
	{
		if (currentCross.Count > 0)
		{
			checkHitAround(col, row);
		}
		hitable.hit();
	}

	/// <summary>
	/// Hits whatever is at the cell if it is idle or already waiting to explode. IHitable is tried
	/// first and ISpecialHitable second. Out-of-grid cells do nothing, which lets area blasts pass
	/// coordinates past the edges.
	/// </summary>
	public virtual void checkHit(int col, int row)
	{
		BoardObject boardObject = getBoardObjectWithColRow(col, row);
		if (boardObject == null)
		{
			return;
		}

		if (boardObject.IsInNormalState() || boardObject.IsInWaitExplodeState())
		{
			IHitable hitable = boardObject.GetComponent<IHitable>();
			if (hitable != null)
			{
				hitable.hit();
			}
			else
			{
				ISpecialHitable specialHitable = boardObject.GetComponent<ISpecialHitable>();
				if (specialHitable != null)
				{
					specialHitable.SpecialHit();
				}
			}
		}
	}

	#region EXPLODE

	/// <summary>
	/// Fires a special's effect by its power: 2 clears the row, 3 the column, 4 a 3x3 square, and 5
	/// is a colour sphere. Other powers do nothing.
	/// </summary>
	protected void neutralCandy(CandyBehaviour candy, int id, int col, int row, int bonus = 0)
	{
		if (candy.mPow == 2)
		{
			explodeLineLeftRight(id, col, row, bonus);
		}
		else if (candy.mPow == 3)
		{
			explodeLineTopDown(id, col, row, bonus);
		}
		else if (candy.mPow == 4)
		{
			explodeSquare(id, col, row, bonus);
		}
		else if (candy.mPow == 5)
		{
			explodeSphere(col, row, bonus);
		}
	}

	/// <summary>
	/// Plain candies (and powers above 5) just explode. Specials vanish and fire their effect, and
	/// in baking mode they also count as a collected reward.
	/// </summary>
	public void explodeCandy(CandyBehaviour candy, int id, int col, int row, int bonus = 0)
	{
		if (candy.mPow < 2 || candy.mPow > 5)
		{
			candy.explode();
			return;
		}

		if (gameModel.currentMode == EGameMode.BAKING)
			collectReward(candy.mID);
		candy.disappearSpecial();
		neutralCandy(candy, id, col, row, bonus);
	}

	/// <summary>
	/// The row is cleared by two line effects running outward from the cell. The score uses reward
	/// type 0 with a full row of candies.
	/// </summary>
	private void explodeLineLeftRight(int id, int col, int row, int bonus)
	{
		Singleton<SoundController>.Instance.playSound(12);
		createEffectLineFromColRowToRight(col, row);
		createEffectLineFromColRowToLeft(col, row);
		addScore(id, col, row, 0, boardColumn);
	}

	private void explodeLineTopDown(int id, int col, int row, int bonus)
	{
		Singleton<SoundController>.Instance.playSound(12);
		// Candies from the top of the column down to this row are marked as waiting to explode, so
		// nothing falls into the path before the line effects arrive.
		for (int j = 0; j <= row; j++)
		{
			CandyBehaviour c = getCandyScriptWithColRow(col, j);
			if (c != null && c.IsInNormalState() && !c.isBlock)
			{
				c.waitExplode();
			}
		}
		createEffectLineFromColRowToDown(col, row);
		createEffectLineFromColRowToTop(col, row);
		addScore(id, col, row, 1, boardRow);
	}

	protected void explodeSquare(int id, int col, int row, int bonus)
	{
		Singleton<SoundController>.Instance.playSound(16);
		// The 3x3 hits happen only when the square effect fires its "play" event, so the score
		// popup appears before the cells break.
		createEffectSquare(col, row, "play", delegate()
			{
				// Rows row+1 to row-1 and columns col-1 to col+1. Cells past the edges are ignored
				// by checkHit.
				for (int j = row + 1; j >= row - 1; j--)
				{
					for (int i = col - 1; i <= col + 1; i++)
					{
						checkHit(i, j);
					}
				}
			});
		addScore(id, col, row, 2, 9);
	}

	private void explodeSphereWithId(int id, int col, int row, int bonus)
	{
		Singleton<SoundController>.Instance.playSound(14);
		createEffectComboFusion5N(id, col, row);
	}

	/// <summary>
	/// A sphere targets the colour of some candy on the board. With no candy left it does nothing.
	/// </summary>
	private void explodeSphere(int col, int row, int bonus)
	{
		int id = getRandomIdOnBoard();
		if (id < 0)
		{
			return;
		}
		explodeSphereWithId(id, col, row, bonus);
	}

	#endregion

	#region FILL_BOARD

	/// <summary>
	/// True when some column's top playable cell is empty, meaning genBoardAtTop has work to do.
	/// </summary>
	public bool IsBoardNullAtTop()
	{
		for (int i = 0; i < boardColumn; i++)
		{
			int toprow = ListTopRow[i];
			if (toprow > -1 && listCandies[i][toprow] == null)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// For each blocking object, tries to fill the empty cells below it by sliding candies in
	/// diagonally from the row above, since nothing can fall straight through the object.
	/// </summary>
	public virtual void fillCrossHole()
	{
		for (int i = 0; i < currentCross.Count; i++)
		{
			fillCrossHoleObject11(currentCross[i]);
		}
	}

	private void fillBelowColRow(int col, int row)
	{
		if (row < boardRow - 1)
		{
			fillCrossHoleAtColRow(col, row + 1);
		}
	}

	/// <summary>
	/// Fills one empty cell. A hole, or holes on both upper diagonals, passes the work one row
	/// down. Otherwise a crossable, unblocked diagonal neighbour (left first, then right) is sent
	/// into the cell when it is idle. If it is busy, the method returns and the cell waits for a
	/// later call.
	/// </summary>
	private void fillCrossHoleAtColRow(int col, int row)
	{
		if (getObjectWithColRow(col, row) != null)
		{
			return;
		}

		if (IsBoardHaveHoleAtColRow(col, row) || (IsBoardHaveHoleAtColRow(col - 1, row - 1) && IsBoardHaveHoleAtColRow(col + 1, row - 1)))
		{
			fillBelowColRow(col, row);
			return;
		}

		BoardObject leftObject = getBoardObjectWithColRow(col - 1, row - 1);
		BoardObject rightObject = getBoardObjectWithColRow(col + 1, row - 1);

		if (leftObject != null && rightObject != null && !IsBoardObjectCrossable(leftObject) && !IsBoardObjectCrossable(rightObject))
		{
			fillBelowColRow(col, row);
		}

		if (leftObject != null)
		{
			ICrossable crossable = leftObject.GetComponent<ICrossable>();
			if (crossable != null && !leftObject.isBlock)
			{
				if (leftObject.IsInNormalState())
				{
					crossable.cross(col, row, getBoardPositionWithColRow(col, row));
				}
				return;
			}

			// At the right edge there is no right diagonal to try, so the search continues below
			// instead.
			if (col == boardColumn - 1)
			{
				fillBelowColRow(col, row);
				return;
			}
		}

		if (rightObject != null)
		{
			ICrossable crossable = rightObject.GetComponent<ICrossable>();
			if (crossable != null && !rightObject.isBlock)
			{
				if (rightObject.IsInNormalState())
				{
					crossable.cross(col, row, getBoardPositionWithColRow(col, row));
				}
				return;
			}

			if (col == 0)
			{
				fillBelowColRow(col, row);
				return;
			}
		}

		fillBelowColRow(col, row);
	}

	/// <summary>
	/// Handles a one-cell object: only the cell directly below it.
	/// </summary>
	protected void fillCrossHoleObject11(BoardObject currentGift)
	{
		int row = currentGift.mRow + 1;
		if (row >= boardRow)
		{
			return;
		}
		fillCrossHoleAtColRow(currentGift.mCol, row);
	}

	/// <summary>
	/// Handles an object two columns wide anchored at mCol: the cells below both columns.
	/// </summary>
	protected void fillCrossHoleObject22(BoardObject currentGift)
	{
		int row = currentGift.mRow + 1;
		if (row >= boardRow)
		{
			return;
		}
		fillCrossHoleAtColRow(currentGift.mCol, row);
		fillCrossHoleAtColRow(currentGift.mCol + 1, row);
	}

	/// <summary>
	/// Handles an object three columns wide: the outer columns start at the next row, and the
	/// middle column starts one row lower.
	/// </summary>
	protected void fillCrossHoleObject33(BoardObject currentGift)
	{
		int row = currentGift.mRow + 1;
		if (row >= boardRow)
		{
			return;
		}
		fillCrossHoleAtColRow(currentGift.mCol, row);
		if (row < boardRow - 1)
		{
			fillCrossHoleAtColRow(currentGift.mCol + 1, row + 1);
		}
		fillCrossHoleAtColRow(currentGift.mCol + 2, row);
	}

	/// <summary>
	/// Query counterpart of fillCrossHole. It reports whether some empty cell below a blocking
	/// object could take a diagonal slide, using the same walk without moving anything.
	/// </summary>
	public virtual bool IsBoardHaveCrossCandyToFill()
	{
		for (int i = 0; i < currentCross.Count; i++)
		{
			if (IsBoardHaveCrossCandyGift11(currentCross[i]))
			{
				return true;
			}
		}
		return false;
	}

	private bool checkBelowColRow(int col, int row)
	{
		if (row < boardRow - 1)
		{
			return IsBoardHaveCrossCandyAtColRow(col, row + 1);
		}
		return false;
	}

	/// <summary>
	/// Mirrors fillCrossHoleAtColRow, but a crossable diagonal neighbour counts even when it is
	/// still moving. The occupancy test indexes listCandies directly, so col and row must be on the
	/// grid.
	/// </summary>
	private bool IsBoardHaveCrossCandyAtColRow(int col, int row)
	{
		if (listCandies[col][row] != null)
		{
			return false;
		}

		if (IsBoardHaveHoleAtColRow(col, row) || (IsBoardHaveHoleAtColRow(col - 1, row - 1) && IsBoardHaveHoleAtColRow(col + 1, row - 1)))
		{
			return checkBelowColRow(col, row);
		}

		BoardObject leftObject = getBoardObjectWithColRow(col - 1, row - 1);
		BoardObject rightObject = getBoardObjectWithColRow(col + 1, row - 1);

		if (leftObject != null && rightObject != null && !IsBoardObjectCrossable(leftObject) && !IsBoardObjectCrossable(rightObject))
		{
			return checkBelowColRow(col, row);
		}

		if (leftObject != null)
		{
			if (IsBoardObjectCrossable(leftObject))
			{
				return true;
			}
			if (col == boardColumn - 1)
			{
				return checkBelowColRow(col, row);
			}
		}

		if (rightObject != null)
		{
			if (IsBoardObjectCrossable(rightObject))
			{
				return true;
			}
			if (col == 0)
			{
				return checkBelowColRow(col, row);
			}
		}

		return checkBelowColRow(col, row);
	}

	protected bool IsBoardHaveCrossCandyGift11(BoardObject currentGift)
	{
		int row = currentGift.mRow + 1;
		if (row >= boardRow)
		{
			return false;
		}
		return IsBoardHaveCrossCandyAtColRow(currentGift.mCol, row);
	}

	protected bool IsBoardHaveCrossCandyGift22(BoardObject currentGift)
	{
		int row = currentGift.mRow + 1;
		if (row >= boardRow)
		{
			return false;
		}
		return IsBoardHaveCrossCandyAtColRow(currentGift.mCol, row) || IsBoardHaveCrossCandyAtColRow(currentGift.mCol + 1, row);
	}

	protected bool IsBoardHaveCrossCandyGift33(BoardObject currentGift)
	{
		int row = currentGift.mRow + 1;
		if (row >= boardRow)
		{
			return false;
		}
		if (IsBoardHaveCrossCandyAtColRow(currentGift.mCol, row))
		{
			return true;
		}
		if (row < boardRow - 1 && IsBoardHaveCrossCandyAtColRow(currentGift.mCol + 1, row + 1))
		{
			return true;
		}
		return IsBoardHaveCrossCandyAtColRow(currentGift.mCol + 2, row);
	}

	/// <summary>
	/// Refills the top row of each column. Subclasses may replace this with other spawn rules.
	/// </summary>
	public virtual void genBoardAtTop()
	{
		genBoardAtTopNormal();
	}

	/// <summary>
	/// Vertical gap kept between a new candy and the object below it. The base gap is one tile.
	/// </summary>
	protected virtual float getBonusHigh(GameObject obj)
	{
		return boardTileH;
	}

	/// <summary>
	/// For each column with an empty top cell, spawns one candy above the board. Its start height
	/// is the higher of visibleliney + 2 and the first object below the top plus one tile. For
	/// example, with visibleliney 4 and a falling candy at y 7, the new one starts at 8.
	/// </summary>
	private void genBoardAtTopNormal()
	{
		for (int col = 0; col < boardColumn; col++)
		{
			int toprow = ListTopRow[col];
			if (toprow >= 0 && listCandies[col][toprow] == null)
			{
				float starty = visibleliney + 2f;
				for (int row = toprow + 1; row < boardRow; row++)
				{
					GameObject obj = listCandies[col][row];
					if (obj != null)
					{
						float bonus = getBonusHigh(obj);
						if (starty < obj.transform.localPosition.y + bonus)
						{
							starty = obj.transform.localPosition.y + bonus;
						}
						// Only the nearest object below the top row matters, because it is the
						// highest one still falling in that column.
						break;
					}
				}
				generateCandyNewGen(col, toprow, starty);
			}
		}
	}

	/// <summary>
	/// Like genBoardAtTopNormal but spawns a single drop object, in the first column with an empty
	/// top cell, then stops. It starts only half a tile above the board edge.
	/// </summary>
	public void genBoardAtTopDropType(int id)
	{
		for (int col = 0; col < boardColumn; col++)
		{
			int toprow = ListTopRow[col];
			if (toprow >= 0 && listCandies[col][toprow] == null)
			{
				float starty = visibleliney + 0.5f;
				for (int row = toprow + 1; row < boardRow; row++)
				{
					GameObject obj = listCandies[col][row];
					if (obj != null)
					{
						float bonus = getBonusHigh(obj);
						if (starty < obj.transform.localPosition.y + bonus)
						{
							starty = obj.transform.localPosition.y + bonus;
						}
						break;
					}
				}
				generateCandyNewGenDropType(id, col, toprow, starty);
				numOfDropType++;
				return;
			}
		}
	}

	#endregion

	#region SWAP

	/// <summary>
	/// Each object animates to the other's cell, then the two grid slots are exchanged. Both swap
	/// calls use the coordinates given before the exchange.
	/// </summary>
	private void swapCandyInList(BoardObject candy1, int col1, int row1, BoardObject candy2, int col2, int row2)
	{
		Singleton<SoundController>.Instance.playSound(17);
		candy1.GetComponent<ISwapable>().swap(col2, row2, getBoardPositionWithColRow(col2, row2));
		candy2.GetComponent<ISwapable>().swap(col1, row1, getBoardPositionWithColRow(col1, row1));
		listCandies[col1][row1] = candy2.gameObject;
		listCandies[col2][row2] = candy1.gameObject;
	}

	/// <summary>
	/// Swaps the stored pair again using each object's current mCol/mRow, undoing a swipe that made
	/// no match.
	/// </summary>
	public void swapBack()
	{
		swapCandyInList(startObject, startObject.mCol, startObject.mRow, endObject, endObject.mCol, endObject.mRow);
	}

	private bool IsCandyQualifiedForSwapCheckEnd(CandyBehaviour candy)
	{
		return candy != null && (candy.tag == "gift11" || candy.tag == "drop");
	}

	/// <summary>
	/// Lets each swapped object that implements ICheckEnd check whether it has reached the end row.
	/// </summary>
	public void swapCheckEndRow()
	{
		if (startObject != null)
		{
			ICheckEnd checkEnd = startObject.GetComponent<ICheckEnd>();
			if (checkEnd != null)
			{
				checkEnd.checkEndRow();
			}
		}

		if (endObject != null)
		{
			ICheckEnd checkEnd = endObject.GetComponent<ICheckEnd>();
			if (checkEnd != null)
			{
				checkEnd.checkEndRow();
			}
		}
	}

	#endregion

	#region UNIFY

	public bool HaveUnifyCandyInList()
	{
		return listUnifyCandies.Count > 0;
	}

	/// <summary>
	/// A merging candy is done once it is gone, inactive, or reports that its properties have
	/// changed.
	/// </summary>
	private bool IsCandyQualifiedFinishUnify(CandyBehaviour candy)
	{
		return candy == null || !candy.gameObject.activeSelf || candy.IsCandyPropertyChange();
	}

	/// <summary>
	/// A merge with only its three header items finishes at once. Longer merges first drop their
	/// finished candies. unifyFinish removes the entry at i while i still advances, so the entry
	/// moved into slot i is visited on the next call.
	/// </summary>
	public void checkUnifyStatus()
	{
		for (int i = 0; i < listUnifyCandies.Count; i++)
		{
			ArrayList unifylist = listUnifyCandies[i];
			if (unifylist.Count == 3)
			{
				unifyFinish(unifylist, i, (CandyBehaviour)unifylist[2], (int)unifylist[0], (int)unifylist[1]);
			}
			else if (unifylist.Count > 3)
			{
				unifyRun(unifylist, (CandyBehaviour)unifylist[2], i);
			}
		}
	}

	/// <summary>
	/// Plays a sound by type (2 or 3 lines, 4 square, others the sphere sound), adds the popup and
	/// score, then reveals the centre as a special of that type.
	/// </summary>
	private void unifyFinish(ArrayList list, int unifylistindex, CandyBehaviour candy, int score, int specialtype)
	{
		if (specialtype == 2 || specialtype == 3)
		{
			Singleton<SoundController>.Instance.playSound(11);
		}
		else if (specialtype == 4)
		{
			Singleton<SoundController>.Instance.playSound(15);
		}
		else
		{
			Singleton<SoundController>.Instance.playSound(13);
		}

		GenerateScoreAtColRow(score, candy.mID, candy.mCol, candy.mRow);
		MonoSingleton<GameInstanceBehaviour>.Instance.addScore(score);
		candy.reveal(specialtype);
		createEffectSpecialAppear(candy.mCol, candy.mRow);
		list.Clear();
		listUnifyCandies.RemoveAt(unifylistindex);
	}

	private void unifyRun(ArrayList list, CandyBehaviour candy, int index)
	{
		// Walks backward after each removal (i--) so the element shifted into slot i is checked
		// too.
		for (int i = 3; i < list.Count; i++)
		{
			CandyBehaviour c = (CandyBehaviour)list[i];
			if (IsCandyQualifiedFinishUnify(c))
			{
				list.RemoveAt(i);
				i--;
			}
		}

		if (list.Count == 3)
		{
			unifyFinish(list, index, (CandyBehaviour)list[2], (int)list[0], (int)list[1]);
		}
	}

	#endregion
		
	protected EffectPowerUpBehaviour createPowerUp(int col, int row)
	{
		// Power-up effects are loaded fresh from Resources, not pooled, and placed on the target
		// cell.
		GameObject obj = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/effect_powerup"));

		obj.transform.SetParent(transform);
		obj.transform.localPosition = getBoardPositionWithColRow(col, row);
		return obj.GetComponent<EffectPowerUpBehaviour>();
	}

	/// <summary>
	/// Puts the board into power-up mode: clears the selected power-up, resets the power-up UI,
	/// hides any hint, restarts the hint timer and locks touch until the effect finishes.
	/// </summary>
	protected void setupPowerUpManger()
	{
		PowerUpManager.Instance.mPowerUpInSelect.reset();
		PowerUpManager.Instance.mPowerUpInSelect = null;
		PowerUpManager.Instance.enableAllPowerUp();
		PowerUpManager.Instance.disableTouchPowerUp(-1);
		PowerUpManager.Instance.hideDesc();
		PowerUpManager.Instance.turnOffBlack();
		if (isShowingHint)
			normalizeHintCandies();
		MonoSingleton<GameInstanceBehaviour>.Instance.resetTimeCountHint();
		disableBoardTouch();
	}

	public virtual void createPowerUpBreak(BoardObject boardObject)
	{
		setupPowerUpManger();
		EffectPowerUpBehaviour effect = createPowerUp(boardObject.mCol, boardObject.mRow);
		effect.InitNew("animation", "item_break", 1);
		// The hit lands on the effect's "play" event. The game then returns to the run state so
		// falls and matches resume.
		effect.setEventAction("play", delegate()
			{
				Singleton<SoundController>.Instance.playSound(31);
				checkHit(boardObject.mCol, boardObject.mRow);
				MonoSingleton<GameInstanceBehaviour>.Instance.switchToRunState();
			});
	}

	public virtual void createPowerUpClear(BoardObject boardObject)
	{
		setupPowerUpManger();
		EffectPowerUpBehaviour effect = createPowerUp(boardObject.mCol, boardObject.mRow);
		effect.InitNew("animation", "item_clear", 1);
		effect.setEventAction("play", delegate()
			{
				Singleton<SoundController>.Instance.playSound(31);
				// A candy clears its row with its own colour. Any other object gets a random
				// colour index for the popup.
				if (boardObject.tag == "candy")
				{
					explodeLineLeftRight(boardObject.mID, boardObject.mCol, boardObject.mRow, 0);
				}
				else
				{
					explodeLineLeftRight(Random.Range(0, gameModel.scoreColorList.Length), boardObject.mCol, boardObject.mRow, 0);
				}

				MonoSingleton<GameInstanceBehaviour>.Instance.switchToRunState();
			});
		int turnDisplay = 4;
		GameModel.ReCheckTimesShowImageTutorial(turnDisplay);
	}

	public virtual void createPowerUpDestroy(CandyBehaviour candy)
	{
		setupPowerUpManger();
		EffectPowerUpBehaviour effect = createPowerUp(candy.mCol, candy.mRow);
		effect.InitNew("animation", "item_destroy", 1);
		effect.setEventAction("play", delegate()
			{
				Singleton<SoundController>.Instance.playSound(31);
				// A sphere target fires two spheres with different random colours: one at the
				// sphere and one two rows away, below it when there is room (mRow < boardRow - 2)
				// and otherwise above. For example, with 9 rows and mRow 7 the second one is at
				// row 5. With fewer than two colours on the board, the power-up does nothing.
				if (candy.mPow == 5)
				{
					List<int> rands = getNumberOfRandomTypeOnBoard(2);
					if (rands == null)
					{
						MonoSingleton<GameInstanceBehaviour>.Instance.switchToRunState();
						return;
					}

					int row = 0;
					if (candy.mRow < boardRow - 2)
					{
						row = candy.mRow + 2;
					}
					else
					{
						row = candy.mRow - 2;
					}

					explodeSphereWithId(rands[0], candy.mCol, candy.mRow, 0);
					explodeSphereWithId(rands[1], candy.mCol, row, 0);
					candy.explode();
				}
				else
				{
					// A non-sphere target fires a colour sphere of its own colour at its cell.
					explodeSphereWithId(candy.mID, candy.mCol, candy.mRow, 0);
				}
				MonoSingleton<GameInstanceBehaviour>.Instance.switchToRunState();
			});
		int turnDisplay = 5;
		GameModel.ReCheckTimesShowImageTutorial(turnDisplay);
	}

	#region EFFECT

	private EffectBehaviour createEffect(int col, int row)
	{
		// Pooled effect, reset to unit scale and moved onto the board at the cell.
		EffectBehaviour effect = EffectController.Instance.retrieveEffectFromPool();
		effect.transform.SetParent(transform);
		effect.transform.localScale = Vector3.one;
		effect.transform.localPosition = getBoardPositionWithColRow(col, row);
		effect.gameObject.SetActive(true);
		return effect;
	}

	private void createEffectSpecialAppear(int col, int row)
	{
		EffectBehaviour effect = createEffect(col, row);
		effect.InitNew("appear", 1f);
	}


	//###############  LINE ################

	private EffectLineBehaviour createEffectLine(int col, int row)
	{
		// Line effects are parented to EffectHolder. IsAllCandyInNormalState waits until that
		// holder is empty, so the board does not settle while a line is still flying.
		EffectLineBehaviour effectLine = EffectController.Instance.retrieveEffectLineFromPool();
		effectLine.transform.SetParent(EffectHolder);
		effectLine.transform.localScale = Vector3.one;
		effectLine.transform.localPosition = getBoardPositionWithColRow(col, row);
		effectLine.gameObject.SetActive(true);
		return effectLine;
	}

	private void createEffectLineFromColRowToRight(int col, int row)
	{
		EffectLineBehaviour effectLine = createEffectLine(col, row);
		Vector3 wpos = effectLine.transform.position;
		// The line travels past the right camera edge by one unit, and every cell from col to the
		// last column is registered as a hit point, offset by one scaled tile.
		wpos.x = (float)(gameModel.CameraWidth / 2f + 1.0f);

		effectLine.InitEffectLineRight(col, row, wpos);

		for (int i = col; i < boardColumn; i++)
		{
			wpos = getBoardPositionWithColRow(i, row);
			wpos.x = wpos.x - boardTileWScale;
			effectLine.addHitList(new EffectLineParam(i, row, wpos));
		}
	}

	private void createEffectLineFromColRowToLeft(int col, int row)
	{
		EffectLineBehaviour effectLine = createEffectLine(col, row);
		Vector3 wpos = effectLine.transform.position;
		// Mirror of the right-hand line: it goes past the left edge and registers cells from col
		// down to 0.
		wpos.x = (float)(-gameModel.CameraWidth / 2f - 1.0f);
		effectLine.InitEffectLineLeft(col, row, wpos);

		for (int i = col; i >= 0; i--)
		{
			wpos = getBoardPositionWithColRow(i, row);
			wpos.x = wpos.x + boardTileWScale;
			effectLine.addHitList(new EffectLineParam(i, row, wpos));
		}
	}

	private void createEffectLineFromColRowToDown(int col, int row)
	{
		EffectLineBehaviour effectLine = createEffectLine(col, row);
		Vector3 wpos = effectLine.transform.position;
		// Goes past the bottom edge and registers cells from row down to the last row, offset by
		// one tile upward.
		wpos.y = (float)(-gameModel.CameraHeight / 2f - 1.0f);
		effectLine.InitEffectLineDown(col, row, wpos);

		for (int i = row; i < boardRow; i++)
		{
			wpos = getBoardPositionWithColRow(col, i);
			wpos.y = wpos.y + boardTileHScale;
			effectLine.addHitList(new EffectLineParam(col, i, wpos));
		}
	}

	private void createEffectLineFromColRowToTop(int col, int row)
	{
		EffectLineBehaviour effectLine = createEffectLine(col, row);

		Vector3 wpos = effectLine.transform.position;
		// Goes past the top edge and registers cells from row up to row 0.
		wpos.y = (float)(gameModel.CameraHeight / 2f + 1.0f);
		effectLine.InitEffectLineTop(col, row, wpos);

		for (int i = row; i >= 0; i--)
		{
			wpos = getBoardPositionWithColRow(col, i);
			wpos.y = wpos.y - boardTileHScale;
			effectLine.addHitList(new EffectLineParam(col, i, wpos));
		}
	}
	// ########## SQUARE 3x3 ##########

	private void createEffectSquare(int col, int row, string eventname, UnityAction action)
	{
		// Pooled 3x3 blast. The callback runs when the effect raises eventname.
		EffectSquareBehaviour effectSquare = EffectController.Instance.retrieveEffectSquareFromPool();
		effectSquare.transform.SetParent(this.transform);
		effectSquare.transform.localScale = Vector3.one;
		effectSquare.transform.localPosition = getBoardPositionWithColRow(col, row);
		effectSquare.gameObject.SetActive(true);
		effectSquare.InitNew("3x3activ", 0.6f);
		effectSquare.setEventAction(eventname, action);
	}

	/// <summary>
	/// Called when a tracked effect ends, letting IsAllCandyInNormalState return true again.
	/// </summary>
	public void removeEffectFromList(EffectBehaviour effect)
	{
		effectList.Remove(effect);
	}

	private void createEffectComboFusion55(int col, int row)
	{
		EffectFusion55Behaviour effect = EffectController.Instance.retrieveEffectFusion55FromPool();
		effect.transform.SetParent(transform);
		effect.transform.localPosition = getBoardPositionWithColRow(col, row);
		effect.gameObject.SetActive(true);
		effect.InitNew(0, col, row);
	}

	private void createEffectComboFusion54(int id, int col, int row)
	{
		EffectFusion54Behaviour effect = EffectController.Instance.retrieveEffectFusion54FromPool();
		effect.transform.SetParent(transform);
		effect.transform.localPosition = getBoardPositionWithColRow(col, row);
		effect.gameObject.SetActive(true);
		effect.InitNew(id, col, row);
	}

	private void createEffectComboFusion53(int id, int col, int row)
	{
		EffectFusion53Behaviour effect = EffectController.Instance.retrieveEffectFusion53FromPool();
		effect.transform.SetParent(transform);
		effect.transform.localPosition = getBoardPositionWithColRow(col, row);
		effect.gameObject.SetActive(true);
		effect.InitNew(id, col, row);
	}

	/// <summary>
	/// The sphere effect is tracked in effectList, which keeps the board unsettled until the effect
	/// removes itself.
	/// </summary>
	private void createEffectComboFusion5N(int id, int col, int row)
	{
		EffectFusion5NBehaviour effect = EffectController.Instance.retrieveEffectFusion5NFromPool();
		effect.transform.SetParent(transform);
		effect.transform.localPosition = getBoardPositionWithColRow(col, row);
		effect.gameObject.SetActive(true);
		effect.InitNew(id, col, row);
		effectList.Add(effect);
	}

	private EffectCombo34Behaviour createEffectCombo34(int col, int row)
	{
		EffectCombo34Behaviour effect = EffectController.Instance.retrieveEffectLineVsSquareFromPool();
		effect.transform.SetParent(transform);
		effect.transform.localPosition = getBoardPositionWithColRow(col, row);
		effect.gameObject.SetActive(true);
		return effect;
	}

	private void createEffectComboSpecialLineVsSquareLeftRight(int col, int row, string eventname, UnityAction action)
	{
		// The horizontal band effect is centred on the middle column, whatever col is.
		EffectCombo34Behaviour effect = createEffectCombo34(boardColumn / 2, row);
		effect.InitCombo34LeftRight();
		effect.setEventAction(eventname, action);
	}

	private void createEffectComboSpecialLineVsSquareDownTop(int col, int row, string eventname, UnityAction action)
	{
		// The vertical band effect is centred on the middle row.
		EffectCombo34Behaviour effect = createEffectCombo34(col, boardRow / 2);
		effect.InitCombo34TopDown();
		effect.setEventAction(eventname, action);
	}

	protected void createEffectComboSpecialSquareVsSquare(int col, int row, string eventname, UnityAction action)
	{
		EffectSquareBehaviour effectsquare = EffectController.Instance.retrieveEffectSquareFromPool();
		effectsquare.transform.SetParent(transform);
		effectsquare.transform.localPosition = getBoardPositionWithColRow(col, row);
		effectsquare.gameObject.SetActive(true);

		// Large blast sprite for the square plus square combo.
		effectsquare.InitNew("33x33", 1);
		effectsquare.setEventAction(eventname, action);
	}
	#endregion

	#region COMBO
	/// <summary>
	/// A swap involving a sphere plays a fusion effect in the combo state. Other special pairs
	/// resolve at once and return to the run state. Both candies then vanish as specials.
	/// </summary>
	public void createFusionEffect()
	{
		if (startCandy.mPow == 5 || endCandy.mPow == 5)
		{
			MonoSingleton<GameInstanceBehaviour>.Instance.switchToComboState();
			createFusionSpecial(startCandy, endCandy, startCandy.mCol, startCandy.mRow);
		}
		else
		{
			ApplyComboSpecial();
			MonoSingleton<GameInstanceBehaviour>.Instance.switchToRunState();
		}

		startCandy.disappearSpecial();
		endCandy.disappearSpecial();
	}

	/// <summary>
	/// Picks the effect by the pair's powers: two spheres, sphere plus square (using the square's
	/// colour), sphere plus line (using the line's colour), or sphere plus plain candy. The
	/// "sphere" argument may be either candy.
	/// </summary>
	private void createFusionSpecial(CandyBehaviour sphere, CandyBehaviour candy, int col, int row)
	{
		int turnDisplay = 7;
		if (candy.mPow == 5 && sphere.mPow == 5)
		{
			MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOn();
			createEffectComboFusion55(col, row);
		}
		else if (candy.mPow == 4 && sphere.mPow == 5)
		{
			MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOn();
			createEffectComboFusion54(candy.mID, col, row);
		}
		else if (sphere.mPow == 4 && candy.mPow == 5)
		{
			MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOn();
			createEffectComboFusion54(sphere.mID, col, row);
		}
		else if ((candy.mPow == 2 || candy.mPow == 3) && sphere.mPow == 5)
		{
			MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOn();
			createEffectComboFusion53(candy.mID, col, row);
		}
		else if ((sphere.mPow == 2 || sphere.mPow == 3) && candy.mPow == 5)
		{
			MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOn();
			createEffectComboFusion53(sphere.mID, col, row);
		}
		else
		{
			// Sphere plus plain candy: in mode 3 the plain candy is sent to its collection target,
			// otherwise a fish among the two is released. A sphere of the other candy's colour
			// then fires at the sphere's cell.
			turnDisplay = -1;
			if (GameModel.Instance.currentMode == 3)
			{
				if (sphere.mPow == 5)
				{
					Transform destination = GetDestinatonCollectTransform(candy.getCandyID());
					if (destination != null)
					{
						generateCandyCollect(candy.mID, candy.mCol, candy.mRow, candy.isfish, destination);
						candy.isfish = false;
					}
				}
				else
				{
					Transform destination = GetDestinatonCollectTransform(sphere.getCandyID());
					if (destination != null)
					{
						generateCandyCollect(sphere.mID, sphere.mCol, sphere.mRow, sphere.isfish, destination);
						sphere.isfish = false;
					}
				}
			}
			else if (candy.isfish)
			{
				generateCandyFish(candy.mID, candy.mCol, candy.mRow);
			}
			else if (sphere.isfish)
			{
				generateCandyFish(sphere.mID, sphere.mCol, sphere.mRow);
			}

			MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOn();
			if (candy.mPow == 5)
			{
				createEffectComboFusion5N(sphere.mID, candy.mCol, candy.mRow);
			}
			else
			{
				createEffectComboFusion5N(candy.mID, sphere.mCol, sphere.mRow);
			}
		}

		GameModel.ReCheckTimesShowImageTutorial(turnDisplay);
	}

	/// <summary>
	/// A combo needs both candies special, or either one a sphere. A sphere swapped with a plain
	/// candy counts as a combo.
	/// </summary>
	public bool IsComboSpecial()
	{
		return startCandy != null && endCandy != null &&  ((startCandy.mPow >= 2 && endCandy.mPow >= 2) || startCandy.mPow == 5 || endCandy.mPow == 5);
	}

	/// <summary>
	/// A square takes precedence over a line. Colour and centre always come from startCandy,
	/// whichever candy is the special.
	/// </summary>
	public void ApplyComboSpecial()
	{
		if (startCandy.mPow == 4)
		{
			applyComboSpecialSquare(startCandy, endCandy, startCandy.mID, startCandy.mCol, startCandy.mRow);
		}
		else if (endCandy.mPow == 4)
		{
			applyComboSpecialSquare(endCandy, startCandy, startCandy.mID, startCandy.mCol, startCandy.mRow);
		}
		else if (startCandy.mPow == 2 || startCandy.mPow == 3)
		{
			applyComboSpecialLine(startCandy, endCandy, startCandy.mID, startCandy.mCol, startCandy.mRow);
		}
		else if (endCandy.mPow == 2 || endCandy.mPow == 3)
		{
			applyComboSpecialLine(endCandy, startCandy, startCandy.mID, startCandy.mCol, startCandy.mRow);
		}
	}


	/// <summary>
	/// Square plus square blasts the bounding box of both squares grown by two cells each way. For
	/// squares at (3,4) and (4,4) that is columns 1 to 6 and rows 2 to 6. Square plus line becomes
	/// a three-wide cross.
	/// </summary>
	private void applyComboSpecialSquare(CandyBehaviour square, CandyBehaviour candy, int id, int col, int row)
	{
		int turnDisplay = -1;
		if (candy.mPow == 4)
		{
			int mincol = System.Math.Min(square.mCol, candy.mCol);
			int maxcol = System.Math.Max(square.mCol, candy.mCol);
			int minrow = System.Math.Min(square.mRow, candy.mRow);
			int maxrow = System.Math.Max(square.mRow, candy.mRow);

			explodeComboSpecialSquareVsSquare(id, col, row, mincol, maxcol, minrow, maxrow);
			turnDisplay = 8;

		}
		else if (candy.mPow == 2 || candy.mPow == 3)
		{
			explodeComboSpecialLineVsSquare(id, col, row);
			turnDisplay = 6;
		}
		GameModel.ReCheckTimesShowImageTutorial(turnDisplay);
	}

	private void applyComboSpecialLine(CandyBehaviour line, CandyBehaviour candy, int id, int col, int row)
	{
		int turnDisplay = -1;
		if (candy.mPow == 4)
		{
			explodeComboSpecialLineVsSquare(id, col, row);
			turnDisplay = 6;
		}
		else if (candy.mPow == 2 || candy.mPow == 3)
		{
			explodeComboSpecialLineVsLine(id, col, row);
			turnDisplay = 3;
		}
		GameModel.ReCheckTimesShowImageTutorial(turnDisplay);
	}

	#endregion
	/// <summary>
	/// Combo sweeps skip blocked candies and those already busy.
	/// </summary>
	protected bool IsCandyQualifiedForComboExplode(CandyBehaviour candy)
	{
		return candy != null && candy.IsInNormalState() && !candy.isBlock;
	}

	private void explodeComboSpecialLineVsLine(int id, int col, int row)
	{
		Singleton<SoundController>.Instance.playSound(12);
		// Only the upper half of the column (rows below boardRow/2, integer division) is marked to
		// wait before the four lines fire from the cell.
		for (int j = 0; j < boardRow / 2; j++)
		{
			CandyBehaviour c = getCandyScriptWithColRow(col, j);
			if (IsCandyQualifiedForComboExplode(c))
			{
				c.waitExplode();
			}
		}
		createEffectLineFromColRowToRight(col, row);
		createEffectLineFromColRowToLeft(col, row);
		createEffectLineFromColRowToTop(col, row);
		createEffectLineFromColRowToDown(col, row);
		addScore(id, col, row, 4, boardColumn + boardRow);
	}

	/// <summary>
	/// Three columns around col, above the cell, are marked to wait. The vertical band then sweeps
	/// top to bottom, and half a second later the horizontal band sweeps right to left through
	/// three rows.
	/// </summary>
	private void explodeComboSpecialLineVsSquare(int id, int col, int row)
	{
		Singleton<SoundController>.Instance.playSound(19);

		for (int i = 0; i <= row - 1; i++)
		{
			for (int j = col - 1; j <= col + 1; j++)
			{
				CandyBehaviour c = getCandyScriptWithColRowEnsure(j, i);
				if (c != null && !c.isBlock && c.IsInNormalState())
				{
					c.waitExplode();
				}
			}
		}

		createEffectComboSpecialLineVsSquareDownTop(col, row, "play", delegate()
			{
				Singleton<SoundController>.Instance.playSound(20);
				StartCoroutine(explodeComboLinevsSquareTopDown(id, col, row));
			});
		StartCoroutine(WaitAndExecute(0.5f, delegate()
			{
				createEffectComboSpecialLineVsSquareLeftRight(col, row, "play", delegate()
					{
						Singleton<SoundController>.Instance.playSound(20);
						StartCoroutine(explodeComboLinevsSquareLeftRight(id, col, row));
					});
			}));
	}

	/// <summary>
	/// Hits rows row-1 to row+1 one column at a time from the right, pausing 0.01 s per column.
	/// </summary>
	private IEnumerator explodeComboLinevsSquareLeftRight(int id, int col, int row)
	{
		for (int i = boardColumn - 1; i >= 0; i--)
		{
			for (int j = row - 1; j <= row + 1; j++)
			{
				checkHit(i, j);
			}
			yield return new WaitForSeconds(0.01f);
		}
		addScore(id, col, row, 5, boardRow * 3);
	}

	/// <summary>
	/// Hits columns col-1 to col+1 one row at a time from the top. The score uses reward index 6
	/// with boardColumn*3 candies.
	/// </summary>
	private IEnumerator explodeComboLinevsSquareTopDown(int id, int col, int row)
	{
		for (int j = 0; j < boardRow; j++)
		{
			for (int i = col - 1; i <= col + 1; i++)
			{
				checkHit(i, j);
			}
			yield return new WaitForSeconds(0.01f);
		}
		addScore(id, col, row, 6, boardColumn * 3);
	}

	/// <summary>
	/// The grown bounding box is hit when the big blast raises its event. The score always uses 25
	/// candies, whatever the box size.
	/// </summary>
	protected virtual void explodeComboSpecialSquareVsSquare(int id, int col, int row, int mincol, int maxcol, int minrow, int maxrow)
	{
		Singleton<SoundController>.Instance.playSound(16);
		createEffectComboSpecialSquareVsSquare(col, row, "play", delegate()
			{
				for (int i = mincol - 2; i <= maxcol + 2; i++)
				{
					for (int j = minrow - 2; j <= maxrow + 2; j++)
					{
						checkHit(i, j);
					}
				}
			});
		addScore(id, col, row, 7, 25);
	}

	protected IEnumerator WaitAndExecute(float time, System.Action action)
	{
		yield return new WaitForSeconds(time);
		action();
	}

	#region BOARD_QUERY

	/// <summary>
	/// Shared result buffer. Each call to getNumberOfRandomTypeOnBoard overwrites it, so callers
	/// must read it before the next call.
	/// </summary>
	private List<int> randomIDResultList = new List<int>();

	/// <summary>
	/// Starts at a random column in 0..boardColumn-2 and widens outward one column per step. Each
	/// row is scanned top-down, alternating the left and right column, and the first candy found
	/// gives its id. Out-of-range columns yield null, so the walk continues until both sides leave
	/// the grid. Returns -1 when there are no candies.
	/// </summary>
	public int getRandomIdOnBoard()
	{
		int start = Random.Range(0, boardColumn - 1);
		for (int left = start, right = start + 1; left >= 0 || right < boardColumn; left--, right++)
		{
			for (int row = 0; row < boardRow; row++)
			{
				CandyBehaviour candy = getCandyScriptWithColRowEnsure(left, row);
				if (candy != null)
				{
					return candy.mID;
				}

				candy = getCandyScriptWithColRowEnsure(right, row);
				if (candy != null)
				{
					return candy.mID;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Same outward walk, collecting distinct ids until num are found. Returns null if the board
	/// has fewer colours than num.
	/// </summary>
	public List<int> getNumberOfRandomTypeOnBoard(int num)
	{
		randomIDResultList.Clear();
		int start = Random.Range(0, boardColumn - 1);
		for (int left = start, right = start + 1; left >= 0 || right < boardColumn; left--, right++)
		{
			for (int row = 0; row < boardRow; row++)
			{
				CandyBehaviour candy = getCandyScriptWithColRowEnsure(left, row);
				if (candy != null && !randomIDResultList.Contains(candy.mID))
				{
					randomIDResultList.Add(candy.mID);
					if (randomIDResultList.Count >= num)
					{
						return randomIDResultList;
					}
				}

				candy = getCandyScriptWithColRowEnsure(right, row);
				if (candy != null && !randomIDResultList.Contains(candy.mID))
				{
					randomIDResultList.Add(candy.mID);
					if (randomIDResultList.Count >= num)
					{
						return randomIDResultList;
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Board-local centre of a cell. With 9 columns of width 1, StartX is -4, so col 0 is at -4 and
	/// col 8 at 4. y falls as row grows, so row 0 is the top.
	/// </summary>
	public Vector3 getBoardPositionWithColRow(int col, int row)
	{
		Vector3 pos = Vector3.zero;
		pos.x = StartX + col * boardTileW;
		pos.y = StartY - row * boardTileH;
		pos.z = transform.position.z;

		return pos;
	}

	/// <summary>
	/// No bounds check: col and row must lie on the grid.
	/// </summary>
	public CandyBehaviour getCandyScriptWithColRow(int col, int row)
	{
		GameObject obj = listCandies[col][row];
		if (obj == null)
		{
			return null;
		}
		return obj.GetComponent<CandyBehaviour>();
	}

	public CupcakeBehaviour GetCupCakeWithColRow(int col, int row)
	{
		GameObject obj = listCandies[col][row];
		if (obj == null)
		{
			return null;
		}
		return obj.GetComponent<CupcakeBehaviour>();
	}

	public RockBehaviour GetRockWithColRow(int col, int row)
	{
		GameObject obj = listCandies[col][row];
		if (obj == null)
		{
			return null;
		}
		return obj.GetComponent<RockBehaviour>();
	}

	/// <summary>
	/// Bounds-checked cell lookup. Off-grid cells give null, and most neighbour probes rely on
	/// this.
	/// </summary>
	public GameObject getObjectWithColRow(int col, int row)
	{
		if (col < 0 || col >= boardColumn || row < 0 || row >= boardRow)
		{
			return null;
		}
		return listCandies[col][row];
	}

	private CandyBehaviour getCandyScriptWithColRowEnsure(int col, int row)
	{
		GameObject obj = getObjectWithColRow(col, row);
		if (obj == null)
		{
			return null;
		}
		return obj.GetComponent<CandyBehaviour>();
	}

	public BoardObject getBoardObjectWithColRow(int col, int row)
	{
		GameObject obj = getObjectWithColRow(col, row);
		if (obj == null)
		{
			return null;
		}
		return obj.GetComponent<BoardObject>();
	}

	/// <summary>
	/// Row-major index (row * boardColumn + col), or -1 off the grid.
	/// </summary>
	public int getIndexWithColRow(int col, int row)
	{
		if (col < 0 || col >= boardColumn || row < 0 || row >= boardRow)
		{
			return -1;
		}
		return row * boardColumn + col;
	}

	/// <summary>
	/// Clears the grid slot at the candy's current coordinates without touching the candy itself.
	/// </summary>
	public void removeCandyFromList(CandyBehaviour candy)
	{
		listCandies[candy.mCol][candy.mRow] = null;
	}

	public void removeBoardObjectFromCross(BoardObject bobj)
	{
		if (currentCross.Contains(bobj))
		{
			currentCross.Remove(bobj);
		}
	}

	private IHitable getHitableScriptWithColRow(int col, int row)
	{
		GameObject obj = getObjectWithColRow(col, row);
		if (obj != null)
		{
			return obj.GetComponent<IHitable>();
		}
		return null;
	}

	private ICrossable getCrossableScriptWithColRow(int col, int row)
	{
		GameObject obj = getObjectWithColRow(col, row);
		if (obj != null)
		{
			return obj.GetComponent<ICrossable>();
		}
		return null;
	}

	private bool IsObjectCrossable(GameObject obj)
	{
		return obj.GetComponent<ICrossable>() != null;
	}

	public bool IsBoardObjectHitable(BoardObject boardObject)
	{
		return boardObject.GetComponent<IHitable>() != null || boardObject.GetComponent<ISpecialHitable>() != null;
	}

	/// <summary>
	/// A blocked object never counts as crossable or downable, even if it has the interface.
	/// </summary>
	private bool IsBoardObjectCrossable(BoardObject boardObj)
	{
		return !boardObj.isBlock && boardObj.GetComponent<ICrossable>() != null;
	}

	private bool IsBoardObjectDownable(BoardObject boardObj)
	{
		return !boardObj.isBlock && boardObj.GetComponent<IDownable>() != null;
	}

	/// <summary>
	/// Swipes only move touchable, unblocked objects that implement ISwapable.
	/// </summary>
	private bool IsBoardObjectSwapable(BoardObject boardObj)
	{
		return boardObj.isTouchable && !boardObj.isBlock && boardObj.GetComponent<ISwapable>() != null;
	}

	private bool IsObjectCheckHit(BoardObject obj)
	{
		return obj.GetComponent<ICheckHit>() != null || obj.iceCube != null;
	}

	private bool IsCandyNotInNormalState(CandyBehaviour Candy)
	{
		return Candy != null && !Candy.IsInNormalState();
	}

	/// <summary>
	/// Besides answering, this collects the first collectable, un-iced object found on the bottom
	/// row. It handles one object per call.
	/// </summary>
	protected bool isRewardReachEnd()
	{
		for (int col = 0; col < boardColumn; col++)
		{
			BoardObject boardObject = getBoardObjectWithColRow(col, boardRow - 1);
			if (boardObject != null && boardObject.isCollectable && boardObject.iceCube == null)
			{
				boardObject.collect();
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The board is settled only when every object is idle, no empty playable cell has a falling
	/// object above it, no reward waits on the bottom row, and no tracked or line effect is still
	/// running.
	/// </summary>
	public virtual bool IsAllCandyInNormalState()
	{
		for (int col = 0; col < boardColumn; col++)
		{
			for (int row = 0; row < boardRow; row++)
			{
				BoardObject boardObject = getBoardObjectWithColRow(col, row);
				if (boardObject != null)
				{
					if (!boardObject.IsInNormalState())
					{
						return false;
					}
				}
				else if (IsBoardTileNormalAtColRow(col, row))
				{
					// For an empty playable cell, only the nearest object above matters. If it can
					// fall, the cell will still be filled.
					for (int above = row - 1; above >= 0; above--)
					{
						boardObject = getBoardObjectWithColRow(col, above);
						if (boardObject != null)
						{
							if (IsBoardObjectDownable(boardObject))
							{
								return false;
							}
							break;
						}
					}
				}
			}
		}

		// This may collect a reward as a side effect and then reports the board as not settled for
		// this check.
		if (isRewardReachEnd())
		{
			return false;
		}

		if (effectList.Count > 0)
		{
			return false;
		}

		if (EffectHolder.childCount > 0)
		{
			return false;
		}

		return true;
	}

	public bool IsAllCandyFinishSwaping()
	{
		return startObject.IsInNormalState() && endObject.IsInNormalState();
	}

	public bool IsCandyAvaiableAtColRow(int col, int row)
	{
		CandyBehaviour candy = getCandyScriptWithColRow(col, row);
		return candy != null && candy.iceCube == null && (candy.IsInNormalState() || candy.IsInWaitExplodeState());
	}

	public bool IsCandyNullAtColRow(int col, int row)
	{
		return listCandies[col][row] == null;
	}

	#endregion

	#region SCORE

	public void resetChainCount()
	{
		chainCount = 0;
		chainreward = 0;
	}

	/// <summary>
	/// The chain bonus grows linearly: with CHAIN_REWARD_POINT 5, the third step in a cascade adds
	/// 15 per candy.
	/// </summary>
	public void addChainCount()
	{
		chainCount++;
		chainreward = gameModel.CHAIN_REWARD_POINT * chainCount;
	}

	/// <summary>
	/// The chain banner only appears from the third chained step on.
	/// </summary>
	public bool HaveRewardTextChainShow()
	{
		return chainCount > 2;
	}

	public void showRewardTextChain()
	{
		rewardTextAnim.show(chainCount);
	}

	public void disableRewardTextChain()
	{
		rewardTextAnim.hide();
	}

	/// <summary>
	/// Precomputes base scores indexed by addScore's type: 0 row, 1 column, 2 square, 3 sphere, 4
	/// line plus line, 5 and 6 line plus square bands, 7 square plus square, 8 a whole-board value.
	/// It appends without clearing, so the values from the first load stay at indices 0 to 8.
	/// </summary>
	private void calculateRewardPoint(List<int> rewardlist)
	{
		var current = PlayerDataManager.Instance.Current;

		rewardlist.Add((int)((gameModel.LINE_POINT + current.upgradePoint + (gameModel.BASIC_POINT + gameModel.LINE_ACTIVATE) * boardColumn) * current.buff));
		rewardlist.Add((int)((gameModel.LINE_POINT + current.upgradePoint + (gameModel.BASIC_POINT + gameModel.LINE_ACTIVATE) * boardRow) * current.buff));
		rewardlist.Add((int)((gameModel.SQUARE_POINT + current.upgradePoint + (gameModel.BASIC_POINT + gameModel.SQUARE_ACTIVATE) * 9) * current.buff));
		rewardlist.Add((int)((gameModel.SPHERE_POINT + current.upgradePoint) * current.buff));
		rewardlist.Add((int)((gameModel.COMBOSPECIAL_POINT + current.upgradePoint + (gameModel.BASIC_POINT + gameModel.LINE_ACTIVATE * 2) * (boardColumn + boardRow)) * current.buff));
		rewardlist.Add((int)((gameModel.COMBOSPECIAL_POINT + current.upgradePoint + (gameModel.BASIC_POINT + gameModel.LINE_ACTIVATE + gameModel.SQUARE_ACTIVATE) * boardColumn * 3) * current.buff));
		rewardlist.Add((int)((gameModel.COMBOSPECIAL_POINT + current.upgradePoint + (gameModel.BASIC_POINT + gameModel.LINE_ACTIVATE + gameModel.SQUARE_ACTIVATE) * boardRow * 3) * current.buff));
		rewardlist.Add((int)((gameModel.COMBOSPECIAL_POINT + current.upgradePoint + (gameModel.BASIC_POINT + gameModel.SQUARE_ACTIVATE * 2) * 25) * current.buff));
		rewardlist.Add((int)((gameModel.COMBOSPECIAL_POINT + current.upgradePoint + (gameModel.BASIC_POINT + gameModel.SQUARE_ACTIVATE * 2) * boardColumn * boardRow) * current.buff));
	}

	/// <summary>
	/// Spheres add a per-candy amount with a doubled chain bonus. Other types add only chainreward
	/// per candy times the buff, so with no chain they score exactly their base value.
	/// </summary>
	private int calculateScore(int type, int numofcandy)
	{
		if (type == 3)
		{
			return (int)(rewardPointList[type] + (gameModel.BASIC_POINT + gameModel.SPHERE_ACTIVATE + chainreward * 2) * numofcandy * PlayerDataManager.Instance.Current.buff);
		}
		return (int)(rewardPointList[type] + chainreward * numofcandy * PlayerDataManager.Instance.Current.buff);
	}

	public void addScore(int id, int col, int row, int type, int numofcandy)
	{
		int score = calculateScore(type, numofcandy);
		GenerateScoreAtColRow(score, id, col, row);
		MonoSingleton<GameInstanceBehaviour>.Instance.addScore(score);
	}

	protected void GenerateScoreAtColRow(int value, int id, int col, int row)
	{
		ScoreBehaviour score = PoolController.Instance.retrieveScoreFromPool();
		score.transform.SetParent(transform);
		score.transform.localPosition = getBoardPositionWithColRow(col, row);
		score.gameObject.SetActive(true);
		// Ids outside the colour table, including -1, fall back to the last colour.
		if (id >= scoreColorList.Length || id < 0)
		{
			id = scoreColorList.Length - 1;
		}
		score.Init(value, scoreColorList[id]);
	}

	#endregion

	public void pauseGame()
	{
	}

	public void resumeGame()
	{
	}

	/// <summary>
	/// Moves a grid entry to a new cell and clears the old one. The object's own mCol/mRow are not
	/// updated here.
	/// </summary>
	public void updateObjectInList(int col, int row, int newcol, int newrow)
	{
		listCandies[newcol][newrow] = listCandies[col][row];
		listCandies[col][row] = null;
	}

	public void swapObjectInList(int col, int row, int col2, int row2)
	{
		GameObject g = listCandies[col2][row2];
		listCandies[col2][row2] = listCandies[col][row];
		listCandies[col][row] = g;

	}

	public void setObjectInList(GameObject obj, int col, int row)
	{
		listCandies[col][row] = obj;
	}


	/// <summary>
	/// Draws a uniform id from candytypeList. After the initial fill, with chance currentRandom
	/// percent the most-drawn id replaces it. Every result bumps its count; an id seen for the
	/// first time starts at 0.
	/// </summary>
	protected int randomCandyId()
	{
		int candyId = candytypeList[Random.Range(0,candytypeList.Length)];
		if (isCompletedGenerate && Random.Range(0, 100) < currentRandom)
		{
			candyId = returnMax();
		}
		if (candyCallTime.ContainsKey(candyId))
			candyCallTime[candyId] = Mathf.Clamp(candyCallTime[candyId] + 1, 0, System.Int32.MaxValue);
		else
			candyCallTime.Add(candyId, 0);
		return candyId;
	}

	/// <summary>
	/// Checks keys 0 to Count-1 and returns the one with the highest count. The lowest key wins
	/// ties, and 0 is returned when all counts are 0.
	/// </summary>
	public int returnMax()
	{
		int key = 0;
		int val = 0;
		for (int i = 0; i < candyCallTime.Count; i++)
		{
			if (candyCallTime[i] > val)
			{
				key = i;
				val = candyCallTime[i];
			}
		}
		return key;
	}




	#region SETUP_BOARD
	/// <summary>
	/// Idle animation pass that InvokeRepeating runs. It stops both invokes once the level is
	/// completed; otherwise it plays an action animation on a few random idle candies and resets
	/// them after a second.
	/// </summary>
	public void RandomBoard()
	{
		if (IsCompleted)
		{
			CancelInvoke("RandomBoard");
			CancelInvoke("ReturnNormal");

			return;
		}
		currentAction.Clear();
		List<GameObject> boardCandyList = new List<GameObject>();
		for (int i = 0; i < listCandies.Length; i++)
		{
			boardCandyList.AddRange(listCandies[i]);
		}

		// Random.Range with ints excludes the upper bound, so 3 to 7 candies are animated.
		// tempLimit caps the number of draws at the cell count, so a board of mostly empty cells
		// still ends the loop.
		int totalMove = Random.Range(3, 8);
		int tempLimit = boardCandyList.Count;
		while (boardCandyList.Count > 0)
		{
			tempLimit--;
			if (tempLimit <= 0)
				break;
			if (currentAction.Count >= totalMove)
				break;

			GameObject gemObject = boardCandyList[Random.Range(0, boardCandyList.Count)];
			if (gemObject != null && gemObject.GetComponent<CandyBehaviour>() != null)
			{
				currentAction.Add(gemObject.GetComponent<CandyBehaviour>());
				// Candies that are not idle are added and then removed at once, so they never get
				// the action animation.
				if (currentAction[currentAction.Count - 1].state != CandyBehaviour.State.NORMAL)
					currentAction.Remove(currentAction[currentAction.Count - 1]);
			}
			boardCandyList.Remove(gemObject);

		}
		for (int i = 0; i < currentAction.Count; i++)
		{
			if (currentAction[i].isfish)
				currentAction[i].setAnim("action_fish", true);
			else
				currentAction[i].setAnim(Random.Range(0f, 99f) > 55f ? "action" : "action2", true);
		}
		Invoke("ReturnNormal", 1f);
	}

	/// <summary>
	/// Only candies that are still idle go back to "idle"; candies that started moving in the
	/// meantime keep their current animation.
	/// </summary>
	public void ReturnNormal()
	{
		for (int i = 0; i < currentAction.Count; i++)
		{
			if (currentAction[i].state == CandyBehaviour.State.NORMAL)
				currentAction[i].setAnim("idle", true);
		}
	}

	protected List<CandyBehaviour> currentAction = new List<CandyBehaviour>();

	protected bool IsCompleted = false;

	/// <summary>
	/// Builds the level: resets the draw statistics and bias, caches child objects and model data,
	/// decodes the tile map, sizes the grids, computes positions and scores, creates the border
	/// tiles and candies, then scales the board to the screen. withoutReLoadTiles skips the border
	/// tiles and rescaling.
	/// </summary>
	public virtual void loadBoard(bool withoutReLoadTiles = false)
	{
		candyCallTime = new Dictionary<int, int>();
		// Float range: with percentCandyRandom 9, currentRandom lies in [0, 10), so roughly up to
		// 10% of later draws are biased.
		currentRandom = Random.Range(0f, PlayerDataManager.Instance.Current.percentCandyRandom + 1f);
		for (int i = 0; i < 6; i++)
		{
			candyCallTime.Add(i, 0);
		}
		isCompletedGenerate = false;
		// The first four children are, in order, the tile container, the hint arrow, the chain
		// reward text and the effect holder.
		tilesTransform = transform.GetChild(0);
		hintAnim = transform.GetChild(1).gameObject;
		rewardTextAnim = transform.GetChild(2).GetComponent<RewardTextBehaviour>();
		// The reward text is briefly enabled so that Init can run on an active object, then hidden
		// again.
		rewardTextAnim.gameObject.SetActive(true);
		rewardTextAnim.Init();
		rewardTextAnim.gameObject.SetActive(false);
		EffectHolder = transform.GetChild(3);
		candynameList = gameModel.candynamelist;
		candytypeList = gameModel.candyTypeList;
		scoreColorList = gameModel.scoreColorList;

		object[] boardobjlist = gameModel.mapTile.ToArray();
		listTiles = new int[boardobjlist.Length][];

		int[][] icelist = new int[boardobjlist.Length][];
		for (int i = 0; i < boardobjlist.Length; i++)
		{
			List<object> boardobj = boardobjlist[i] as List<object>;
			listTiles[i] = new int[boardobj.Count];
			icelist[i] = new int[boardobj.Count];

			string iceCubeLvl = string.Empty;
			string tile = string.Empty;
			for (int j = 0; j < boardobj.Count; j++)
			{
				// Each cell's integer is read as decimal digits. With more than three digits, the
				// first three are the ice level and the rest the tile type: 20051 gives ice 200
				// and tile 51. Shorter values are a plain tile with no ice.
				string cell = System.Convert.ToInt32(boardobj[j]).ToString();
				if (cell.Count() > 3)
				{
					iceCubeLvl = cell.Substring(0, 3);
					tile = cell.Substring(3);

					icelist[i][j] = System.Convert.ToInt32(iceCubeLvl);
					listTiles[i][j] = System.Convert.ToInt32(tile);
				}
				else
				{
					icelist[i][j] = 0;
					listTiles[i][j] = System.Convert.ToInt32(cell);
				}
			}

		}

		// The map is stored by rows, so its length is the row count and the first row's length the
		// column count. Every row is assumed to have the same length.
		boardRow = listTiles.Length;
		boardColumn = listTiles[0].Length;

		// listCandies is allocated column-first, transposed from listTiles.
		listCandies = new GameObject[boardColumn][];

		for (int i = 0; i < boardColumn; i++)
		{
			listCandies[i] = new GameObject[boardRow];
		}

		ListTopRow = new int[boardColumn];

		boardTileW = gameModel.BOARD_TILE_WIDTH;
		boardTileH = gameModel.BOARD_TILE_HEIGHT;

		boardTileWScale = boardTileW * gameModel.GlobalScale;
		boardTileHScale = boardTileH * gameModel.GlobalScale;

		calculateRewardPoint(rewardPointList);

		// Top-left world corner of the grid, using scaled tile sizes, for touch mapping.
		WorldPosition = transform.position;
		WorldPosition.x -= (boardColumn * boardTileWScale) / 2;
		WorldPosition.y += (boardRow * boardTileHScale) / 2;

		// Local centre of cell (0,0). For example, 9 columns and 9 rows of size 1 give StartX -4
		// and StartY 4.
		StartX = (-boardTileW * boardColumn) / 2 + boardTileW / 2;
		StartY = (boardTileH * boardRow) / 2 - boardTileH / 2;
		numOfDropType = 0;
		numOfFish = 0;
		sizey = Camera.main.orthographicSize + boardTileH;
		visibleliney = transform.position.y + (boardRow * boardTileH) / 2;
		if (!withoutReLoadTiles)
			loadBorderTile(listTiles, boardColumn, boardRow);

		loadCandies(ref listCandies, listTiles, icelist);

		//AutoScale Board
		if (!withoutReLoadTiles)
		{
			float height = Screen.height;
			float width = Screen.width;

			// Scale grows with how far the screen's height-to-width ratio is from 1.2, by at most
			// 0.065, and is clamped to 0.5..1. For a 1920x1080 portrait screen the ratio is about
			// 1.78, so with GlobalScale 0.9 the scale is 0.965.
			float hw = height / width - 1.2f;
			float ahw = Mathf.Abs(hw);
			Vector3 boardLocalScale = Vector3.one * (gameModel.GlobalScale + Mathf.Clamp(ahw, 0, 0.065f));
			float scale = Mathf.Clamp(boardLocalScale.x, 0.5f, 1f);
			transform.localScale = Vector3.one * scale;
		}
		// From here on, randomCandyId may apply the most-drawn-id bias.
		isCompletedGenerate = true;

		// Idle animations start after 10 s and repeat at an interval chosen once, between 5 and 7
		// s.
		InvokeRepeating("RandomBoard", 10f, UnityEngine.Random.Range(5f, 7f));
	}

	/// <summary>
	/// Subclasses can change how candies are placed. The map fish count is reset first because
	/// generateFish increments it.
	/// </summary>
	protected virtual void loadCandies(ref GameObject[][] candies, int[][] tiles, int[][] iceCubes)
	{
		NumOfFishOnBoard = 0;
		loadCandiesNormal(ref candies, tiles, iceCubes);
	}

	#endregion

	#region LOAD_BOARD_BASIC_ENTITY
	/// <summary>
	/// Fills every playable cell with a random candy that starts stacked above the screen and flies
	/// in, and records each column's top playable row.
	/// </summary>
	protected void loadCandiesFlying(ref GameObject[][] candies, int[][] tiles)
	{
		for (int i = 0; i < boardColumn; i++)
		{
			bool isFirst = false;
			float candyStarty = boardTileH * boardRow;

			#region INIT_CANDIES

			for (int j = 0; j < boardRow; j++)
			{
				if (IsBoardTileNormalAtColRow(i, j))
				{
					int candyId = randomCandyId();

					CandyBehaviour candy = PoolController.Instance.retrieveCandyFromPool();
					candy.transform.SetParent(this.transform);
					// Each candy in a column starts one tile lower than the previous one, so they
					// arrive in order.
					initCandyFlying(candy, candyId, i, j, sizey + candyStarty, visibleliney, 0f);
					candies[i][j] = candy.gameObject;
					candyStarty -= boardTileH;

					//Get row position of top candy
					if (!isFirst)
					{
						isFirst = true;
						ListTopRow[i] = j;
					}
				}
				else
				{
					candies[i][j] = null;
				}
			}

			//If colume do not have blank row then we set it is -1
			if (!isFirst)
			{
				ListTopRow[i] = -1;
			}
			#endregion
		}
}

	/// <summary>
	/// Fills each playable cell from its tile type and records each column's top playable row.
	/// Cells already holding an object are left as they are. Note the [row][column] indexing of
	/// tiles and ice.
	/// </summary>
	protected void loadCandiesNormal(ref GameObject[][] candies, int[][] tiles, int[][] iceCubes)
	{
		for (int i = 0; i < boardColumn; i++)
		{
			bool isFirst = false;

			#region INIT_CANDIES

			for (int j = 0; j < boardRow; j++)
			{
				if (IsBoardTileNormalAtColRow(i, j))
				{
					if (candies[i][j] == null)
						loadTileCandy(ref candies, tiles[j][i], iceCubes[j][i], i, j);

					//Get row position of top candy
					if (!isFirst)
					{
						isFirst = true;
						ListTopRow[i] = j;
					}
				}
				else
				{
					candies[i][j] = null;
				}
			}

			//If colume do not have blank row then we set it is -1
			if (!isFirst)
			{
				ListTopRow[i] = -1;
			}
			#endregion
		}
	}

	/// <summary>
	/// Maps a tile type to the object it spawns. Unknown types leave the cell unchanged.
	/// </summary>
	private void loadTileCandy(ref GameObject[][] candies, int type, int iceCube, int col, int row)
	{
		if (type == gameModel.TILE_TYPE_NORMAL)
		{
			generateCandyNormal(ref candies, randomCandyId(), col, row, iceCube);
		}
		else if (type == gameModel.TILE_TYPE_NORMAL_CANDY_TYPE1 || type == gameModel.TILE_TYPE_NORMAL_CANDY_TYPE2 || type == gameModel.TILE_TYPE_NORMAL_CANDY_TYPE3 ||
			type == gameModel.TILE_TYPE_NORMAL_CANDY_TYPE4 || type == gameModel.TILE_TYPE_NORMAL_CANDY_TYPE5)
		{
			// The five fixed-colour tile types yield the candy id type - 51.
			generateCandyNormal(ref candies, type - 51, col, row, iceCube);
		}
		else if (type == gameModel.TILE_TYPE_NORMAL_WITHOUT_CANDY)
		{
			candies[col][row] = null;
		}
		else if (type == gameModel.TILE_TYPE_SPECIAL_SQUARE)
		{
			generateCandySpecial(ref candies, randomCandyId(), col, row, 4, iceCube);
		}
		else if (type == gameModel.TILE_TYPE_SPECIAL_LINE)
		{
			// An unspecified line special is horizontal (2) or vertical (3) at random; the int
			// Range excludes 4.
			generateCandySpecial(ref candies, randomCandyId(), col, row, UnityEngine.Random.Range(2, 4), iceCube);
		}
		else if (type == gameModel.TILE_TYPE_SPECIAL_LINE_VER)
		{
			generateCandySpecial(ref candies, randomCandyId(), col, row, 3, iceCube);
		}
		else if (type == gameModel.TILE_TYPE_SPECIAL_LINE_HOR)
		{
			generateCandySpecial(ref candies, randomCandyId(), col, row, 2, iceCube);
		}
		else if (type == gameModel.TILE_TYPE_SPECIAL_SPHERE)
		{
			generateCandySpecial(ref candies, randomCandyId(), col, row, 5, iceCube);
		}
		else if (type == gameModel.TILE_TYPE_LADYBUG_LVL1)
		{
			// Ladybug tile levels map to the blocker level in reverse order: level 1 tile gives 5,
			// level 5 gives 1.
			generateBlocker11(ref candies, col, row, 5);
		}
		else if (type == gameModel.TILE_TYPE_LADYBUG_LVL2)
		{
			generateBlocker11(ref candies, col, row, 4);
		}
		else if (type == gameModel.TILE_TYPE_LADYBUG_LVL3)
		{
			generateBlocker11(ref candies, col, row, 3);
		}
		else if (type == gameModel.TILE_TYPE_LADYBUG_LVL4)
		{
			generateBlocker11(ref candies, col, row, 2);
		}
		else if (type == gameModel.TILE_TYPE_LADYBUG_LVL5)
		{
			generateBlocker11(ref candies, col, row, 1);
		}
		else if (type == gameModel.TILE_TYPE_CANDY_IN_TRAP)
		{
			generateCandyNormalBlock(ref candies, randomCandyId(), col, row);
		}
		else if (type == gameModel.TILE_TYPE_SPECIAL_SQUARE_IN_TRAP)
		{
			generateCandySpecialBlock(ref candies, randomCandyId(), col, row, 4);
		}
		else if (type == gameModel.TILE_TYPE_SPECIAL_LINE_IN_TRAP)
		{
			generateCandySpecialBlock(ref candies, randomCandyId(), col, row, UnityEngine.Random.Range(2, 4));
		}
		else if (type == gameModel.TILE_TYPE_SPECIAL_LINE_VER_IN_TRAP)
		{
			generateCandySpecialBlock(ref candies, randomCandyId(), col, row, 3);
		}
		else if (type == gameModel.TILE_TYPE_SPECIAL_LINE_HOR_IN_TRAP)
		{
			generateCandySpecialBlock(ref candies, randomCandyId(), col, row, 2);
		}
		else if (type == gameModel.TILE_TYPE_SPECIAL_SPHERE_IN_TRAP)
		{
			generateCandySpecialBlock(ref candies, randomCandyId(), col, row, 5);
		}
		else if (type == gameModel.TILE_TYPE_FEED)
		{
			generateFish(ref candies, randomCandyId(), col, row, iceCube);
		}
		else if (type == gameModel.TILE_TYPE_FEED_IN_TRAP)
		{
			generateFishBlock(ref candies, randomCandyId(), col, row);
		}
		else if (type == gameModel.TILE_TYPE_ROCK_LV1)
		{
			generateRock(ref candies, col, row, 1);
		}
		else if (type == gameModel.TILE_TYPE_ROCK_LV2)
		{
			generateRock(ref candies, col, row, 2);
		}
		else if (type == gameModel.TILE_TYPE_ROCK_LV3)
		{
			generateRock(ref candies, col, row, 3);
		}
		else if (type == gameModel.TILE_TYPE_METAL)
		{
			generateMetal(ref candies, col, row);
		}
		else if (type == gameModel.TILE_TYPE_BAKING_CUPCAKE_LV1)
		{
			generateCupcake(ref candies, col, row, 1, iceCube);
		}
		else if (type == gameModel.TILE_TYPE_BAKING_CUPCAKE_LV2)
		{
			generateCupcake(ref candies, col, row, 2, iceCube);
		}
		else if (type == gameModel.TILE_TYPE_BAKING_CUPCAKE_LV3)
		{
			generateCupcake(ref candies, col, row, 3, iceCube);
		}
		else if (type == gameModel.TILE_TYPE_BAKING_CUPCAKE_LV4)
		{
			generateCupcake(ref candies, col, row, 4, iceCube);
		}
		else if (type == gameModel.TILE_TYPE_BAKING_CUPCAKE_LV5)
		{
			generateCupcake(ref candies, col, row, 5, iceCube);
		}
		else if (type == gameModel.TILE_TYPE_BAKING_CUPCAKE_LV6)
		{
			generateCupcake(ref candies, col, row, 6, iceCube);
		}
		else if (type == gameModel.TILE_TYPE_BAKING_JAMJAR)
		{
			generateJamjar(ref candies, col, row, iceCube);
		}

	}

	public void debugSetSpecial()
	{
	}

	/// <summary>
	/// Out-of-range cells count as non-playable, so the padded edge ring gets border pieces.
	/// </summary>
	private bool isTileNormal(int[][] borders, int col, int row)
	{
		if (col < 0 || col >= borders.Length || row < 0 || row >= borders[0].Length)
			return false;

		return borders[col][row] == 0 ? false : true;
	}

	/// <summary>
	/// Builds a border grid with one extra ring of empty cells, indexed [column][row] and
	/// transposed from the tile map, then lays tiles over it.
	/// </summary>
	private void loadBorderTile(int[][] tiles, int numCol, int numRow)
	{
		int col = numCol + 2;
		int row = numRow + 2;
		StartBorderX = (-boardTileW * col) / 2 + boardTileW / 2;
		StartBorderY = (boardTileH * row) / 2 - boardTileH / 2;
		int[][] borders = new int[col][];

		for (int i = 0; i < borders.Length; i++)
		{
			borders[i] = new int[row];
		}

		for (int i = 0; i < borders[col - 1].Length; i++)
		{
			borders[0][i] = 0;
			borders[col - 1][i] = 0;
		}

		for (int i = 0; i < borders.Length; i++)
		{
			borders[i][0] = 0;
			borders[i][row - 1] = 0;
		}

		for (int i = 1; i < col - 1; i++)
		{
			for (int j = 1; j < row - 1; j++)
			{
				// Border cell (i,j) holds map cell (i-1,j-1), shifted by the padding ring.
				borders[i][j] = tiles[j - 1][i - 1];
			}
		}

		mapBorderTile(borders, col, row);
	}

	/// <summary>
	/// Playable cells get a checkerboard floor tile. Empty cells get edge pieces shaped by their
	/// playable neighbours.
	/// </summary>
	protected virtual void mapBorderTile(int[][] borders, int borderCol, int borderRow)
	{
		int tileval;
		for (int i = 0; i < borderCol; i++)
		{
			for (int j = 0; j < borderRow; j++)
			{
				tileval = borders[i][j];
				if (tileval == gameModel.TILE_TYPE_EMPTY)
				{
					applyBorderTile(borders, borderCol, borderRow, i, j, tileval);
				}
				else
				{
					createTileBorderNormal(i, j);
				}
			}
		}
	}

	/// <summary>
	/// Counts the playable orthogonal neighbours of an empty cell and picks the piece for that
	/// count: 4 a hole piece, 3 a U shape, 2 an elbow or double bar, 1 a single bar, 0 only corner
	/// pieces for playable diagonals.
	/// </summary>
	protected void applyBorderTile(int[][] borders, int borderCol, int borderRow, int col, int row, int tileval)
	{
		int count = 0;

		bool left = isTileNormal(borders, col - 1, row);
		if (left) count++;

		bool top = isTileNormal(borders, col, row - 1);
		if (top) count++;

		bool right = isTileNormal(borders, col + 1, row);
		if (right) count++;

		bool down = isTileNormal(borders, col, row + 1);
		if (down) count++;

		if (count == 4)
		{
			applyBorderType4(col, row);
		}
		else if (count == 3)
		{
			applyBorderType3(col, row, left, top, right, down);
		}
		else if (count == 2)
		{
			applyBorderType2(borders, col, row, left, top, right, down);
		}
		else if (count == 1)
		{
			applyBorderType1(borders, col, row, left, top, right, down);
		}
		else
		{
			applyBorderCorner(borders, col, row, left, top, right, down);
		}
	}

	private void applyBorderType4(int col, int row)
	{
		createTileBorderType4(col, row);
	}

	/// <summary>
	/// The rotation points the open side toward the one non-playable neighbour. For example, left,
	/// top and right playable uses 90 degrees.
	/// </summary>
	private void applyBorderType3(int col, int row, bool left, bool top, bool right, bool down)
	{
		if (left && top && right)
		{
			createTileBorderType3(col, row, 90f);
		}
		else if (top && right && down)
		{
			createTileBorderType3(col, row, 0f);
		}
		else if (right && down && left)
		{
			createTileBorderType3(col, row, 270f);
		}
		else
		{
			createTileBorderType3(col, row, 180f);
		}
	}

	private void applyBorderType2(int[][] borders, int col, int row, bool left, bool top, bool right, bool down)
	{
		// Two adjacent playable sides get an elbow. When the diagonal opposite the elbow is also
		// playable, an extra corner piece is added.
		if (left && top)
		{
			createTileBorderType2(col, row, 90f);

			if (isTileNormal(borders, col + 1, row + 1))
			{
				createTileBorderCorner(col, row, 180f);
			}
		}
		else if (top && right)
		{
			createTileBorderType2(col, row, 0f);
			if (isTileNormal(borders, col - 1, row + 1))
			{
				createTileBorderCorner(col, row, 90f);
			}
		}
		else if (right && down)
		{
			createTileBorderType2(col, row, 270f);
			if (isTileNormal(borders, col - 1, row - 1))
			{
				createTileBorderCorner(col, row, 0f);
			}
		}
		else if (down && left)
		{
			createTileBorderType2(col, row, 180f);
			if (isTileNormal(borders, col + 1, row - 1))
			{
				createTileBorderCorner(col, row, 270f);
			}
		}
		else if (left && right)
		{
			// Opposite playable sides get two bars, one on each side.
			createTileBorderBar(col, row, 270f);
			createTileBorderBar(col, row, 90f);
		}
		else if (top && down)
		{
			createTileBorderBar(col, row, 0f);
			createTileBorderBar(col, row, 180f);
		}
	}

	private void applyBorderType1(int[][] borders, int col, int row, bool left, bool top, bool right, bool down)
	{

		// One playable side gets a bar. The two diagonals on the far side are checked for extra
		// corner pieces.
		if (left)
		{
			createTileBorderBar(col, row, 90f);
			if (isTileNormal(borders, col + 1, row - 1))
			{
				createTileBorderCorner(col, row, 270f);
			}
			if (isTileNormal(borders, col + 1, row + 1))
			{
				createTileBorderCorner(col, row, 180f);
			}
		}
		else if (top)
		{
			createTileBorderBar(col, row, 0f);
			if (isTileNormal(borders, col - 1, row + 1))
			{
				createTileBorderCorner(col, row, 90f);
			}
			if (isTileNormal(borders, col + 1, row + 1))
			{
				createTileBorderCorner(col, row, 180f);
			}
		}
		else if (right)
		{
			createTileBorderBar(col, row, 270f);
			if (isTileNormal(borders, col - 1, row - 1))
			{
				createTileBorderCorner(col, row, 0f);
			}
			if (isTileNormal(borders, col - 1, row + 1))
			{
				createTileBorderCorner(col, row, 90f);
			}
		}
		else
		{
			createTileBorderBar(col, row, 180f);
			if (isTileNormal(borders, col - 1, row - 1))
			{
				createTileBorderCorner(col, row, 0f);
			}
			if (isTileNormal(borders, col + 1, row - 1))
			{
				createTileBorderCorner(col, row, 270f);
			}
		}
	}

	/// <summary>
	/// No playable side: one corner piece is added per playable diagonal neighbour.
	/// </summary>
	private void applyBorderCorner(int[][] borders, int col, int row, bool left, bool top, bool right, bool down)
	{
		//LEFT TOP
		if (isTileNormal(borders, col - 1, row - 1))
		{
			createTileBorderCorner(col, row, 0f);
		}

		//RIGHT TOP
		if (isTileNormal(borders, col + 1, row - 1))
		{
			createTileBorderCorner(col, row, 270f);
		}

		//LEFT DOWN
		if (isTileNormal(borders, col - 1, row + 1))
		{
			createTileBorderCorner(col, row, 90f);
		}

		//RIGHT DOWN
		if (isTileNormal(borders, col + 1, row + 1))
		{
			createTileBorderCorner(col, row, 180f);
		}
	}

	protected GameObject createTileBorderNormal(int col, int row)
	{
		GameObject prefab;
		// Alternating floor tiles: cells where col + row is odd use "tilenormal", the rest
		// "tilenormal2".
		if (col % 2 == 0)
		{
			if (row % 2 == 1)
			{
				prefab = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/tile/tilenormal"));
			}
			else
			{
				prefab = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/tile/tilenormal2"));
			}
		}
		else
		{
			if (row % 2 == 1)
			{
				prefab = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/tile/tilenormal2"));
			}
			else
			{
				prefab = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/tile/tilenormal"));
			}
		}
		prefab.transform.SetParent(tilesTransform.transform);
		prefab.transform.localPosition = getBorderPositionWithColRow(col, row);

		return prefab;
	}

	private GameObject createTileBorderType4(int col, int row)
	{
		GameObject prefab = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/tile/tilehole4"));
		prefab.transform.SetParent(tilesTransform.transform);
		prefab.transform.localPosition = getBorderPositionWithColRow(col, row);

		return prefab;
	}

	private GameObject createTileBorderType3(int col, int row, float angle)
	{
		GameObject prefab = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/tile/tilehole3"));
		prefab.transform.SetParent(tilesTransform.transform);
		prefab.transform.localPosition = getBorderPositionWithColRow(col, row);

		prefab.transform.localRotation = Quaternion.Euler(0, 0, angle);

		return prefab;
	}

	private GameObject createTileBorderType2(int col, int row, float angle)
	{
		GameObject prefab = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/tile/tilehole2"));
		prefab.transform.SetParent(tilesTransform.transform);
		prefab.transform.localPosition = getBorderPositionWithColRow(col, row);

		prefab.transform.localRotation = Quaternion.Euler(0, 0, angle);

		return prefab;
	}

	private GameObject createTileBorderBar(int col, int row, float angle)
	{
		GameObject prefab = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/tile/tileholebar"));
		prefab.transform.SetParent(tilesTransform.transform);
		prefab.transform.localPosition = getBorderPositionWithColRow(col, row);

		prefab.transform.localRotation = Quaternion.Euler(0, 0, angle);

		return prefab;
	}

	private GameObject createTileBorderCorner(int col, int row, float angle)
	{
		GameObject prefab = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/tile/tileholecorner"));
		prefab.transform.SetParent(tilesTransform.transform);
		prefab.transform.localPosition = getBorderPositionWithColRow(col, row);
		prefab.transform.localRotation = Quaternion.Euler(0, 0, angle);

		return prefab;
	}

	/// <summary>
	/// Border grid positions. Because the border grid is one cell wider on every side, border cell
	/// (1,1) lands on board cell (0,0).
	/// </summary>
	private Vector3 getBorderPositionWithColRow(int col, int row)
	{
		Vector3 pos = Vector3.zero;
		pos.x = StartBorderX + col * boardTileW;
		pos.y = StartBorderY - row * boardTileH;
		pos.z = transform.position.z;

		return pos;
	}

	/// <summary>
	/// No bounds check. Any nonzero map value counts as playable.
	/// </summary>
	public bool IsBoardTileNormalAtColRow(int col, int row)
	{
		return listTiles[row][col] != 0;
	}

	/// <summary>
	/// Off-grid cells count as holes, which lets the fill logic probe diagonals at the edges
	/// safely.
	/// </summary>
	public bool IsBoardHaveHoleAtColRow(int col, int row)
	{
		if (col < 0 || col >= listTiles[0].Length || row < 0 || row >= listTiles.Length)
			return true;
		return listTiles[row][col] == 0;
	}


	private bool isBoardTileLadyBugAtColRow(int col, int row)
	{
		return listTiles[row][col] == 10;
	}

	private bool isBoardTileBentoAtColRow(int col, int row)
	{
		return listTiles[row][col] == 11;
	}
	#endregion

	#region GENERATE_CANDY

	/// <summary>
	/// A temporary fish candy, never stored in the grid, created at a cell and sent straight out as
	/// a catch.
	/// </summary>
	public void generateCandyFish(int id, int col, int row)
	{
		CandyBehaviour candy = PoolController.Instance.retrieveCandyFromPool();
		candy.transform.SetParent(this.transform);
		initCandyNormal(candy, id, col, row, true);

		candy.normalCatchOut();
	}

	/// <summary>
	/// Temporary candy sent to a collection target. It is not stored in the grid.
	/// </summary>
	public void generateCandyCollect(int id, int col, int row, bool isFish, Transform desTrasform)
	{
		CandyBehaviour candy = PoolController.Instance.retrieveCandyFromPool();
		candy.transform.SetParent(this.transform);
		initCandyNormal(candy, id, col, row, isFish);

		candy.bakingCatchOut(desTrasform);
	}

	/// <summary>
	/// New refill candy. It may become a fish while fewer than NUM_OF_FISH_SPAWN fish have spawned.
	/// Its grid slot is claimed at once, even though it starts above the board and falls into
	/// place.
	/// </summary>
	public virtual void generateCandyNewGen(int col, int row, float sy)
	{
		int candyId = randomCandyId();
		CandyBehaviour candy = PoolController.Instance.retrieveCandyFromPool();
		candy.transform.SetParent(this.transform);
		candy.transform.localScale = Vector3.one;
		if (numOfFish < gameModel.NUM_OF_FISH_SPAWN && GameUtils.randomPercent(gameModel.FISH_SPAWN_PERCENT))
		{
			initCandyGen(candy, candyId, col, row, sy, true);
			numOfFish++;
		}
		else
		{
			initCandyGen(candy, candyId, col, row, sy, false);
		}

		listCandies[col][row] = candy.gameObject;
	}

	/// <summary>
	/// A candy locked inside a trap child object. It is added to currentCross because it cannot
	/// fall.
	/// </summary>
	private CandyBehaviour generateCandyNormalBlock(ref GameObject[][] candies, int id, int col, int row)
	{
		CandyBehaviour candy = PoolController.Instance.retrieveCandyFromPool();
		candy.transform.SetParent(this.transform);
		initCandyNormal(candy, id, col, row, false);

		candies[col][row] = candy.gameObject;

		GameObject bento = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/bento"));
		bento.transform.SetParent(candy.transform);
		bento.transform.localPosition = Vector3.zero;

		SpineAnimationBehaviour block = bento.GetComponent<SpineAnimationBehaviour>();
		block.Init();

		candy.block(block);
		currentCross.Add(candy);

		return candy;
	}

	private void generateCandySpecialBlock(ref GameObject[][] candies, int id, int col, int row, int pow)
	{
		CandyBehaviour candy = generateCandyNormalBlock(ref candies, id, col, row);
		candy.setPowerCandy(pow);
	}

	/// <summary>
	/// An ice level above 0 wraps the candy in an ice cube and adds it to currentCross, since a
	/// frozen candy stays in place.
	/// </summary>
	private CandyBehaviour generateCandyNormal(ref GameObject[][] candies, int id, int col, int row, int iceCubeLv)
	{
		CandyBehaviour candy = PoolController.Instance.retrieveCandyFromPool();
		candy.transform.SetParent(this.transform);
		candy.transform.localScale = Vector3.one;
		initCandyNormal(candy, id, col, row, false);

		candies[col][row] = candy.gameObject;

		if (iceCubeLv > 0)
		{
			GameObject iceCube = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/IceCube"));
			IceCubeBehaviour ice = iceCube.GetComponent<IceCubeBehaviour>();
			ice.InitIceCube(candy, iceCubeLv);
			currentCross.Add(candy);
		}

		return candy;
	}

	private void generateCandySpecial(ref GameObject[][] candies, int id, int col, int row, int pow, int iceCubeLv)
	{
		CandyBehaviour candy = generateCandyNormal(ref candies, id, col, row, iceCubeLv);
		candy.setPowerCandy(pow);
	}

	/// <summary>
	/// Ladybug blocker at a cell. It is a stationary obstacle, so it joins currentCross.
	/// </summary>
	private void generateBlocker11(ref GameObject[][] candies, int col, int row, int level)
	{
		GameObject blocker11 = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/blocker11"));
		blocker11.transform.SetParent(this.transform);
		blocker11.transform.localScale = Vector3.one;
		Blocker11Behaviour b = blocker11.GetComponent<Blocker11Behaviour>();
		b.transform.localPosition = getBoardPositionWithColRow(col, row);
		b.Init(10, col, row, level);
		candies[col][row] = blocker11;
		currentCross.Add(b);
	}

	public void generateRock(ref GameObject[][] candies, int col, int row, int lv)
	{
		GameObject rock = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/rock"));
		rock.transform.SetParent(this.transform);
		rock.transform.localScale = Vector3.one;
		RockBehaviour r = rock.GetComponent<RockBehaviour>();
		r.transform.localPosition = getBoardPositionWithColRow(col, row);
		r.Init(11, col, row, lv);
		candies[col][row] = rock;
		currentCross.Add(r);
	}

	public void generateMetal(ref GameObject[][] candies, int col, int row)
	{
		GameObject metal = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/metal"));
		metal.transform.SetParent(this.transform);
		metal.transform.localScale = Vector3.one;
		MetalBehaviour m = metal.GetComponent<MetalBehaviour>();
		m.transform.localPosition = getBoardPositionWithColRow(col, row);
		m.Init(11, col, row);
		candies[col][row] = metal;
		currentCross.Add(m);
	}

	/// <summary>
	/// Fish placed by the map. Each one raises the reward maximum through NumOfFishOnBoard.
	/// </summary>
	private CandyBehaviour generateFish(ref GameObject[][] candies, int id, int col, int row, int iceCubeLv)
	{
		CandyBehaviour candy = PoolController.Instance.retrieveCandyFromPool();
		candy.transform.SetParent(this.transform);
		candy.transform.localScale = Vector3.one;
		initCandyNormal(candy, id, col, row, true);

		candies[col][row] = candy.gameObject;
		NumOfFishOnBoard++;

		if (iceCubeLv > 0)
		{
			GameObject iceCube = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/IceCube"));
			IceCubeBehaviour ice = iceCube.GetComponent<IceCubeBehaviour>();
			ice.InitIceCube(candy, iceCubeLv);
			currentCross.Add(candy);
		}

		return candy;
	}

	private CandyBehaviour generateFishBlock(ref GameObject[][] candies, int id, int col, int row)
	{
		CandyBehaviour candy = generateFish(ref candies, id, col, row, 0);
		GameObject bento = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/bento"));
		bento.transform.SetParent(candy.transform);
		bento.transform.localScale = Vector3.one;
		bento.transform.localPosition = Vector3.zero;

		SpineAnimationBehaviour block = bento.GetComponent<SpineAnimationBehaviour>();
		block.Init();

		candy.block(block);
		currentCross.Add(candy);

		return candy;
	}

	/// <summary>
	/// Drop object spawned above the board at a column's top row. The drop's id picks its sprite
	/// name.
	/// </summary>
	public void generateCandyNewGenDropType(int id, int col, int row, float sy)
	{
		GameObject drop = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/drop"));
		drop.transform.SetParent(this.transform);
		drop.transform.localScale = Vector3.one;

		setObjectPosition(drop.transform, col, row, sy);
		DropBehaviour candy = drop.GetComponent<DropBehaviour>();
		candy.InitGen(id, col, row, candynameList[id], getBoardPositionWithColRow(col, row));
		listCandies[col][row] = drop;
	}

	/// <summary>
	/// Cupcakes always join currentCross; ice is only extra.
	/// </summary>
	public void generateCupcake(ref GameObject[][] candies, int col, int row, int lv, int iceCubeLv)
	{
		GameObject cupCake = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/cupcake"));
		cupCake.transform.SetParent(this.transform);
		cupCake.transform.localScale = Vector3.one;
		CupcakeBehaviour cc = cupCake.GetComponent<CupcakeBehaviour>();
		cc.transform.localPosition = getBoardPositionWithColRow(col, row);
		cc.Init(14, col, row, lv);
		candies[col][row] = cupCake;
		currentCross.Add(cc);

		if (iceCubeLv > 0)
		{
			GameObject iceCube = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/IceCube"));
			IceCubeBehaviour ice = iceCube.GetComponent<IceCubeBehaviour>();
			ice.InitIceCube(cc, iceCubeLv);
		}
	}

	/// <summary>
	/// A jam jar only joins currentCross when it is iced.
	/// </summary>
	public void generateJamjar(ref GameObject[][] candies, int col, int row, int iceCubeLv = 0)
	{
		GameObject jam = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/jamjar"));
		jam.transform.SetParent(this.transform);
		jam.transform.localScale = Vector3.one;
		JamjarBehaviour j = jam.GetComponent<JamjarBehaviour>();
		j.transform.localPosition = getBoardPositionWithColRow(col, row);
		j.Init(15, col, row, true);
		candies[col][row] = jam;
		if (iceCubeLv > 0)
		{
			currentCross.Add(j);
			GameObject iceCube = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/IceCube"));
			IceCubeBehaviour ice = iceCube.GetComponent<IceCubeBehaviour>();
			ice.InitIceCube(j, iceCubeLv);
		}
	}
	#endregion

	/// <summary>
	/// Places an object in a column at a chosen local y, used to start new objects above the grid.
	/// </summary>
	protected void setObjectPosition(Transform obj, int col, int row, float starty)
	{
		Vector3 pos = getBoardPositionWithColRow(col, row);
		pos.y = starty;
		obj.localPosition = pos;
	}

	#region INIT_CANDY

	/// <summary>
	/// Flying candies start fully transparent.
	/// </summary>
	private void initCandyFlying(CandyBehaviour candy, int id, int col, int row, float starty, float visibleliney, float delay)
	{
		setObjectPosition(candy.transform, col, row, starty);
		candy.gameObject.SetActive(true);
		candy.InitFLying(id, col, row, candynameList[id], getBoardPositionWithColRow(col, row), delay, visibleliney);
		candy.setAlpha(0);
	}

	protected void initCandyGen(CandyBehaviour candy, int id, int col, int row, float starty, bool isFish = false)
	{
		setObjectPosition(candy.transform, col, row, starty);
		candy.gameObject.SetActive(true);
		candy.InitGen(id, col, row, candynameList[id], getBoardPositionWithColRow(col, row), isFish);
	}

	protected void initCandyNormal(CandyBehaviour candy, int id, int col, int row, bool isFish)
	{
		candy.transform.localPosition = getBoardPositionWithColRow(col, row);
		candy.gameObject.SetActive(true);
		candy.InitNormal(id, col, row, candynameList[id], isFish);
	}
	#endregion

	#region COMMON
	/// <summary>
	/// The ice cube is destroyed and the grid slot at the candy's coordinates cleared before the
	/// candy goes back to the pool.
	/// </summary>
	public void returnToPool(CandyBehaviour candy)
	{
		if (candy.iceCube != null)
		{
			candy.iceCube.Destroy();
		}
		listCandies[candy.mCol][candy.mRow] = null;
		PoolController.Instance.returnToPool(candy);
	}

	/// <summary>
	/// Must run before loadBoard: it publishes the singleton and caches GameModel.
	/// </summary>
	public virtual void setUp()
	{
		mInstance = this;
		gameModel = GameModel.Instance;
	}

	public virtual void collectReward(int id)
	{
		collectedFishNumber++;
		PlayerDataManager.Instance.Current.numOfFishCollected++;
		MonoSingleton<GameInstanceBehaviour>.Instance.addReward(1);
	}

	/// <summary>
	/// The base board has no collection targets, so mode-3 collection in createFusionSpecial is
	/// skipped unless a subclass overrides this.
	/// </summary>
	public virtual Transform GetDestinatonCollectTransform(int id)
	{
		return null;
	}
	#endregion

	#region SHOW_GOAL

	protected bool isFinishShowGoal = false;

	/// <summary>
	/// Shows the goal dialog for 3 seconds. IsFinishShowGoal stays false until it is destroyed.
	/// </summary>
	public virtual void showGoalBoard()
	{
		isFinishShowGoal = false;
		GameObject board = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/DialogGoalBoardFeed"));
		board.transform.localScale = board.transform.localScale * gameModel.GlobalScale;
		board.transform.position = Vector3.zero;
		Text text = AppManager.SafeGetChildComponent<Text>(board.transform, 0, 2);
		text.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		text.text = Singleton<GameText>.Instance.TEXT_GOAL_FISH_DESC;

		text = AppManager.SafeGetChildComponent<Text>(board.transform, 0, 1, 0);
		text.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		text.text = Singleton<GameText>.Instance.TEXT_GOAL_TITLE;
		StartCoroutine(showGoalBoardProcess(board, 3f));
	}

	protected IEnumerator showGoalBoardProcess(GameObject board, float time)
	{
		yield return new WaitForSeconds(time);
		Destroy(board);
		isFinishShowGoal = true;
		MonoSingleton<GameInstanceBehaviour>.Instance.powerupObject.gameObject.SetActive(true);
	}

	public bool IsFinishShowGoal()
	{
		return isFinishShowGoal;
	}

	#endregion

	#region MORE_TURN

	protected bool isFinishShowMoreTurn = false;
	protected bool isPurchaseMoreTurnSuccess = false;

	public bool IsFinishShowMoreTurn
	{
		get { return isFinishShowMoreTurn; }
	}

	public bool IsPurchaseMoreTurnSuccess
	{
		get { return isPurchaseMoreTurnSuccess; }
	}

	/// <summary>
	/// Opens the extra-moves dialog with the remaining reward count and locks the board. The
	/// purchase callbacks then set the result flags.
	/// </summary>
	public virtual void showMoreTurnBoard()
	{
		isFinishShowMoreTurn = false;
		isPurchaseMoreTurnSuccess = false;
		MonoSingleton<GameInstanceBehaviour>.Instance.resourceHUD.SetActive(true);

		if (IsBoardTouchable)
		{
			IsBoardTouchable = false;
		}

		DialogMoreTurnBehaviour dialogMoreTurn = AppManager.ShowDialog<DialogMoreTurnBehaviour>("prefabs/puzzle/dialog/DialogMoreTurn");
		dialogMoreTurn.loadMoreTurnFeedReward(getRemainReward());

	}

	public void purchaseMoreTurnSuccess()
	{
		isFinishShowMoreTurn = true;
		isPurchaseMoreTurnSuccess = true;
		MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOff();
		MonoSingleton<GameInstanceBehaviour>.Instance.resourceHUD.SetActive(false);
		MonoSingleton<GameInstanceBehaviour>.Instance.inGameAnalyticsData.MoreTurnUsed++;
	}

	public void purchaseMoreTurnCancel()
	{
		isFinishShowMoreTurn = true;
		isPurchaseMoreTurnSuccess = false;
		MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOff();
		MonoSingleton<GameInstanceBehaviour>.Instance.resourceHUD.SetActive(false);
	}

	#endregion

	#region SHUFFLE
	private bool isFinishShuffle = false;
	private List<CandyBehaviour> shuffleCopyList = new List<CandyBehaviour>();
	private List<CandyBehaviour> shuffleList = new List<CandyBehaviour>();

	public bool IsFinishShuffle()
	{
		return isFinishShuffle;
	}

	/// <summary>
	/// Plays the shuffle intro, then shuffles once the intro animation ends.
	/// </summary>
	public void shuffle()
	{
		isFinishShuffle = false;
		GameObject shuffleBoard = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/shuffle"));
		shuffleBoard.transform.localScale = shuffleBoard.transform.localScale * gameModel.GlobalScale;
		shuffleBoard.transform.position = Vector3.zero;

		SpineAnimationBehaviour shuffleAnim = shuffleBoard.GetComponent<SpineAnimationBehaviour>();
		shuffleAnim.Init();
		StartCoroutine(updateTimeBeforeShuffleBoard(shuffleAnim));
	}

	private IEnumerator updateTimeBeforeShuffleBoard(SpineAnimationBehaviour shuffleAnim)
	{
		while (!shuffleAnim.IsEndOfAnimation())
		{
			yield return null;
		}
		Singleton<SoundController>.Instance.playSound(33);
		shuffleAnim.resetAnimation(true);
		shuffleAnim.setAnim("Shuffle_idle", true);
		shuffleBoard();
		StartCoroutine(shuffleBoardProcess(shuffleAnim));
	}

	/// <summary>
	/// Shuffles only plain, unblocked, non-fish candies: each pass swaps the first remaining candy
	/// with a random other one and removes both. Random.Range(1, Count) never picks the first candy
	/// itself. With an odd count, the last candy is sent to its own cell.
	/// </summary>
	public void shuffleBoard()
	{
		shuffleList.Clear();
		for (int col = 0; col < boardColumn; col++)
		{
			for (int row = 0; row < boardRow; row++)
			{
				CandyBehaviour candy = getCandyScriptWithColRow(col, row);
				if (candy != null && !candy.isBlock && !candy.isfish && candy.mPow <= 1)
				{
					shuffleList.Add(candy);
				}
			}
		}

		shuffleCopyList = shuffleList.ToList();
		while (shuffleCopyList.Count > 0)
		{
			CandyBehaviour c1 = shuffleCopyList[0];
			if (shuffleCopyList.Count == 1)
			{
				c1.shuffle(c1.mCol, c1.mRow, transform.position);
				break;
			}
			int ran = UnityEngine.Random.Range(1, shuffleCopyList.Count);
			CandyBehaviour c2 = shuffleCopyList[ran];
			swapObjectShuffle(c1, c1.mCol, c1.mRow, c2, c2.mCol, c2.mRow);
			shuffleCopyList.RemoveAt(ran);
			shuffleCopyList.RemoveAt(0);
		}
	}

	private void swapObjectShuffle(CandyBehaviour candy1, int col1, int row1, CandyBehaviour candy2, int col2, int row2)
	{
		candy1.shuffle(col2, row2,  transform.position);
		candy2.shuffle(col1, row1, transform.position);
		swapObjectInList(col1, row1, col2, row2);
	}

	/// <summary>
	/// Waits until every shuffled candy reaches its shuffle target, then sends them back to their
	/// new cells and waits for the board to settle before ending.
	/// </summary>
	private IEnumerator shuffleBoardProcess(SpineAnimationBehaviour shuffleAnim)
	{
		while (!IsAllCandyReachShuffleDestination())
		{
			yield return null;
		}

		backToPositionBoardShuffle();
		StartCoroutine(backToPositionProcess(shuffleAnim));
	}

	public void backToPositionBoardShuffle()
	{
		for (int i = 0; i < shuffleList.Count; i++)
		{
			CandyBehaviour candy = shuffleList[i];
			candy.backToPosition(getBoardPositionWithColRow(candy.mCol, candy.mRow));
			candy.resetAnimation(true);
			candy.setAnim("idle", true);
		}
	}

	private IEnumerator backToPositionProcess(SpineAnimationBehaviour shuffleAnim)
	{
		while (!IsAllCandyInNormalState())
		{
			yield return null;
		}
		shuffleAnim.resetAnimation(true);
		shuffleAnim.setAnim("Shuffle_disappear", false);
		isFinishShuffle = true;
	}

	public bool IsAllCandyReachShuffleDestination()
	{
		for (int i = 0; i < shuffleList.Count; i++)
		{
			if (!shuffleList[i].reachShuffleDestination)
			{
				return false;
			}
		}
		return true;

	}
	#endregion

	#region MEOW

	private bool isFinishShowMeoWBoard = false;
	private bool haveShowMeoWBoard = false;

	public bool IsFinishShowMeoWBoard()
	{
		return isFinishShowMeoWBoard;
	}

	public bool HaveShowMeoWBoard()
	{
		return haveShowMeoWBoard;
	}

	/// <summary>
	/// Level-win sequence: it closes the shop, marks the level completed (which stops the idle
	/// animations), awards and saves a star, hides power-ups and any yes/no dialog, and shows the
	/// board for 2.3 s.
	/// </summary>
	public void showMeoWBoard()
	{
		MonoSingleton<GameInstanceBehaviour>.Instance.IsYappyTime = true;
		if (ShopManager.Instance != null && ShopManager.Instance.IsActive())
		{
			ShopManager.Instance.CloseShop();
		}	

		haveShowMeoWBoard = true;
		isFinishShowMeoWBoard = false;
		IsCompleted = true;
		PlayerDataManager.Instance.Current.star ++;
		PlayerDataManager.Instance.Save();
		Singleton<SoundController>.Instance.playBackgroundMusic(MUSIC.PUZZLE_GAME_WIN, true, false);
		MonoSingleton<GameInstanceBehaviour>.Instance.powerupObject.SetActive(false);
		GameObject remainMoveBoard = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/remainMove"));
		remainMoveBoard.transform.localScale *= GameModel.Instance.GlobalScale;
		remainMoveBoard.transform.position = Vector3.zero;
		if (AppManager.mCurrentActiveDialog != null && AppManager.mCurrentActiveDialog.GetType() == typeof(DialogYesNo))
			AppManager.mCurrentActiveDialog.Hide();
		StartCoroutine(meoWBoardSoundProcess());
		StartCoroutine(meoWBoardProcess(remainMoveBoard, 2.3f));
	}

	private IEnumerator meoWBoardSoundProcess()
	{
		yield return new WaitForSeconds(0.5f);
		Singleton<SoundController>.Instance.playSound(21);
		yield return new WaitForSeconds(0.15f);
		Singleton<SoundController>.Instance.playSound(22);
	}

	private IEnumerator meoWBoardProcess(GameObject remainMoveBoard, float timeendanim)
	{
		yield return new WaitForSeconds(timeendanim);
		Destroy(remainMoveBoard);
		isFinishShowMeoWBoard = true;
		if (ShopManager.Instance != null && ShopManager.Instance.IsActive())
		{
			ShopManager.Instance.CloseShop();
		}	
	}

	#endregion

	#region REMAIN_SPECIAL

	private bool isFinishRemainSpecial = false;
	private List<CandyBehaviour> remainSpecialList = new List<CandyBehaviour>();

	/// <summary>
	/// Read-only check. checkBoardHaveSpecialCandy also queues the specials.
	/// </summary>
	public bool IsBoardHaveSpecialCandy()
	{
		for (int i = 0; i < boardColumn; i++)
		{
			for (int j = 0; j < boardRow; j++)
			{
				CandyBehaviour candy = getCandyScriptWithColRow(i, j);

				if (candy != null && !candy.isBlock && candy.mPow >= 2)
				{
					return true;
				}
			}
		}

		return false;
	}

	public bool IsFinishRemainSpecial()
	{
		return isFinishRemainSpecial;
	}

	/// <summary>
	/// Marks every unblocked special as waiting to explode and queues it. The list is cleared only
	/// when the explosion process ends, so earlier entries still count here.
	/// </summary>
	public bool checkBoardHaveSpecialCandy()
	{
		for (int i = 0; i < boardColumn; i++)
		{
			for (int j = 0; j < boardRow; j++)
			{
				CandyBehaviour candy = getCandyScriptWithColRow(i, j);

				if (candy != null && !candy.isBlock && candy.mPow >= 2)
				{
					candy.waitExplode();

					candy.setComboParam();

					remainSpecialList.Add(candy);
				}
			}
		}

		if (remainSpecialList.Count > 0)
		{
			return true;
		}

		return false;
	}

	public void explodeRemainSpecial()
	{
		isFinishRemainSpecial = false;
		StartCoroutine(explodeRemainSpecialCandyProcess(remainSpecialList));
	}

	/// <summary>
	/// Explodes queued specials one every half second. Candies that are gone, inactive or changed
	/// since queuing are skipped with a one-frame wait.
	/// </summary>
	private IEnumerator explodeRemainSpecialCandyProcess(List<CandyBehaviour> candylist)
	{
		int index = 0;
		while (index < candylist.Count)
		{
			CandyBehaviour candy = candylist[index];
			if (candy == null || !candy.gameObject.activeSelf || candy.IsCandyComboParamChange())
			{
				index++;
				yield return null;
				continue;
			}

			explodeCandy(candy, candy.mID, candy.mCol, candy.mRow, 0);
			yield return new WaitForSeconds(0.5f);

		}
		isFinishRemainSpecial = true;
		remainSpecialList.Clear();
	}
	#endregion

	#region REMAIN_TURN_LOGIC

	private bool isFinishRemainTurn = false;

	public bool IsFinishRemainTurn()
	{
		return isFinishRemainTurn;
	}

	private List<CandyBehaviour> remainTurnCandyList = new List<CandyBehaviour>();

	/// <summary>
	/// Turns leftover moves into blasts: up to min(numofturn, maxperwave) random idle, unblocked
	/// candies are each targeted by an effect flying from the move counter.
	/// </summary>
	public void proceedRemainTurn(int numofturn, int maxperwave)
	{
		isFinishRemainTurn = false;
		remainTurnCandyList.Clear();
		int numOfCandy = Mathf.Clamp(numofturn, 0, maxperwave);

		for (int i = 0; i < boardColumn; i++)
		{
			for (int j = 0; j < boardRow; j++)
			{
				CandyBehaviour candy = getCandyScriptWithColRow(i, j);
				if (candy != null && !candy.isBlock && candy.IsInNormalState())
				{
					remainTurnCandyList.Add(candy);
				}
			}
		}

		GameUtils.Shuffle(remainTurnCandyList);
		if (remainTurnCandyList.Count > numOfCandy)
		{
			remainTurnCandyList = remainTurnCandyList.GetRange(0, numOfCandy);
		}

		StartCoroutine(castRemainTurnProcess(remainTurnCandyList));
	}

	private IEnumerator castRemainTurnProcess(List<CandyBehaviour> candylist)
	{
		// Each launched effect spends one move. The loop stops early when moves run out.
		for (int i = 0; i < candylist.Count; i++)
		{
			var candy = candylist[i];
			candy.waitExplode();
			createRemainMoveEffect(MonoSingleton<GameInstanceBehaviour>.Instance.txtturn.transform.position, candy, candy.mCol, candy.mRow);
			MonoSingleton<GameInstanceBehaviour>.Instance.makeAMove();
			yield return new WaitForSeconds(0.1f);

			if (MonoSingleton<GameInstanceBehaviour>.Instance.IsOutOfMoveTurn())
			{
				break;
			}
		}

		StartCoroutine(remainTurnEffectProcess());
	}

	private IEnumerator remainTurnEffectProcess()
	{
		while (!IsRemainTurnEffectFinishMove())
		{
			yield return null;
		}

		StartCoroutine(explodeRemainTurnProcess(remainTurnEffectList));
	}


	private List<EffectActive53Behaviour> remainTurnEffectList = new List<EffectActive53Behaviour>();

	private bool IsRemainTurnEffectFinishMove()
	{
		for (int i = 0; i < remainTurnEffectList.Count; i++)
		{
			if (!remainTurnEffectList[i].isFinishMove)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Effects whose target already exploded are skipped. Others explode half a second apart, then
	/// all of them go back to the pool.
	/// </summary>
	private IEnumerator explodeRemainTurnProcess(List<EffectActive53Behaviour> effectList)
	{
		int index = 0;
		while (index < effectList.Count)
		{
			EffectActive53Behaviour effect = effectList[index];
			if (effect.IsTargetCandyExplode())
			{
				index++;
				yield return null;
				continue;
			}

			effect.explode();
			yield return new WaitForSeconds(0.5f);
		}

		int i = 0;
		while (i < remainTurnEffectList.Count)
		{			
			remainTurnEffectList[i].returnToPool();
			i++;
		}

		remainTurnEffectList.Clear();
		isFinishRemainTurn = true;
	}


	public void createRemainMoveEffect(Vector3 wpos, CandyBehaviour targetcandy, int targetcol, int targetrow)
	{
		Singleton<SoundController>.Instance.playSound(32);
		wpos = new Vector3(wpos.x, wpos.y, 0);

		EffectActive53Behaviour effect;
		// Half of the effects come from the Active53 pool and half from the Active54 pool.
		if (GameUtils.randomPercent(50))
		{
			effect = EffectController.Instance.retrieveEffectActive53FromPool();
		}
		else
		{
			effect = EffectController.Instance.retrieveEffectActive54FromPool();
		}
		effect.transform.SetParent(this.transform);
		effect.transform.position = wpos;
		effect.gameObject.SetActive(true);
		effect.InitNew(targetcandy, targetcol, targetrow);

		remainTurnEffectList.Add(effect);
	}

	#endregion

	#region REMAIN_TURN_SHOW

	private bool isFinishEndProgress = false;

	public bool IsFinishEndProgress()
	{
		return isFinishEndProgress;
	}

	/// <summary>
	/// Updates the random-bias data from the result. Any reward above zero counts as a win and
	/// resets the bias. Zero reward is a loss: every third consecutive loss sets percentCandyRandom
	/// to (losses / 3) * step + base, capped at 33, and other losses set it to 0. For example, the
	/// sixth loss on Hard gives 2*3 + 8 = 14.
	/// </summary>
	public void showEndProgress(int userLevel, int userExp, int expEarn)
	{
		isFinishEndProgress = false;
		Singleton<SoundController>.Instance.playBackgroundMusic(MUSIC.PUZZLE_GAME_WIN, true, false);
		if (MonoSingleton<GameInstanceBehaviour>.Instance.getReward() > 0 && MonoSingleton<GameInstanceBehaviour>.Instance.getReward() < getMaxReward())
		{
			MonoSingleton<AppManager>.Instance.IsVictory = true;
			PlayerDataManager.Instance.Current.percentCandyRandom = 0;
			PlayerDataManager.Instance.Current.TimeCandyRandomCalled = 0;
		}
		else if (MonoSingleton<GameInstanceBehaviour>.Instance.getReward() == 0)
		{
			PlayerDataManager.Instance.Current.TotalLoss++;
			MonoSingleton<AppManager>.Instance.IsVictory = false;
			MapDifficulty mapDifficulty = PlayerDataManager.Instance.Current.currentChest.GetMapDifficulty();
			int PercentDiff = 0;
			int PercentDefault = 1;
			if (mapDifficulty == MapDifficulty.Easy)
			{
				PercentDiff = 5;
				PercentDefault = 4;
			}
			else if (mapDifficulty == MapDifficulty.Medium)
			{
				PercentDiff = 4;
				PercentDefault = 6;
			}
			else if (mapDifficulty == MapDifficulty.Hard)
			{
				PercentDiff = 3;
				PercentDefault = 8;
			}
			else if (mapDifficulty == MapDifficulty.VeryHard)
			{
				PercentDiff = 2;
				PercentDefault = 10;
			}
			PlayerDataManager.Instance.Current.TimeCandyRandomCalled += 1;
			if (PlayerDataManager.Instance.Current.TimeCandyRandomCalled % 3 == 0)
			{
				PlayerDataManager.Instance.Current.percentCandyRandom = Mathf.Clamp(PlayerDataManager.Instance.Current.TimeCandyRandomCalled / 3 * PercentDiff + PercentDefault, 0, 33);
			}
			else
			{
				PlayerDataManager.Instance.Current.percentCandyRandom = 0;
			}
		}
		else if (MonoSingleton<GameInstanceBehaviour>.Instance.getReward() == getMaxReward())
		{
			MonoSingleton<AppManager>.Instance.IsVictory = true;
			PlayerDataManager.Instance.Current.percentCandyRandom = 0;
			PlayerDataManager.Instance.Current.TimeCandyRandomCalled = 0;
		}
		isFinishEndProgress = true;
	}

	#endregion


	#region SHOW_REWARD

	/// <summary>
	/// Mode 0 shows the fish counter; other modes show the three gift counters.
	/// </summary>
	public virtual void setUpReward()
	{
		if (GameModel.Instance.currentMode == 0)
		{
			MonoSingleton<GameInstanceBehaviour>.Instance.fishTransform.gameObject.SetActive(true);
			MonoSingleton<GameInstanceBehaviour>.Instance.gift1Transform.gameObject.SetActive(false);
			MonoSingleton<GameInstanceBehaviour>.Instance.gift2Transform.gameObject.SetActive(false);
			MonoSingleton<GameInstanceBehaviour>.Instance.gift3Transform.gameObject.SetActive(false);
		}
		else
		{
			MonoSingleton<GameInstanceBehaviour>.Instance.fishTransform.gameObject.SetActive(false);
			MonoSingleton<GameInstanceBehaviour>.Instance.gift1Transform.gameObject.SetActive(true);
			MonoSingleton<GameInstanceBehaviour>.Instance.gift2Transform.gameObject.SetActive(true);
			MonoSingleton<GameInstanceBehaviour>.Instance.gift3Transform.gameObject.SetActive(true);
		}
	}

	public virtual void updateRewardText()
	{
		MonoSingleton<GameInstanceBehaviour>.Instance.fishTransform.GetChild(0).GetComponent<Text>().text = collectedFishNumber + "/" + getMaxReward().ToString();
	}

	private int collectedFishNumber = 0;

	/// <summary>
	/// Fish still to spawn plus fish placed on the map.
	/// </summary>
	public virtual int getMaxReward()
	{
		return gameModel.NUM_OF_FISH_SPAWN + NumOfFishOnBoard;
	}

	public int getRemainReward()
	{
		return gameModel.NUM_OF_FISH_SPAWN + NumOfFishOnBoard - collectedFishNumber;
	}

	public virtual List<int> getRemainListReward()
	{
		return null;
	}

	public virtual bool isEndGame()
	{
		return collectedFishNumber >= gameModel.NUM_OF_FISH_SPAWN + NumOfFishOnBoard;
	}

	public virtual bool isHaveReward()
	{
		return collectedFishNumber > 0;
	}

	public virtual bool isGetAllReward()
	{
		return collectedFishNumber == getMaxReward();
	}

	protected bool isFinishShowReward = false;

	public bool IsFinishShowReward
	{
		get { return isFinishShowReward; }
		set { isFinishShowReward = value; }
	}

	/// <summary>
	/// Chooses a tier from 0 to 6 by the share of fish collected: for example, 6 of 20 is 0.3 and
	/// gives tier 4. With a maximum of 0, the share is NaN, every comparison fails and the tier is
	/// 6.
	/// </summary>
	public virtual void showReward()
	{
		isFinishShowReward = false;
		Singleton<SoundController>.Instance.playBackgroundMusic(MUSIC.PUZZLE_GAME_WIN, true, false);
		GameObject RewardBoard = (GameObject)Instantiate(Resources.Load("prefabs/puzzle/FishModeEnd"));
		RewardBoard.transform.localScale = RewardBoard.transform.localScale * GameModel.Instance.GlobalScale;
		SpineAnimationBehaviour RewardAnim = RewardBoard.GetComponent<SpineAnimationBehaviour>();
		RewardAnim.Init();
		TextMesh text = RewardBoard.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(2).GetChild(0).GetChild(6).GetComponent<TextMesh>();

		int StarCount = collectedFishNumber;
		float pre = (float)StarCount / (float)getMaxReward();
		if (pre < 0.08f)
		{
			StarCount = 0;
		}
		else if (pre < 0.15f)
		{
			StarCount = 1;
		}
		else if (pre < 0.2f)
		{
			StarCount = 2;
		}
		else if (pre < 0.25f)
		{
			StarCount = 3;
		}
		else if (pre < 0.5f)
		{
			StarCount = 4;
		}
		else if (pre < 0.99f)
		{
			StarCount = 5;
		}
		else
		{
			StarCount = 6;
		}
		RewardAnim.resetAnimation(true);
		RewardAnim.setAnim(StarCount + "_FishModeEnd_Appear", false);
		StartCoroutine(FishRewardAppearProcess(RewardAnim, StarCount, text));
	}

	/// <summary>
	/// After 2 seconds, counts the fish text up one every 0.05 s, switches to the looping animation
	/// once the appear animation ends, then waits for a mouse press before setting
	/// IsFinishShowReward.
	/// </summary>
	private IEnumerator FishRewardAppearProcess(SpineAnimationBehaviour FishRewardAnim, int animNumber, TextMesh text)
	{
		yield return new WaitForSeconds(2f);
		if (animNumber > 0)
		{
			Singleton<SoundController>.Instance.playSound(24);
		}

		int fishcount = 0;
		StartCoroutine(textNumberProcess(FishRewardAnim, text, animNumber, fishcount));
	}

	private IEnumerator textNumberProcess(SpineAnimationBehaviour FishRewardAnim, TextMesh text, int animNumber, int fishcount)
	{
		int maxReward = getMaxReward();
		while (fishcount < collectedFishNumber)
		{
			if (FishRewardAnim != null && FishRewardAnim.IsEndOfAnimation())
			{
				FishRewardAnim.resetAnimation(true);
				FishRewardAnim.setAnim(animNumber + "_FishModeEnd_Loop", true);
				FishRewardAnim = null;
			}

			fishcount++;
			text.text = fishcount + "/" + maxReward;
			yield return new WaitForSeconds(0.05f);
		}

		text.text = collectedFishNumber + "/" + maxReward;
		StartCoroutine(receiveInputProcess(FishRewardAnim, animNumber));
	}

	private IEnumerator receiveInputProcess(SpineAnimationBehaviour FishRewardAnim, int animNumber)
	{
		while (!Input.GetMouseButton(0))
		{
			if (FishRewardAnim != null && FishRewardAnim.IsEndOfAnimation())
			{
				FishRewardAnim.resetAnimation(true);
				FishRewardAnim.setAnim(animNumber + "_FishModeEnd_Loop", true);
				FishRewardAnim = null;
			}
			yield return null;
		}
		isFinishShowReward = true;
	}


	#endregion

	/// <summary>
	/// Destroys every grid object, but leaves the grid references and the pooled state untouched.
	/// </summary>
	public void ClearBoard()
	{
		for (var i = 0; i < boardColumn; i++)
		{
			for (var j = 0; j < boardRow; j++)
			{
				Destroy(listCandies[i][j]);
			}
		}
	}
}
