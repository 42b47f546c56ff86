/*
 * Runs a baking-mode puzzle board where the goal is to collect a set count of each configured
 * piece, shown in one to three gift slots in the HUD; the game ends once every count is met.
 * setUpReward must run first: it sizes collectedList to match the configured pieces and copies the
 * jamjar settings that the other methods read. loadBoard then starts the first jamjar wave and
 * places chocolate cats over tiles that mapBorderTile recorded in tileScripts. Each collect of id
 * 15 lowers the on-board jamjar count, and at zero the next wave puts indicators over its columns.
 * generateCandyNewGen uses up each indicator by spawning a jamjar in that column instead of a
 * candy.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
using System.Collections.Generic;

public class BoardBakingBehaviour : BoardBehaviours
{
    /// <summary>
    /// Jamjars still expected on the board; starts at the configured in-board count, drops by one
    /// on each id 15 collect, and is reset to a wave's size when that wave starts.
    /// </summary>
    private int jamjarInBoard;
    /// <summary>
    /// Pending waves, each a list of column indices, taken from the front. This is the config's own
    /// list object, so RemoveAt in GenNewJamjar also shrinks the config's Waves.
    /// </summary>
    private List<List<int>> jamjarWaves;
    /// <summary>
    /// The wave most recently started by GenNewJamjar.
    /// </summary>
    private List<int> currJamjarWave;
    /// <summary>
    /// Pool of indicator objects that CreateDropIndicator only ever grows; entry i is used for
    /// position i of a wave.
    /// </summary>
    private List<SpineAnimationBehaviour> dropIndicators;
    /// <summary>
    /// Column to visible indicator; an entry means the next candy generated in that column becomes
    /// a jamjar.
    /// </summary>
    private Dictionary<int, SpineAnimationBehaviour> currShowIndicators;
    /// <summary>
    /// Collected count per piece, index-aligned with CollectPieces; stays null until setUpReward,
    /// and also stays null if the piece count is not 1, 2 or 3.
    /// </summary>
    private List<int> collectedList;
    /// <summary>
    /// Created on the first showMoreTurnBoard call and reused on later calls.
    /// </summary>
    private DialogMoreTurnBehaviour dialogMoreTurn;

    /// <summary>
    /// Gives false before setUpReward. After that it gives true only when every piece has reached
    /// its CollectNum, e.g. collected {3,5} against targets {3,6} gives false. Counts above the
    /// target still pass.
    /// </summary>
    public override bool isEndGame()
    {
        if (collectedList == null)
        {
            return false;
        }

        for (int i = 0; i < gameModel.BakingConfig.CollectPieces.Count; i++)
        {
            if (collectedList[i] < gameModel.BakingConfig.CollectPieces[i].CollectNum)
            {
                return false;
            }
        }

        return true;
    }

    public void checkEndGame()
    {
        MonoSingleton<GameInstanceBehaviour>.Instance.checkEndGameAndShuffle();
    }

    #region cake

    /// <summary>
    /// Leaves the slot untouched if it has no Image; an unmapped id sets a null sprite.
    /// </summary>
    void SetCollectSprite(Transform transform, int id)
    {
        Image image = transform.GetComponent<Image>();
        if (image != null)
        {
            image.sprite = GetCollectSprite(id);
        }
    }

    /// <summary>
    /// Maps ids 0–5 to sprites 0–5 and ids 13–16 to sprites 6–9; any other id returns null.
    /// </summary>
    public Sprite GetCollectSprite(int id)
    {
        switch (id)
        {
            case 0:
                return MonoSingleton<GameInstanceBehaviour>.Instance.bakingSpriteList[0];
            case 1:
                return MonoSingleton<GameInstanceBehaviour>.Instance.bakingSpriteList[1];
            case 2:
                return MonoSingleton<GameInstanceBehaviour>.Instance.bakingSpriteList[2];
            case 3:
                return MonoSingleton<GameInstanceBehaviour>.Instance.bakingSpriteList[3];
            case 4:
                return MonoSingleton<GameInstanceBehaviour>.Instance.bakingSpriteList[4];
            case 5:
                return MonoSingleton<GameInstanceBehaviour>.Instance.bakingSpriteList[5];
            case 13:
                return MonoSingleton<GameInstanceBehaviour>.Instance.bakingSpriteList[6];
            case 14:
                return MonoSingleton<GameInstanceBehaviour>.Instance.bakingSpriteList[7];
            case 15:
                return MonoSingleton<GameInstanceBehaviour>.Instance.bakingSpriteList[8];
            case 16:
                return MonoSingleton<GameInstanceBehaviour>.Instance.bakingSpriteList[9];
        }

        return null;
    }

    /// <summary>
    /// Gives the gift slot of the first configured piece that matches this id and is still below
    /// its target. It gives null when the id is not a target or its target is already met, and
    /// deployUnifyList uses that null to keep a candy on the board.
    /// </summary>
    public override Transform GetDestinatonCollectTransform(int id)
    {
        for (int i = 0; i < gameModel.BakingConfig.CollectPieces.Count; i++)
        {
            if (id == gameModel.BakingConfig.CollectPieces[i].CollectID)
            {
                if (collectedList[i] < gameModel.BakingConfig.CollectPieces[i].CollectNum)
                {
                    switch (i)
                    {
                        case 0:
                            return MonoSingleton<GameInstanceBehaviour>.Instance.gift1Transform;
                        case 1:
                            return MonoSingleton<GameInstanceBehaviour>.Instance.gift2Transform;
                        case 2:
                            return MonoSingleton<GameInstanceBehaviour>.Instance.gift3Transform;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Configures the HUD slots for the piece count. With one piece, gift1 is moved to gift2's
    /// position and the other two slots are hidden. With two pieces, only gift3 is hidden. Jamjar
    /// state is set only when jamjars are configured, so with no jamjar config the indicator
    /// collections stay null.
    /// </summary>
    public override void setUpReward()
    {
        base.setUpReward();

        int count = gameModel.BakingConfig.CollectPieces.Count;
        if (count == 1)
        {
            MonoSingleton<GameInstanceBehaviour>.Instance.gift1Transform.position = MonoSingleton<GameInstanceBehaviour>.Instance.gift2Transform.position;
            SetCollectSprite(MonoSingleton<GameInstanceBehaviour>.Instance.gift1Transform, gameModel.BakingConfig.CollectPieces[0].CollectID);
            MonoSingleton<GameInstanceBehaviour>.Instance.gift2Transform.gameObject.SetActive(false);
            MonoSingleton<GameInstanceBehaviour>.Instance.gift3Transform.gameObject.SetActive(false);
            collectedList = new List<int> { 0 };
        }
        else if (count == 2)
        {
            SetCollectSprite(MonoSingleton<GameInstanceBehaviour>.Instance.gift1Transform, gameModel.BakingConfig.CollectPieces[0].CollectID);
            SetCollectSprite(MonoSingleton<GameInstanceBehaviour>.Instance.gift2Transform, gameModel.BakingConfig.CollectPieces[1].CollectID);
            MonoSingleton<GameInstanceBehaviour>.Instance.gift3Transform.gameObject.SetActive(false);
            collectedList = new List<int> { 0,0 };
        }
        else if (count == 3)
        {
            SetCollectSprite(MonoSingleton<GameInstanceBehaviour>.Instance.gift1Transform, gameModel.BakingConfig.CollectPieces[0].CollectID);
            SetCollectSprite(MonoSingleton<GameInstanceBehaviour>.Instance.gift2Transform, gameModel.BakingConfig.CollectPieces[1].CollectID);
            SetCollectSprite(MonoSingleton<GameInstanceBehaviour>.Instance.gift3Transform, gameModel.BakingConfig.CollectPieces[2].CollectID);
            collectedList = new List<int> { 0,0,0 };
        }

        //Init Jamjar
        if (gameModel.BakingConfig.Jamjar != null)
        {
            dropIndicators = new List<SpineAnimationBehaviour>();
            currShowIndicators = new Dictionary<int, SpineAnimationBehaviour>();
            jamjarInBoard = gameModel.BakingConfig.Jamjar.InBoardJamCount;
            jamjarWaves = gameModel.BakingConfig.Jamjar.Waves;
        }
    }

    /// <summary>
    /// Each active slot shows the remaining count, CollectNum minus collected and clamped at 0; for
    /// example, a target of 10 with 12 collected shows "0". Once a target is met, child 0 (the
    /// count text) is hidden and child 1 is shown. An active slot must have a matching
    /// CollectPieces and collectedList entry.
    /// </summary>
    public override void updateRewardText()
    {
        if (MonoSingleton<GameInstanceBehaviour>.Instance.gift1Transform.gameObject.activeSelf)
        {
            MonoSingleton<GameInstanceBehaviour>.Instance.gift1Transform.GetChild(0).GetComponent<Text>().text = Mathf.Clamp(GameModel.Instance.BakingConfig.CollectPieces[0].CollectNum - collectedList[0], 0, int.MaxValue).ToString();
            if (collectedList[0] >= GameModel.Instance.BakingConfig.CollectPieces[0].CollectNum)
            {
                MonoSingleton<GameInstanceBehaviour>.Instance.gift1Transform.GetChild(1).gameObject.SetActive(true);
                MonoSingleton<GameInstanceBehaviour>.Instance.gift1Transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        if (MonoSingleton<GameInstanceBehaviour>.Instance.gift2Transform.gameObject.activeSelf)
        {
            MonoSingleton<GameInstanceBehaviour>.Instance.gift2Transform.GetChild(0).GetComponent<Text>().text = Mathf.Clamp(GameModel.Instance.BakingConfig.CollectPieces[1].CollectNum - collectedList[1], 0, int.MaxValue).ToString();
            if (collectedList[1] >= GameModel.Instance.BakingConfig.CollectPieces[1].CollectNum)
            {
                MonoSingleton<GameInstanceBehaviour>.Instance.gift2Transform.GetChild(0).gameObject.SetActive(false);
                MonoSingleton<GameInstanceBehaviour>.Instance.gift2Transform.GetChild(1).gameObject.SetActive(true);
            }
        }

        if (MonoSingleton<GameInstanceBehaviour>.Instance.gift3Transform.gameObject.activeSelf)
        {
            MonoSingleton<GameInstanceBehaviour>.Instance.gift3Transform.GetChild(0).GetComponent<Text>().text = Mathf.Clamp(GameModel.Instance.BakingConfig.CollectPieces[2].CollectNum - collectedList[2], 0, int.MaxValue).ToString();
            if (collectedList[2] >= GameModel.Instance.BakingConfig.CollectPieces[2].CollectNum)
            {
                MonoSingleton<GameInstanceBehaviour>.Instance.gift3Transform.GetChild(1).gameObject.SetActive(true);
                MonoSingleton<GameInstanceBehaviour>.Instance.gift3Transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Both reward checks give the same result as the end-game test.
    /// </summary>
    public override bool isHaveReward()
    {
        return isEndGame();
    }

    public override bool isGetAllReward()
    {
        return isEndGame();
    }

    /// <summary>
    /// Lists only pieces that still need collecting, each with its remaining count;
    /// showMoreTurnBoard passes this list to the dialog.
    /// </summary>
    List<CollectPiece> getCakeLeft()
    {
        List<CollectPiece> collectPieceLeft = new List<CollectPiece>();
        for (int i = 0; i < gameModel.BakingConfig.CollectPieces.Count; i++)
        {
            int numLeft = gameModel.BakingConfig.CollectPieces[i].CollectNum - collectedList[i];
            if (numLeft > 0)
            {
                CollectPiece piece = new CollectPiece(gameModel.BakingConfig.CollectPieces[i].CollectID, numLeft);
                collectPieceLeft.Add(piece);
            }
        }

        return collectPieceLeft;
    }

    /// <summary>
    /// Adds one to each configured slot whose id matches, with no cap at the target, and reports
    /// one reward per increment. An id that is not configured changes nothing.
    /// </summary>
    public override void collectReward(int id)
    {
        for (int i = 0; i < gameModel.BakingConfig.CollectPieces.Count; i++)
        {
            if (id == gameModel.BakingConfig.CollectPieces[i].CollectID)
            {
                collectedList[i]++;
                MonoSingleton<GameInstanceBehaviour>.Instance.addReward(1);

                //Update Jamjar
                if (id == 15)
                {
                    // The count is lowered before the call; GenNewJamjar starts the next wave only
                    // once the field reaches zero or below.
                    GenNewJamjar(--jamjarInBoard);
                }
            }
        }
    }

    /// <summary>
    /// Clears the finished flag, marks victory, and opens the end-game reward panel after a 0.5 s
    /// delay.
    /// </summary>
    public override void showReward()
    {
        isFinishShowReward = false;

        DOTween.Init();

        MonoSingleton<AppManager>.Instance.IsVictory = true;
        StartCoroutine(StarEndRewardProgress());
    }

    /// <summary>
    /// After 0.5 s, plays a sound and spawns a star that shows the score bar's coin text, playing
    /// Appear once and then looping Idle. After a further 2 s it sets the finished flag and adds
    /// that coin text, parsed with int.Parse, to the player's coins; text that is not an integer
    /// makes the parse throw.
    /// </summary>
    IEnumerator StarAnimProgress()
    {
        yield return new WaitForSeconds(0.5f);

        //sound star appear
        Singleton<SoundController>.Instance.playSound(86);

        GameObject star = Instantiate(Resources.Load("prefabs/puzzle/Star")) as GameObject;

        TextMesh text = star.GetComponentInChildren<TextMesh>();
        if (text != null)
        {
            text.text = MonoSingleton<GameInstanceBehaviour>.Instance.scoreBar.coinNumber.text;
        }

        SkeletonAnimation script = star.GetComponent<SkeletonAnimation>();

        script.SetAnimation("Appear", false);
        script.AnimationState.AddAnimation(0, "Idle", true, 0.0f);

        yield return new WaitForSeconds(2.0f);

        isFinishShowReward = true;

        PlayerDataManager.Instance.Current.coin += int.Parse(MonoSingleton<GameInstanceBehaviour>.Instance.scoreBar.coinNumber.text);
    }

    /// <summary>
    /// Shows the reward panel after 0.5 s; it does not set isFinishShowReward itself.
    /// </summary>
    IEnumerator StarEndRewardProgress()
    {
        yield return new WaitForSeconds(0.5f);

        MonoSingleton<GameInstanceBehaviour>.Instance.endGameReward.Show(true);
    }

    /// <summary>
    /// Handles one match group, where candy at index is the anchor cell. unifyList holds the score,
    /// the special type, the anchor, and then any candies that merge into it, and it is queued on
    /// listUnifyCandies at the end. A normal anchor whose id still has an open target also sends a
    /// collect effect to its gift slot.
    /// </summary>
    protected override void deployUnifyList(ArrayList list, CandyBehaviour candy, int index, int score, int specialtype)
    {
        ArrayList unifyList = new ArrayList();
        unifyList.Add(score);
        unifyList.Add(specialtype);
        unifyList.Add(candy);

        if (candy.mPow > 1)
        {
            candy.waitunifyspecial();
        }
        else
        {
            candy.waitunifynormal();

            Transform targetTransform = GetDestinatonCollectTransform(candy.getCandyID());
            if (targetTransform != null)
            {
                generateCandyCollect(candy.mID, candy.mCol, candy.mRow, candy.isfish, targetTransform);
            }
        }

        neutralCandy(candy, candy.mID, candy.mCol, candy.mRow);

        // Removes the anchor before the scan below, so the loop runs over the shortened list
        // starting at position 1.
        list.RemoveAt(index);

        checkTileHit(candy.mCol, candy.mRow);

        // Nearby hits are checked only while currentCross has entries; the same test applies to
        // each candy in the loop.
        if (currentCross.Count > 0)
        {
            checkHitAround(candy.mCol, candy.mRow);
        }

        CandyBehaviour nextCandy;
        for (int k = 1; k < list.Count; k++)
        {
            nextCandy = (CandyBehaviour)list[k];

            // Blocked candies are only unblocked and special candies (mPow > 1) explode; neither
            // joins the merge. Normal candies hit their tile first. Those with an open target
            // leave the board and fly to their gift slot, and the rest slide to the anchor cell
            // and join unifyList.
            if (nextCandy != null && nextCandy.IsInNormalState())
            {
                if (nextCandy.isBlock)
                {
                    nextCandy.unblock();
                    continue;
                }

                if (nextCandy.mPow > 1)
                {
                    explodeCandy(nextCandy, nextCandy.mID, nextCandy.mCol, nextCandy.mRow);
                    continue;
                }

                checkTileHit(nextCandy.mCol, nextCandy.mRow);

                if (currentCross.Count > 0)
                {
                    checkHitAround(nextCandy.mCol, nextCandy.mRow);
                }

                Transform target_transform = GetDestinatonCollectTransform(nextCandy.getCandyID());

                if (target_transform != null)
                {
                    removeCandyFromList(nextCandy);
                    nextCandy.bakingCatchOut(target_transform);
                }
                else
                {
                    unifyList.Add(nextCandy);
                    nextCandy.setSelfParam();
                    nextCandy.unify(getBoardPositionWithColRow(candy.mCol, candy.mRow));
                }
            }
        }

        listUnifyCandies.Add(unifyList);
    }

    /// <summary>
    /// With ChocolateCat configured, tileScripts covers only the inner board (border size minus the
    /// one-cell ring on each side). Empty cells get border art. Inner non-empty cells read
    /// JellyTiles indexed row first; for example, border cell (i=3, j=2) reads JellyTiles[1][2],
    /// and its tile is stored at tileScripts[2,1]. Cells on the ring get a plain tile.
    /// </summary>
    protected override void mapBorderTile(int[][] borders, int borderCol, int borderRow)
    {
        if (gameModel.BakingConfig.ChocolateCat != null)
            tileScripts = new TileBehaviour[borderCol - 2, borderRow - 2];

        int status;
        int jellyLv;

        for (int i = 0; i < borderCol; i++)
        {
            for (int j = 0; j < borderRow; j++)
            {
                status = borders[i][j];

                if (status == gameModel.TILE_TYPE_EMPTY)
                {
                    applyBorderTile(borders, borderCol, borderRow, i, j, status);
                }
                else
                {
                    if (gameModel.BakingConfig.ChocolateCat != null && i != 0 && j != 0 && i != borderCol - 1 && j != borderRow - 1)
                    {
                        jellyLv = gameModel.BakingConfig.ChocolateCat.JellyTiles[j - 1][i - 1];

                        // The two jelly levels map to 1 and 2; any other value creates the tile
                        // with no jelly.
                        if (jellyLv == gameModel.TILE_TYPE_JELLY_LV1)
                        {
                            createTileBorderNormalWithJelly(i, j, 1);
                        }
                        else if (jellyLv == gameModel.TILE_TYPE_JELLY_LV2)
                        {
                            createTileBorderNormalWithJelly(i, j, 2);
                        }
                        else
                        {
                            createTileBorderNormalWithJelly(i, j, 0);
                        }
                    }
                    else
                    {
                        createTileBorderNormal(i, j);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Records the tile in tileScripts shifted by one to undo the border offset, so col and row
    /// must be inner border coordinates (1 to size−2). Jelly is set up only for a level above 0.
    /// </summary>
    protected GameObject createTileBorderNormalWithJelly(int col, int row, int jellyLv)
    {
        GameObject obj = createTileBorderNormal(col, row);

        if (gameModel.BakingConfig.ChocolateCat != null)
        {
            TileBehaviour tile = obj.GetComponent<TileBehaviour>();
            tileScripts[col - 1, row - 1] = tile;

            if (jellyLv > 0)
            {
                tile.InitJelly(true, jellyLv);
            }
        }

        return obj;
    }

    /// <summary>
    /// Must run after base.loadBoard because the cats need tileScripts filled in. The jamjar call
    /// starts the first wave only when the configured in-board count is zero or below.
    /// </summary>
    public override void loadBoard(bool withoutReLoadTiles = false)
    {
        base.loadBoard(withoutReLoadTiles);

        GenNewJamjar(jamjarInBoard);

        GenChocolateCat();
    }

    /// <summary>
    /// A column with a pending indicator gets a jamjar, and its indicator is hidden and removed so
    /// it yields one jamjar only. The Jamjar null check runs first, which keeps the null
    /// currShowIndicators from being read. Other columns get a pooled candy that becomes the
    /// cream/fish variant while numOfFish is below SpawnNum and the SpawnRate roll succeeds.
    /// </summary>
    public override void generateCandyNewGen(int col, int row, float sy)
    {
        if (gameModel.BakingConfig.Jamjar != null && currShowIndicators.ContainsKey(col))
        {
            //Spawn new jamjar
            generateJamjar(ref listCandies, col, row);

            currShowIndicators[col].gameObject.SetActive(false);
            currShowIndicators.Remove(col);
        }
        else
        {
            int candyID = randomCandyId();

            CandyBehaviour candy = PoolController.Instance.retrieveCandyFromPool();
            candy.transform.SetParent(transform);
            candy.transform.localScale = Vector3.one;

            if (gameModel.BakingConfig.Cream != null && numOfFish < gameModel.BakingConfig.Cream.SpawnNum && GameUtils.randomPercent(gameModel.BakingConfig.Cream.SpawnRate))
            {
                initCandyGen(candy, candyID, col, row, sy, true);
                numOfFish++;
            }
            else
            {
                initCandyGen(candy, candyID, col, row, sy);
            }

            listCandies[col][row] = candy.gameObject;
        }
    }

    /// <summary>
    /// Acts only when the jamjarInBoard field is zero or below and a wave remains. It sets the
    /// count to the wave's size, makes sure enough indicators exist, shows them over the wave's
    /// columns, and removes the wave. With no jamjar config, jamjarWaves is null and nothing
    /// happens.
    /// </summary>
    private void GenNewJamjar(int numInBoard)
    {
        if (jamjarInBoard <= 0 && jamjarWaves != null && jamjarWaves.Count > 0)
        {
            jamjarInBoard = jamjarWaves[0].Count;

            CreateDropIndicator(jamjarInBoard);
            ShowIndicator(jamjarWaves[0]);
            currJamjarWave = jamjarWaves[0];

            jamjarWaves.RemoveAt(0);
        }
    }

    /// <summary>
    /// One cat is placed per entry in CatPositions; CatTypes and CatDirection need at least that
    /// many entries.
    /// </summary>
    private void GenChocolateCat()
    {
        if (gameModel.BakingConfig.ChocolateCat != null)
        {
            Vector2 catPosColRow;
            Vector2 catPosColRow2;
            Vector2 catPosColRow3;
            int catType;
            for (int i = 0; i < gameModel.BakingConfig.ChocolateCat.CatPositions.Length; i++)
            {
                catType = gameModel.BakingConfig.ChocolateCat.CatTypes[i];
                catPosColRow = gameModel.BakingConfig.ChocolateCat.CatPositions[i];

                // The far corner depends on size and direction. Vertical cats span (type) columns
                // by (2·type) rows; for example, type 2 at (1,1) facing UP ends at (2,4).
                // Horizontal cats swap the two spans.
                if (gameModel.BakingConfig.ChocolateCat.CatDirection[i] == ChocolateCatCollect.Direction.UP || gameModel.BakingConfig.ChocolateCat.CatDirection[i] == ChocolateCatCollect.Direction.DOWN)
                {
                    catPosColRow2 = new Vector2(catPosColRow.x + (catType - 1), catPosColRow.y + catType * 2 - 1);
                }
                else
                {
                    catPosColRow2 = new Vector2(catPosColRow.x + catType * 2 - 1, catPosColRow.y + (catType - 1));
                }

                // The cat sits at the midpoint of its two corner tiles. A corner outside the board
                // makes getTileScriptWithColRow return null, and the .transform access then
                // throws.
                catPosColRow3 = (getTileScriptWithColRow((int)catPosColRow.x, (int)catPosColRow.y).transform.position + getTileScriptWithColRow((int)catPosColRow2.x, (int)catPosColRow2.y).transform.position) / 2;

                UnityEngine.Object catObj = Resources.Load("prefabs/puzzle/chocolatecat");
                GameObject chocolateCat = Instantiate(catObj) as GameObject;
                chocolateCat.transform.SetParent(tilesTransform);
                chocolateCat.transform.position = catPosColRow3;

                // Types 1–3 set the scale to 0.33, 0.67 and 1; any other type keeps the prefab's
                // scale.
                switch (catType)
                {
                    case 1:
                        chocolateCat.transform.localScale = new Vector3(0.33f, 0.33f);
                        break;

                    case 2:
                        chocolateCat.transform.localScale = new Vector3(0.67f, 0.67f);
                        break;

                    case 3:
                        chocolateCat.transform.localScale = new Vector3(1.0f, 1.0f);
                        break;
                }

                switch (gameModel.BakingConfig.ChocolateCat.CatDirection[i])
                {
                    case ChocolateCatCollect.Direction.UP:
                        chocolateCat.transform.localRotation = Quaternion.Euler(0, 0, 0);
                        break;

                    case ChocolateCatCollect.Direction.DOWN:
                        chocolateCat.transform.localRotation = Quaternion.Euler(0, 0, 180);
                        break;

                    case ChocolateCatCollect.Direction.LEFT:
                        chocolateCat.transform.localRotation = Quaternion.Euler(0, 0, 90);
                        break;

                    case ChocolateCatCollect.Direction.RIGHT:
                        chocolateCat.transform.localRotation = Quaternion.Euler(0, 0, -90);
                        break;
                }

                ChocolateCatBehaviour chocolateCatBehaviour = chocolateCat.GetComponent<ChocolateCatBehaviour>();
                chocolateCatBehaviour.ConnectWithJellies(catPosColRow, catPosColRow2, this);
                chocolateCatBehaviour.CatType = catType;
            }
        }
    }

    /// <summary>
    /// Tops up the pool to at least numJamjar indicators; new indicators are initialised and left
    /// inactive until SetIndicator shows them.
    /// </summary>
    private void CreateDropIndicator(int numJamjar)
    {
        //Generate Jamjar indicators
        if (dropIndicators.Count < numJamjar)
        {
            int numIndicatorToCreate = numJamjar - dropIndicators.Count;
            for (int i = 0; i < numIndicatorToCreate; i++)
            {
                GameObject indicator = Instantiate(Resources.Load("prefabs/puzzle/DropIndicator")) as GameObject;
                indicator.transform.SetParent(transform);
                indicator.GetComponent<SpineAnimationBehaviour>().Init();
                dropIndicators.Add(indicator.GetComponent<SpineAnimationBehaviour>());
                indicator.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Wave position i uses pooled indicator i with the "Legendary" skin, so the pool must already
    /// be at least as long as the wave.
    /// </summary>
    private void ShowIndicator(List<int> jamjarWave)
    {
        for (int i = 0; i < jamjarWave.Count; i++)
        {
            SetIndicator(dropIndicators[i], jamjarWave[i], "Legendary");
        }
    }

    /// <summary>
    /// Puts the indicator one tile height above row 0 of the column. Dictionary.Add throws if that
    /// column already has an indicator, so a wave's columns must be distinct and must not repeat a
    /// column still pending from earlier.
    /// </summary>
    private void SetIndicator(SpineAnimationBehaviour indicator, int col, string skin)
    {
        Vector3 indicatorPos = getBoardPositionWithColRow(col, 0);
        indicatorPos.y += boardTileH;

        indicator.transform.localPosition = indicatorPos;
        indicator.gameObject.SetActive(true);

        indicator.setSkin(skin);

        currShowIndicators.Add(col, indicator);
    }

    /// <summary>
    /// Builds the goal dialog at the origin, scaled by GlobalScale. It fills the Texts at child
    /// paths (0,2) and (0,1,0) and hands the dialog to showGoalBoardProcess with a 3 s duration.
    /// </summary>
    public override void showGoalBoard()
    {
        isFinishShowGoal = false;

        GameObject dialogInstance = Instantiate(Resources.Load("prefabs/puzzle/DialogGoalBoardGift")) as GameObject;
        dialogInstance.transform.localScale = dialogInstance.transform.localScale * gameModel.GlobalScale;
        dialogInstance.transform.position = Vector3.zero;

        Text txt;
        txt = AppManager.SafeGetChildComponent<Text>(dialogInstance.transform, 0, 2);
        txt.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        txt.text = Singleton<GameText>.Instance.TEXT_GOAL_COLLECT_PIECES;

        txt = AppManager.SafeGetChildComponent<Text>(dialogInstance.transform, 0, 1, 0);
        txt.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        txt.text = Singleton<GameText>.Instance.TEXT_GOAL_TITLE;

        StartCoroutine(showGoalBoardProcess(dialogInstance, 3.0f));
    }

    /// <summary>
    /// Resets the more-turn flags, shows the resource HUD, and blocks board touches. It then passes
    /// the still-unmet pieces to the dialog, which is created on first use.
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

        if (dialogMoreTurn == null)
        {
            dialogMoreTurn = AppManager.ShowDialog<DialogMoreTurnBehaviour>("prefabs/puzzle/dialog/DialogMoreTurn");
        }

        dialogMoreTurn.loadMoreTurnCollectReward(getCakeLeft(), this);
    }

    #endregion

    /// <summary>
    /// Any jelly under the cell is hit before the base hit handling; checkHit follows the same
    /// order.
    /// </summary>
    public override void hitObject(IHitable hitable, int col, int row)
    {
        //Hit tile
        checkTileHit(col, row);

        base.hitObject(hitable, col, row);
    }

    public override void checkHit(int col, int row)
    {
        //Hit tile
        checkTileHit(col, row);

        base.checkHit(col, row);
    }

    /// <summary>
    /// Gives null for a cell outside boardColumn × boardRow, so callers must handle null.
    /// </summary>
    public TileBehaviour getTileScriptWithColRow(int col, int row)
    {
        if (col < 0 || col >= boardColumn || row < 0 || row >= boardRow)
        {
            return null;
        }

        return tileScripts[col, row];
    }

    /// <summary>
    /// Does nothing when tileScripts was never built. A blocked object, or one without ISwapable,
    /// shields the tile below it, while an empty cell lets the hit through. Only tiles that have
    /// jelly are hit.
    /// </summary>
    private void checkTileHit(int col, int row)
    {
        if (tileScripts == null)
        {
            return;
        }

        BoardObject boardObject = getBoardObjectWithColRow(col, row);
        if (boardObject != null)
        {
            if (boardObject.GetComponent<ISwapable>() == null || boardObject.isBlock)
            {
                return;
            }
        }

        TileBehaviour tile = getTileScriptWithColRow(col, row);
        if (tile != null && tile.HasJelly)
        {
            tile.hit();
        }
    }
}
