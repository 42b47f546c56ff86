/*
 * Runs a ladybug Spine animation that goes up a level with each hit and, past level 4, flies off
 * the screen and destroys itself. Update dispatches through an action table in which only HIT and
 * FLY have handlers, so NORMAL does nothing per frame. Init must run before Update because it
 * builds the fly targets, the action table and the curve.
 */
using UnityEngine;
using DG.Tweening;
using System;
public class LadyBugBehaviour : SpineAnimationBehaviour {

    private State state;
    private Vector3[] flyPositions;
    private CurvePath curvePath;
    private Action[] actions;
    private int mCurrentLevel;
    private float timecount;

    private enum State
    {
        NORMAL, HIT, FLY, DISCONNECT
    }

    public void Init(int level)
    {
        Init();
        InitFlyPosition();
        InitAction();
        mCurrentLevel = level;
        TrailRenderer tr = GetComponent<TrailRenderer>();
        tr.sortingLayerName = "effect";
        tr.sortingOrder = 102;
        curvePath = new CurvePath();
        switchState(State.NORMAL);
    }

    private void InitFlyPosition()
    {
        int i;
        float width = GameModel.Instance.CameraWidth;
        float height = GameModel.Instance.CameraHeight;
        // Four points one unit outside the camera's corners around the origin, in the order
        // top-left, top-right, bottom-right, bottom-left, so neighbouring entries share an edge.
        flyPositions = new Vector3[4];
        i = 0;
        flyPositions[i] = new Vector3(-width / 2 - 1, height / 2 + 1, 0);
        i++;
        flyPositions[i] = new Vector3(width / 2 + 1, height / 2 + 1, 0);
        i++;
        flyPositions[i] = new Vector3(width / 2 + 1, -height / 2 - 1, 0);
        i++;
        flyPositions[i] = new Vector3(-width / 2 - 1, -height / 2 - 1, 0);
    }

    private void InitAction()
    {
        Array arr = Enum.GetValues(typeof(State));
        actions = new Action[arr.Length];
        foreach (State state in arr)
        {
            switch (state)
            {
                case State.HIT:
                    actions[(int)state] = updateHitState;
                    break;
                case State.FLY:
                    actions[(int)state] = updateFlyState;
                    break;
            }
        }
    }

    public void hit()
    {
        // Hits during FLY are ignored, so the flight is never restarted.
        if(state == State.FLY)
        {
            return;
        }
        // Example: after Init(3), the first hit gives level 4 and plays the hit animation, and the
        // second hit gives 5 and starts the flight.
        mCurrentLevel++;
        if (mCurrentLevel <= 4)
        {
            switchState(State.HIT);
        }
        else
        {
            fly();
        }
    }

    private void free()
    {
        Destroy(gameObject);
    }

    private void fly()
    {
        SoundController.Instance.playSound(29);
        // Reparented to the board and moved to the effect layer at 103, above its own trail at
        // 102.
        transform.SetParent(BoardBehaviours.Instance.transform);
        changeSortingLayer("effect", 103);
        Vector3 firstpoint, lastpoint;

        // Random.Range with ints excludes the max, so index is 0 to 3; index 3 wraps around to
        // entry 0, which gives the left edge.
        int index = UnityEngine.Random.Range(0, flyPositions.Length);
        if (index == flyPositions.Length - 1)
        {
            firstpoint = flyPositions[index];
            lastpoint = flyPositions[0];
        }
        else
        {
            firstpoint = flyPositions[index];
            lastpoint = flyPositions[index + 1];
        }
        
        float minx = Math.Min(firstpoint.x, lastpoint.x), maxx = Math.Max(firstpoint.x, lastpoint.x);
        float miny = Math.Min(firstpoint.y, lastpoint.y), maxy = Math.Max(firstpoint.y, lastpoint.y);
        Vector3 des = Vector3.zero;
        // Consecutive corners share x or y, so the box collapses to a line; for example, index 1
        // fixes x at width/2+1 and picks y between the bottom and top points, a spot beyond the
        // right edge.
        des.x = UnityEngine.Random.Range(minx, maxx);
        des.y = UnityEngine.Random.Range(miny, maxy);
        curvePath.setPoint2(transform.position, des);
        timecount = 0;
        switchState(State.FLY);
    }

    private void switchState(State newstate)
    {
        switch (newstate)
        {
            case State.NORMAL:
                // NORMAL loops the animation named after the level, such as LadyBug3; HIT plays
                // once so updateHitState can wait for its end.
                setAnim("LadyBug" + mCurrentLevel, true, 0);
                resetAnimation(true);
                break;
            case State.HIT:
                SoundController.Instance.playSound(30);
                setAnim("LadyBug_Hit", false, 0);
                resetAnimation(true);
                break;
        }
        state = newstate;
    }

    void Update()
    {
        Action func = actions[(int)state];
        if (func != null)
        {
            func();
        }
    }

    void updateHitState()
    {
        if (IsEndOfAnimation())
        {
            switchState(State.NORMAL);
        }
    }

    void updateFlyState()
    {
        // Halving smoothDeltaTime makes the flight last about two seconds.
        timecount += Time.smoothDeltaTime/2;
        Vector3 des = curvePath.CalculateBezierPoint(timecount);
        Vector3 P1 = des - transform.position;
        // The heading comes from this frame's step; subtracting 90 degrees turns the local up
        // axis, rather than right, along the motion.
        float angle = Mathf.Atan2(P1.y, P1.x) * Mathf.Rad2Deg;
        transform.localRotation = Quaternion.Euler(0, 0, angle - 90);
        transform.position  = des;
        if(timecount >= 1)
        {
            free();
        }
    }
}
