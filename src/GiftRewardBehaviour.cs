/*
 * Runs a clickable gift through appear, idle and explode animations, whose names are built by
 * adding a suffix to a base name, and reveals a reward sprite on a child renderer. InitNew must
 * run first, because it fetches that renderer and enters APPEAR. Update moves APPEAR to IDLE and
 * EXPLODE to DISCONNECT once IsEndOfAnimation reports true. OnMouseDown moves APPEAR or IDLE to
 * EXPLODE, and any later click marks the gift as received.
 */
using UnityEngine;

public class GiftRewardBehaviour : SpineAnimationBehaviour
{
    int mID;
    string mAnim;
    int mCatID;

    bool endOfReceive = false;

    SpriteRenderer childRenderer;

    enum State
    {
        APPEAR,
        IDLE,
        EXPLODE,
        DISCONNECT
    }

    /// <summary>
    /// DISCONNECT has no case in switchState, so entering it only records the state and leaves the
    /// explode animation as it is.
    /// </summary>
    State state;

    public bool IsEndOfReceiveGift()
    {
        return endOfReceive;
    }

    void switchState(State newstate)
    {
        switch (newstate)
        {
            case State.APPEAR:
                setAnim(mAnim + "_appear", false, 0);
                resetAnimation();
                break;
            case State.IDLE:
                setAnim(mAnim + "_idle");
                resetAnimation();
                break;
            case State.EXPLODE:
                childRenderer.enabled = true;
                setAnim(mAnim + "_explode", false, 0);
                resetAnimation();
                break;
        }

        state = newstate;
    }

    public void InitNew(int id, string anim, int catid, Sprite reward)
    {
        // The child lookup runs only on the first InitNew and expects the first child to carry a
        // SpriteRenderer; later calls reuse that renderer.
        if (!isInited)
        {
            Init();
            childRenderer = transform.GetChild(0).GetComponent<SpriteRenderer>();
        }

        mID = id;
        mAnim = anim;
        mCatID = catid;
        childRenderer.sprite = reward;

        childRenderer.enabled = false;
        endOfReceive = false;

        resetAnimation();

        switchState(State.APPEAR);
    }

    void OnMouseDown()
    {
        if (state == State.APPEAR || state == State.IDLE)
        {
            switchState(State.EXPLODE);
        }
        else
        {
            // A click in EXPLODE or DISCONNECT hides the reward and sets the flag that
            // IsEndOfReceiveGift returns.
            childRenderer.enabled = false;
            endOfReceive = true;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (state == State.APPEAR)
        {
            if (IsEndOfAnimation())
            {
                switchState(State.IDLE);
            }
        }
        else if (state == State.EXPLODE)
        {
            if (IsEndOfAnimation())
            {
                switchState(State.DISCONNECT);
            }
        }
    }
}
