/*
 * Drives a falling gift that covers a two-by-two block of board cells. The main object holds the
 * bottom-left cell, and GiftPartBehaviour objects fill the cell to its right and, once those tiles
 * are normal, the two cells in the row above. Update looks up a per-state Action built from the
 * State enum, so spawning, falling, landing and flying out all run from that table. While resting
 * or falling, the gift keeps asking how far down it can go; the board list moves to the target
 * cell at once, and the transform then slides there with growing speed. A landing that ends on the
 * bottom row, or above a hole with too little room, collects the reward and flies the gift along a
 * curve before it is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Gift22Behaviour : GiftBehaviour
{
    protected Vector3 catchoutScale = new Vector3(0.5f, 0.5f, 0.5f);

    public State state;
    /// <summary>
    /// Fall speed starts at downSpeed, rises by downAceleration per second of smoothDeltaTime and
    /// is capped at downMax, all in local units per second.
    /// </summary>
    public float downMax;
    public float downSpeed;
    public float downAceleration;
    /// <summary>
    /// Rate at which the catch-out curve parameter advances; it grows by 0.5 per second during the
    /// flight, so the fly-out accelerates.
    /// </summary>
    public float CatchOutSpeed;

    /// <summary>
    /// Local-space target the transform slides toward in GEN and MOVEDOWN; the board list already
    /// records the new cell before the transform gets there.
    /// </summary>
    protected Vector3 mDestinationPosition;
    protected Action[] actions;

    protected BoardGiftBehaviour BoardInstance;
    protected SpineAnimationBehaviour giftFake;
    protected List<GiftPartBehaviour> giftParts;
    /// <summary>
    /// Number of upper rows of parts still waiting to be created because their tiles were not
    /// normal yet: 1 while the row above is pending, 0 once built.
    /// </summary>
    protected int NumOfLinePartToSpawn;
    protected CurvePath curvePath;
    /// <summary>
    /// Bezier parameter for the catch-out flight, from 0 at the start point to 1 at the
    /// destination.
    /// </summary>
    protected float timeCount;
    protected float speed;
    /// <summary>
    /// Picks the first-landing animation once; it is cleared by the first LANDING.
    /// </summary>
    protected bool isFirstLanding;

    #region BASE

    //create gift fake
    protected void createGiftFake()
    {
        // The fake is a visual-only Spine child that is not put in the board list;
        // setGiftFakePosition needs BoardInstance to be set already.
        GameObject prefab = Instantiate(Resources.Load("prefabs/puzzle/fakegift")) as GameObject;
        prefab.transform.SetParent(transform);
        prefab.transform.localScale = Vector3.one;
        giftFake = prefab.GetComponent<SpineAnimationBehaviour>();
        giftFake.Init();
        setGiftFakePosition(prefab.transform);
    }

    protected virtual void setGiftFakePosition(Transform fake)
    {
        Vector3 normaldistance = Vector3.zero;
        // Half a tile plus 0.15 on each axis from the main cell; with 1-unit tiles the fake sits
        // at local (0.65, 0.65).
        normaldistance.x += BoardInstance.boardTileW / 2 + 0.15f;//xoffset
        normaldistance.y += BoardInstance.boardTileH / 2 + 0.15f;//yoffset
        fake.localPosition = normaldistance;
    }

    //create gift parts
    protected virtual void createGiftParts(int col, int row)
    {
        // The right-hand part is always created. The row above is created only when the gift is
        // not on the top row and both tiles above are normal; otherwise NumOfLinePartToSpawn stays
        // 1, so down can try again after each fall.
        giftParts = new List<GiftPartBehaviour>();
        createPart(col + 1, row);
        NumOfLinePartToSpawn = 1;
        if (row > 0)
        {
            if (BoardInstance.IsBoardTileNormalAtColRow(col, row - 1) && BoardInstance.IsBoardTileNormalAtColRow(col + 1, row - 1))
            {
                createPart(col, row - 1);
                createPart(col + 1, row - 1);
                NumOfLinePartToSpawn = 0;
            }
        }
    }

    protected void createPart(int col, int row)
    {
        GameObject prefab = Instantiate(Resources.Load("prefabs/puzzle/giftpart")) as GameObject;
        prefab.transform.SetParent(transform);
        // Every part sits at the gift's own position; only its board cell differs.
        prefab.transform.localPosition = Vector3.zero;
        GiftPartBehaviour giftpart = prefab.GetComponent<GiftPartBehaviour>();
        giftpart.isBlock = true;
        giftpart.Init(col, row);
        BoardInstance.setObjectInList(prefab, col, row);
        giftParts.Add(giftpart);
    }
    //down
    protected virtual void down(int col, int row, Vector3 downposition)
    {
        // Deltas are taken before downMain overwrites mCol and mRow, so the parts shift by the
        // same offset as the main cell.
        int deltacol = col - mCol;
        int deltarow = row - mRow;
        downMain(col, row, downposition);
        downParts(deltacol, deltarow);
        if (NumOfLinePartToSpawn == 0)
            return;

        // Retries the pending upper row against the new position; for example, a gift spawned at
        // row 0 that drops to row 3 now checks the tiles at row 2.
        if (BoardInstance.IsBoardTileNormalAtColRow(col, row - 1) && BoardInstance.IsBoardTileNormalAtColRow(col + 1, row - 1))
        {
            createPart(col, row - 1);
            createPart(col + 1, row - 1);
            NumOfLinePartToSpawn = 0;
        }
    }

    protected void downMain(int col, int row, Vector3 downposition)
    {
        // The board list moves to the target cell at once while the transform is still at the old
        // spot; the slide itself happens later in updateMoveDownState.
        BoardInstance.updateObjectInList(mCol, mRow, col, row);
        mCol = col;
        mRow = row;
        mDestinationPosition = downposition;
        switchState(State.MOVEDOWN);
    }

    protected void downParts(int deltacol, int deltarow)
    {
        // Parts keep their offsets from the main cell: each is moved in the board list, and its
        // own col and row are updated to match.
        foreach (GiftPartBehaviour giftpart in giftParts)
        {
            BoardInstance.updateObjectInList(giftpart.mCol, giftpart.mRow, giftpart.mCol + deltacol, giftpart.mRow + deltarow);
            giftpart.Init(giftpart.mCol + deltacol, giftpart.mRow + deltarow);
        }
    }
    //other
    protected void clearGiftParts()
    {
        if (giftParts.Count == 0)
        {
            return;
        }
        for (int i = 0; i < giftParts.Count; i++)
        {
            Destroy(giftParts[i].gameObject);
        }
        giftParts.Clear();
    }

    protected void clearGiftFake()
    {
        if (giftFake == null)
        {
            return;
        }
        Destroy(giftFake.gameObject);
        giftFake = null;
    }

    protected virtual void clearMain()
    {
        // The steps run in this order: the reward is counted, the main cell is emptied, the gift
        // leaves the board's gift list, the game returns to run state, and the fly-out starts from
        // the current position.
        BoardInstance.collectReward(mID);
        BoardInstance.setObjectInList(null, mCol, mRow);
        BoardInstance.removeGiftFromList(this);
        MonoSingleton<GameInstanceBehaviour>.Instance.switchToRunState();
        catchOut(MonoSingleton<GameInstanceBehaviour>.Instance.gift2Transform.position);
    }

    protected void free()
    {
        // Parts are destroyed before clearMain, so the catch-out flight carries only the main
        // object and its child fake.
        clearGiftParts();
        clearMain();
    }

    protected void switchState(State newstate)
    {
        // Each change restarts a Spine animation whose skin is currentSkin plus a state suffix;
        // CATCHOUT has no case, so only the state value changes and the current animation keeps
        // playing.
        switch (newstate)
        {
            case State.GEN:
                giftFake.setAnim("gift_fall", true, 0);
                giftFake.setSkin(currentSkin + "_fall");
                giftFake.resetAnimation(true);
                break;
            case State.NORMAL:
                giftFake.setAnim("gift_idle", true, 0);
                giftFake.setSkin(currentSkin + "_idle");
                giftFake.resetAnimation(true);
                break;
            case State.MOVEDOWN:
                giftFake.setAnim("gift_fall", true, 0);
                giftFake.setSkin(currentSkin + "_fall");
                giftFake.resetAnimation(true);
                break;
            // Landing animations do not loop, which lets updateLandingState wait on
            // IsEndOfAnimation before deciding what comes next.
            case State.LANDING:
                if (isFirstLanding)
                {
                    giftFake.setAnim("gift_landing_first", false, 0);
                    giftFake.setSkin(currentSkin + "_landing_first");
                    giftFake.resetAnimation(true);
                    isFirstLanding = false;
                }
                else
                {
                    giftFake.setAnim("gift_landing", false, 0);
                    giftFake.setSkin(currentSkin + "_landing");
                    giftFake.resetAnimation(true);
                }
                break;
        }
        state = newstate;
    }

    protected virtual void catchOut(Vector3 des)
    {
        SoundController.Instance.playSound(27);
        // Sorting order 102 draws the fake above the trail, which is at 101, during the flight.
        giftFake.changeSortingOrder(102);
        BoardInstance.giftCatchOutList.Add(gameObject);
        curvePath = new CurvePath();
        curvePath.setPoint(transform.position, des);
        // timeCount restarts at 0 so the Bezier starts at the current position.
        timeCount = 0;
        switchState(State.CATCHOUT);
    }
    #endregion
    #region BEHAVIOUR
    public override bool IsInNormalState()
    {
        // LANDING counts as normal, so the gift reports itself settled while its landing animation
        // is still playing.
        return state == State.NORMAL || state == State.LANDING;
    }
    #endregion

    #region MONOBEHAVIOUR
    //init action
    void InitAction()
    {
        // Builds one Action per State, indexed by the enum's integer value, which Update reads;
        // the array length follows the enum.
        Array arr = Enum.GetValues(typeof(State));
        actions = new Action[arr.Length];
        foreach (State state in arr)
        {
            switch (state)
            {

                case State.GEN:
                    actions[(int)state] = updateGenState;
                    break;
                case State.NORMAL:
                    actions[(int)state] = updateNormalState;
                    break;
                case State.MOVEDOWN:
                    actions[(int)state] = updateMoveDownState;
                    break;
                case State.LANDING:
                    actions[(int)state] = updateLandingState;
                    break;
                case State.CATCHOUT:
                    actions[(int)state] = updateCatchOutState;
                    break;
            }
        }
    }

    protected virtual void Init(int id, int col, int row, string skin)
    {
        // InitAction and BoardInstance must be set before createGiftFake and createGiftParts,
        // which read the board's tile sizes and tile states.
        InitAction();
        isBlock = true;
        isCollectable = true;
        // The cast throws InvalidCastException if the board singleton is a different board type.
        BoardInstance = (BoardGiftBehaviour)BoardBehaviours.Instance;
        mID = id;
        mCol = col;
        mRow = row;
        currentSkin = skin;
        speed = downSpeed;
        // The first child must carry a TrailRenderer; it draws on the candy layer at order 101.
        var tr = transform.GetChild(0).GetComponent<TrailRenderer>();
        tr.sortingLayerName = "candy";
        tr.sortingOrder = 101;
        tr.materials = new Material[1] { GameInstanceBehaviour.Instance.giftMaterialList[1] };
        createGiftFake();
        createGiftParts(mCol, mRow);
    }

    /// <summary>
    /// For gifts that spawn and fall in: position is the local landing target, and the GEN state
    /// slides toward it.
    /// </summary>
    public void InitGen(int id, int col, int row, string skin, Vector3 position)
    {
        Init(id, col, row, skin);
        mDestinationPosition = position;
        isFirstLanding = true;
        switchState(State.GEN);
    }

    protected virtual bool IsLineHaveObject(int col, int row)
    {
        // True if either cell of the two-wide line, col and col+1 at this row, is not empty.
        return !BoardInstance.IsCandyNullAtColRow(col, row) || !BoardInstance.IsCandyNullAtColRow(col + 1, row);
    }

    protected virtual bool IsLineHaveHole(int col, int row)
    {
        return BoardInstance.IsBoardHaveHoleAtColRow(col, row) || BoardInstance.IsBoardHaveHoleAtColRow(col + 1, row);
    }

    //Note: belowcol = col, belowrow = row + 1

    protected virtual int getAvailableRowBelow(int belowcol, int belowrow)
    {
        // Returns the row to fall to, -1 when the next line is blocked, or -2 when a hole leaves
        // no room before the bottom.
        if (IsLineHaveObject(belowcol, belowrow))
        {
            return -1;
        }
        if (IsLineHaveHole(belowcol, belowrow))
        {
            return checkBelowHoleEnoughSpace(belowcol, belowrow);
        }
        return belowrow;
    }

    protected virtual int  checkBelowHoleEnoughSpace(int col, int row)
    {
        // Example with boardRow 9: a hole line at row 7 gives 8 >= 8, so -2, which the landing
        // step turns into collection.
        if (row + 1 >= BoardInstance.boardRow - 1)
        {
            return -2;
        }
        return getAvailableRowBelowHole(col, row + 1);
    }

    //Note: belowholecol = col, belowholerow = row + 1

    protected virtual int getAvailableRowBelowHole(int belowholecol, int belowholerow)
    {
        if (IsLineHaveObject(belowholecol, belowholerow))
        {
            return -1;
        }
        if (IsLineHaveHole(belowholecol, belowholerow))
        {
            return checkBelowHoleEnoughSpace(belowholecol, belowholerow);
        }
        // Skips past the hole. With boardRow 9, mRow 2, a hole line at 3 and clear lines at 4 and
        // 5, the chain returns row 5, so the gift drops three rows at once.
        return getAvailableRowBelow(belowholecol, belowholerow + 1);
    }
    protected int getRowCandyCanMoveDown()
    {
        // A gift already on the bottom row returns -2, the same code the hole check gives when
        // there is no room.
        if (mRow == BoardInstance.boardRow - 1)
        {
            return -2;
        }

        return getAvailableRowBelow(mCol, mRow + 1);
    }

    protected void updateDownSpeed()
    {
        // Example: downSpeed 5, downAceleration 10, downMax 8 gives about 7 after 0.2 s; the speed
        // can pass 8 by one frame's step before it is set to 8.
        if (speed < downMax)
            speed += downAceleration * Time.smoothDeltaTime;
        else
            speed = downMax;
    }

    #endregion

    #region UPDATE

    void Update()
    {
        // While the game is paused no state code runs, so falls and the catch-out flight freeze in
        // place.
        if (!isPauseGame)
        {
            Action func = actions[(int)state];
            if (func != null)
            {
                func();
            }
        }
    }

    protected virtual void updateGenState()
    {
        if (transform.localPosition != mDestinationPosition)
        {
            updateDownSpeed();
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, mDestinationPosition, speed * Time.smoothDeltaTime);
        }
        else
        {
            // Speed drops back to downSpeed so the next fall starts slowly.
            speed = downSpeed;
            switchState(State.LANDING);
        }
        // Runs on every GEN frame too, so if room opens below the spawn target the gift switches
        // to MOVEDOWN without landing first.
        updateNormalState();
    }

    protected  void updateNormalState()
    {
        int row = getRowCandyCanMoveDown();
        // -1 and -2 are both ignored here; -2 only leads to collection after a landing animation
        // ends.
        if (row > -1)
        {
            down(mCol, row, BoardInstance.getBoardPositionWithColRow(mCol, row));
        }
    }

    protected virtual void updateMoveDownState()
    {
        if (transform.localPosition != mDestinationPosition)
        {
            updateDownSpeed();
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, mDestinationPosition, speed * Time.smoothDeltaTime);
        }
        else
        {
            // On arrival the gift checks again and chains straight into another fall; it lands
            // only when nothing below is free.
            SoundController.Instance.playSound(4);
            int row = getRowCandyCanMoveDown();
            if (row > -1)
            {
                down(mCol, row, BoardInstance.getBoardPositionWithColRow(mCol, row));
            }
            else
            {
                speed = downSpeed;
                switchState(State.LANDING);
                return;
            }
        }
        // Also runs mid-slide, so if a cell below frees up while the gift is moving, the slide is
        // sent further down.
        updateNormalState();
    }

    protected virtual void updateLandingState()
    {
        // Waits for the landing animation to end; then -2 collects the gift, and any other value
        // returns it to NORMAL, whose check may start another fall.
        if (giftFake.IsEndOfAnimation())
        {
            int row = getRowCandyCanMoveDown();
            if (row == -2)
            {
                free();
            }
            else
            {
                switchState(State.NORMAL);
            }
        }
        updateNormalState();
    }

    void updateCatchOutState()
    {
        // For example, with CatchOutSpeed starting at 1, it is about 1.5 after one second of
        // flight.
        CatchOutSpeed += 0.5f*Time.smoothDeltaTime;
        timeCount += CatchOutSpeed * Time.smoothDeltaTime;
        transform.position = curvePath.CalculateBezierPoint(timeCount);
        if (timeCount >= 1)
        {
            // At timeCount 1 the Bezier reaches the destination; the reward text is refreshed, and
            // destroying the object also removes its fake and trail children.
            UpdateMission(mID);

            SoundController.Instance.playSound(25);
            BoardInstance.updateRewardText();
            Destroy(gameObject);
        }
    }

    void UpdateMission(int mId)
    {
    }
    #endregion
    public enum State
    {
        /// <summary>
        /// Enum order sets the indices used by the actions array.
        /// </summary>
        GEN, NORMAL, MOVEDOWN, LANDING, CATCHOUT
    }
}
