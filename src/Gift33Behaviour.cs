/*
 * Makes the falling gift cover a three-by-three block: two parts sit to the right of the main
 * cell, and up to two rows of three parts sit above it, added once their tiles are normal. Line
 * checks span three columns, and a hole must be followed by two clear lines before a landing row
 * is returned. Collection flies the gift toward gift3Transform instead of gift2Transform, and Init
 * shrinks catchoutScale.
 */
using UnityEngine;

public class Gift33Behaviour : Gift22Behaviour
{
    #region BASE
    protected override void setGiftFakePosition(Transform fake)
    {
        Vector3 normaldistance = Vector3.zero;
        // A full tile plus 0.2 on each axis; with 1-unit tiles the fake sits at local (1.2, 1.2).
        normaldistance.x += BoardInstance.boardTileW + 0.2f;//xoffset
        normaldistance.y += BoardInstance.boardTileH + 0.2f;//yoffset
        fake.localPosition = normaldistance;
    }
    protected override void createGiftParts(int col, int row)
    {
        giftParts = new System.Collections.Generic.List<GiftPartBehaviour>();
        createPart(col + 1, row);
        createPart(col + 2, row);
        // 2 means both upper rows are pending, 1 means only the top row at row-2 is pending, and 0
        // means none are.
        NumOfLinePartToSpawn = 2;
        if (row > 0)
        {
            if (BoardInstance.IsBoardTileNormalAtColRow(col, row - 1) 
                && BoardInstance.IsBoardTileNormalAtColRow(col + 1, row - 1)
                && BoardInstance.IsBoardTileNormalAtColRow(col + 2, row - 1))
            {
                createPart(col, row - 1);
                createPart(col + 1, row - 1);
                createPart(col + 2, row - 1);
                NumOfLinePartToSpawn = 1;
                // The top row is tried only when the first upper row was built and the gift is
                // below row 1.
                if (row > 1)
                {
                    if (BoardInstance.IsBoardTileNormalAtColRow(col, row - 2)
                        && BoardInstance.IsBoardTileNormalAtColRow(col + 1, row - 2)
                        && BoardInstance.IsBoardTileNormalAtColRow(col + 2, row - 2))
                    {
                        createPart(col, row - 2);
                        createPart(col + 1, row - 2);
                        createPart(col + 2, row - 2);
                        NumOfLinePartToSpawn = 0;
                    }
                }
            }
        }
    }

    protected override void clearMain()
    {
        BoardInstance.collectReward(mID);
        BoardInstance.setObjectInList(null, mCol, mRow);
        BoardInstance.removeGiftFromList(this);
        MonoSingleton<GameInstanceBehaviour>.Instance.switchToRunState();
        catchOut(MonoSingleton<GameInstanceBehaviour>.Instance.gift3Transform.position);
    }

    protected override void down(int col, int row, Vector3 downposition)
    {
        int deltacol = col - mCol;
        int deltarow = row - mRow;

        // The same board move as downMain, done inline before the parts shift.
        BoardInstance.updateObjectInList(mCol, mRow, col, row);
        mCol = col;
        mRow = row;
        mDestinationPosition = downposition;
        switchState(State.MOVEDOWN);
        downParts(deltacol, deltarow);
        if (NumOfLinePartToSpawn == 0)
        {
            return;
        }
        else if(NumOfLinePartToSpawn == 1)
        {
            // With one row pending, only the top row at row-2 is tried.
            if (BoardInstance.IsBoardTileNormalAtColRow(col, row - 2) 
                && BoardInstance.IsBoardTileNormalAtColRow(col + 1, row - 2)
                && BoardInstance.IsBoardTileNormalAtColRow(col + 2, row - 2))
            {
                createPart(col, row - 2);
                createPart(col + 1, row - 2);
                createPart(col + 2, row - 2);
                NumOfLinePartToSpawn = 0;
            }
        }
        else if(NumOfLinePartToSpawn == 2)
        {
            if (BoardInstance.IsBoardTileNormalAtColRow(col, row - 1) 
                && BoardInstance.IsBoardTileNormalAtColRow(col + 1, row - 1)
                && BoardInstance.IsBoardTileNormalAtColRow(col + 2, row - 1))
            {
                createPart(col, row - 1);
                createPart(col + 1, row - 1);
                createPart(col + 2, row - 1);
                NumOfLinePartToSpawn = 1;
                // The second row is tried only when the fall spans more than one row. For example,
                // a gift spawned at row 0 with both rows pending builds only row 0 if it falls to
                // row 1, and builds rows 2 and 1 if it falls to row 3.
                if (deltarow > 1)
                {
                    if (BoardInstance.IsBoardTileNormalAtColRow(col, row - 2)
                        && BoardInstance.IsBoardTileNormalAtColRow(col + 1, row - 2)
                        && BoardInstance.IsBoardTileNormalAtColRow(col + 2, row - 2))
                    {
                        createPart(col, row - 2);
                        createPart(col + 1, row - 2);
                        createPart(col + 2, row - 2);
                        NumOfLinePartToSpawn = 0;
                    }
                }
            }
        }
    }
    #endregion
    #region MAIN

    protected override void Init(int id, int col, int row, string skin)
    {
        base.Init(id, col, row, skin);
        // Set after base.Init, so it replaces the field's 0.5 default.
        catchoutScale = new Vector3(0.3f, 0.3f, 0.3f);
    }

    protected override bool IsLineHaveObject(int col, int row)
    {
        return !BoardInstance.IsCandyNullAtColRow(col, row)
            || !BoardInstance.IsCandyNullAtColRow(col + 1, row)
            || !BoardInstance.IsCandyNullAtColRow(col + 2, row);
    }

    protected override bool IsLineHaveHole(int col, int row)
    {
        return BoardInstance.IsBoardHaveHoleAtColRow(col, row)
            || BoardInstance.IsBoardHaveHoleAtColRow(col + 1, row)
            || BoardInstance.IsBoardHaveHoleAtColRow(col + 2, row);
    }

    protected override int getAvailableRowBelow(int belowcol, int belowrow)
    {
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

    protected override int checkBelowHoleEnoughSpace(int col, int row)
    {
        // Needs room for two more rows below the hole; for example, boardRow 10 and a hole line at
        // row 7 give 9 >= 9, so -2.
        if (row + 2 >= BoardInstance.boardRow - 1)
        {
            return -2;
        }
        return getAvailableRowBelowHole(col, row + 1);
    }

    protected override int getAvailableRowBelowHole(int belowholecol, int belowholerow)
    {
		if (IsLineHaveObject(belowholecol, belowholerow))
        {
            return -1;
        }
        if (IsLineHaveHole(belowholecol, belowholerow))
        {
            return checkBelowHoleEnoughSpace(belowholecol, belowholerow);
        }

        // After a clear line below the hole, the next line must also be clear. With boardRow 10,
        // mRow 2, a hole at 3 and clear lines at 4 and 5, the chain reaches getAvailableRowBelow
        // at 6, which returns 6 if that line is free.
        if (IsLineHaveObject(belowholecol, belowholerow + 1))
        {
            return -1;
        }
        if (IsLineHaveHole(belowholecol, belowholerow + 1))
        {
            return checkBelowHoleEnoughSpace(belowholecol, belowholerow + 1);
        }

        return getAvailableRowBelow(belowholecol, belowholerow + 2);
    }
    /// <summary>
    /// Uses the same landing decision as the base: collect on -2 after the landing animation,
    /// otherwise return to NORMAL.
    /// </summary>
    protected override void updateLandingState()
    {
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
    #endregion
    
}
