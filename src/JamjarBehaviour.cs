/*
 * Drives a jam jar drop piece that can be frozen in an ice cube and falls through the base drop
 * logic. States map to update methods through an action table. LANDING plays a short DOTween hop,
 * and the landing step waits for that hop before deciding to collect or settle. Collection runs
 * once: it moves the jar along a Bezier curve with a particle effect, then hides it, stops the
 * particles and destroys it half a second later.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using System;

public class JamjarBehaviour : DropBehaviour, ICheckHit, IHitable
{
    private CurvePath curvePath;
    private float timeCount;
    /// <summary>
    /// _isPlayDropAnim stays true during the 0.8 s hop; _isCatchOut lets free run only once even if
    /// both collect and landing call it.
    /// </summary>
    private bool _isPlayDropAnim = false;
    private bool _isCatchOut = false;
    private bool isFirstLanding;
    #region MAIN
    public override void collect()
    {
        free();
    }

    public override bool IsInNormalState()
    {
        // A frozen jar counts as normal only when its ice cube is idle too.
        if (iceCube != null)
        {
            return (state == State.NORMAL || state == State.LANDING) &&
                iceCube.IsInIdleState();
        }
        return state == State.NORMAL || state == State.LANDING;
    }

    protected override void free()
    {
        if (!_isCatchOut)
        {
            _isCatchOut = true;
            // The cast throws InvalidCastException if the board is not a BoardBakingBehaviour.
            var boardjam = (BoardBakingBehaviour)BoardInstance;
            Transform destinationCollect = boardjam.GetDestinatonCollectTransform(mID);
            boardjam.collectReward(mID);
            boardjam.setObjectInList(null, mCol, mRow);
            MonoSingleton<GameInstanceBehaviour>.Instance.switchToRunState();
            // Falls back to gift1Transform when the board returns no destination for this ID.
            if (destinationCollect != null)
            {
                catchOut(destinationCollect.position);
            }
            else
                catchOut(MonoSingleton<GameInstanceBehaviour>.Instance.gift1Transform.position);
        }
    }

    public void hit()
    {
        // Hits only damage the ice cube; a jar without ice ignores them.
        if (iceCube != null)
        {
            iceCube.GetHit();
        }
    }
    #endregion
    #region BASE
    protected override void switchState(State newstate)
    {
        // The state is set before the switch, so updateLandingState sees LANDING at once; every
        // state other than LANDING only changes the value.
        state = newstate;
        switch (newstate)
        {
            case State.LANDING:
                StartCoroutine(DoJamjarDropAnim());
                break;
        }
    }


    IEnumerator DoJamjarDropAnim()
    {
        _isPlayDropAnim = true;
        // Jumps in place with 2 hops of height 0.2 over 0.8 s, the same length as the wait below,
        // so the flag clears as the tween ends.
        var tween = transform.DOJump(transform.position, 0.2f, 2, 0.8f);
        yield return new WaitForSeconds(0.8f);
        _isPlayDropAnim = false;
    }

    private void catchOut(Vector3 des)
    {
        SoundController.Instance.playSound(27);
        curvePath = new CurvePath();
        curvePath.setPoint(transform.position, des);
        // A ParticleSystem must exist among the children, or Play throws.
        GetComponent<SpriteRenderer>().sortingOrder = 1;
        ParticleSystem particle = GetComponentInChildren<ParticleSystem>();
        particle.Play();
        timeCount = 0;
        switchState(State.CATCHOUT);
    }
    #endregion
    #region MONOBEHAVIOUR

    //init action
    protected override void InitAction()
    {
        Array arr = Enum.GetValues(typeof(State));
        actions = new Action[arr.Length];
        foreach (State state in arr)
        {
            switch (state)
            {
                case State.FLYING:
                    actions[(int)state] = updateFlyingState;
                    break;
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
                case State.CROSS:
                    actions[(int)state] = updateCrossState;
                    break;
                case State.SWAP:
                    actions[(int)state] = updateSwapState;
                    break;
                case State.CATCHOUT:
                    actions[(int)state] = updateCatchOutState;
                    break;
            }
        }
    }

    public void Init(int id, int col, int row, bool isGenInBoard)
    {
        InitAction();
        BoardInstance = BoardBehaviours.Instance;
        isCollectable = true;
        mID = id;
        mCol = col;
        mRow = row;
        speed = downSpeed;
        // DOTween.Init runs on each jar's Init; jars placed on the board go straight to NORMAL.
        DOTween.Init();
        if (isGenInBoard)
        {
            switchState(State.NORMAL);
        }
    }

    public override void InitGen(int id, int col, int row, string skin, Vector3 position)
    {
        // Calls an Init overload that takes a skin string, not the four-argument one above, then
        // falls toward position in GEN.
        Init(id, col, row, skin);
        mDestinationPosition = position;
        isFirstLanding = true;
        switchState(State.GEN);
    }


    #endregion
    #region UPDATE

    protected override void updateLandingState()
    {
        // Nothing happens until the hop finishes; then -2 collects the jar, and any other value
        // returns it to NORMAL and re-checks for a fall in the same frame.
        if (!_isPlayDropAnim)
        {
            tempRow = getRowCandyCanMoveDown();
            if (tempRow == -2)
            {
                free();
            }
            else
            {
                switchState(State.NORMAL);
            }
            updateNormalState();
        }
    }
    protected void updateCatchOutState()
    {
        // Once timeCount passes 1, the arrival branch runs a single time, because setting
        // timeCount to 10 stops it from matching again.
        if (timeCount >= 1 && timeCount < 10)
        {
            SoundController.Instance.playSound(25);
            BoardInstance.updateRewardText();
            StartCoroutine(WaitParticle());
            timeCount = 10;
        }
        else
        {
            CatchOutSpeed += 0.5f * Time.smoothDeltaTime;
            timeCount += CatchOutSpeed * Time.smoothDeltaTime;
            transform.position = curvePath.CalculateBezierPoint(timeCount);
        }
    }

    private IEnumerator WaitParticle()
    {
        GetComponent<SpriteRenderer>().enabled = false;
        ParticleSystem particle = GetComponentInChildren<ParticleSystem>();
        // Stop halts emission while particles already emitted play out during the 0.5 s wait
        // before the jar is destroyed.
        particle.Stop();
        yield return new WaitForSeconds(0.5f);
        Destroy(this.gameObject);
    }
    
    protected override void updateFlyingState()
    {
        // Here timeCount is a delay countdown in deltaTime before the jar moves at flyingSpeed;
        // catchOut later resets it to 0 for the curve.
        timeCount -= Time.deltaTime;
        if (timeCount > 0)
        {
            return;
        }
        if (transform.localPosition != mDestinationPosition)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, mDestinationPosition, flyingSpeed * Time.smoothDeltaTime);
        }
        else
        {
            switchState(State.LANDING);
        }
    }

    protected override void updateNormalState()
    {
        // Frozen or blocking jars never start a fall or a cross move.
        if (!isBlock && iceCube == null)
        {
            base.updateNormalState();
        }
    }

    public override void cross(int col, int row, Vector3 crossposition)
    {
        if (!isBlock && iceCube == null)
        {
            base.cross(col, row, crossposition);
        }
    }
    #endregion
}
