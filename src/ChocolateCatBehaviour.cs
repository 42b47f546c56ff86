/*
 * Runs a reward cat that sits over a block of jelly tiles and flies to a collect point once every
 * covered jelly is gone. ConnectWithJellies records the jelly tiles in an inclusive column/row
 * rectangle and gives each tile a link back to the cat. Tiles report through DestroyCover when
 * their jelly clears. When the last covered jelly is removed, CatchOut claims reward 16 and Update
 * moves the cat along a curve for about one second before it refreshes the board and destroys
 * itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChocolateCatBehaviour : MonoBehaviour {

    private BoardBakingBehaviour _board;

    public int CatType;

    private CurvePath curvePath;
    private float timeCount;

    private bool isCatchOut;

    public List<TileBehaviour> CoverJellies;
	
	void Update () {
	    if (isCatchOut)
            updateCatchOut();
	}

    /// <summary>
    /// The loop bounds are truncated to integers and both ends are included. For example, a begin
    /// of (2,3) and an end of (3,4) visit four tiles.
    /// </summary>
    public void ConnectWithJellies(Vector2 beginTile, Vector3 endTile, BoardBakingBehaviour board)
    {
        _board = board;
        CoverJellies= new List<TileBehaviour>();
        for (int i = (int) beginTile.x; i <= (int) endTile.x; i++)
        {
            for (int j = (int) beginTile.y; j <= (int) endTile.y; j++)
            {
                TileBehaviour tileBehaviour = _board.getTileScriptWithColRow(i, j);

                ConnectJelly(tileBehaviour);
            }
        }
    }

    /// <summary>
    /// Tiles without jelly are ignored, and adding the same tile twice has no effect.
    /// </summary>
    private void ConnectJelly(TileBehaviour tile)
    {
        if (tile.HasJelly && !CoverJellies.Contains(tile))
        {
            CoverJellies.Add(tile);
            tile.ChocolateCat = this;
        }
    }

    /// <summary>
    /// The call is ignored unless the tile is covered by this cat and its jelly has already been
    /// cleared.
    /// </summary>
    public void DestroyCover(TileBehaviour tile)
    {
        if (CoverJellies.Contains(tile) && !tile.HasJelly)
        {
            CoverJellies.Remove(tile);
            tile.ChocolateCat = null;
            if (CanCatchOut())
            {
                CatchOut();
            }
        }
    }

    /// <summary>
    /// Also true for an empty list, though in that case CatchOut only runs through DestroyCover or
    /// a direct call.
    /// </summary>
    private bool CanCatchOut()
    {
        return CoverJellies.Count <= 0;
    }

    /// <summary>
    /// If no destination transform exists for reward 16, nothing changes and the cat stays in
    /// place. Otherwise the reward is counted at once, before the flight starts.
    /// </summary>
    public void CatchOut()
    {
        timeCount = 0.0f;

        Transform t = _board.GetDestinatonCollectTransform(16);
        if (t != null)
        {
            SoundController.Instance.playSound(27, false);
            var trail = GetComponentInChildren<TrailRenderer>();
            trail.enabled = true;
            trail.sortingLayerName = "candy";
            trail.sortingOrder = 101;

            curvePath = new CurvePath();
            curvePath.setPoint(transform.position, t.position);
            
            transform.GetComponent<SpriteRenderer>().sortingLayerName = "candy";
            transform.GetComponent<SpriteRenderer>().sortingOrder = 1;
            transform.localRotation = Quaternion.Euler(0, 0, 0);
            _board.collectReward(16);
            isCatchOut = true;
        }
    }

    private void updateCatchOut()
    {
        // timeCount goes from 0 to 1 and is used as the curve parameter, so the flight lasts about
        // one second of smoothed frame time.
        if (timeCount >= 1.0f)
        {
            SoundController.Instance.playSound(25, false);
            _board.updateRewardText();
            _board.checkEndGame();
            Destroy(gameObject);
        }
        else
        {
            timeCount += Time.smoothDeltaTime;
            Vector3 p = curvePath.CalculateBezierPoint(timeCount);
            transform.position = p;

            // Every cat type except type 1 shrinks once timeCount reaches 0.2. Its scale drops by
            // 0.01 times (CatType - 1) each frame and stops at 0.33. For example, type 3 starting
            // at scale 1.0 loses 0.02 per frame and reaches 0.33 after about 34 frames.
            if (CatType != 1)
            {
                if (timeCount >= 0.2f)
                {
                    float minScale = 0.33f;
                    if (transform.localScale.x > minScale)
                    {
                        float toScale = transform.localScale.x - 0.01f * (CatType - 1);
                        if (toScale < minScale)
                            toScale = minScale;
                        transform.localScale = new Vector3(toScale, toScale);
                    }
                }
            }
        }
    }
}
