/*
 * Multi-level rock obstacle that loses one level per special hit. It plays a crack animation
 * between levels and a break animation at zero before leaving the board. Both animations run in
 * coroutines that poll IsEndOfAnimation. The hit coroutine then returns to NORMAL, while the break
 * coroutine clears the board entries and destroys the rock.
 */
using UnityEngine;
using System.Collections;

public class RockBehaviour : BoardObject, ISpecialHitable
{
    private int _currLevel;
    private State  _state;
    private BoardBehaviours _boardInstance;
     
    private enum State
    {
        NORMAL,
        HIT,
        BREAK
    }
     
    public void Init(int id, int col, int row, int level)
    {
        base.Init();
        isBlock = true;
        _boardInstance = BoardBehaviours.Instance;
        mID = id;
        mCol = col;
        mRow = row;
        _currLevel = level;
        SwitchState(State.NORMAL);
        PlayIdleAnim();
    }
 
    public void SpecialHit()
    {
        // The level is clamped to 0..100, so extra hits cannot push it below zero. Level 3 drops
        // to 2 and plays HIT; level 1 drops to 0 and plays BREAK.
        _currLevel = Mathf.Clamp(_currLevel - 1, 0, 100);
        if (_currLevel <= 0 ) SwitchState(State.BREAK);
        else SwitchState(State.HIT);
    }
 
    public override bool IsInNormalState()
    {
        return _state == State.NORMAL;
    }
 
    private void SwitchState(State state)
    {
        switch (state)
        {
            case State.NORMAL: break;
            case State.HIT: StartCoroutine(PlayHitAnim()); break;
            case State.BREAK: StartCoroutine(Break());break;
        }
        _state = state;
    }
     
    private void PlayIdleAnim()
    {
        // Levels map inversely to the art: level 3 shows Rock1 and level 1 shows Rock3. Any other
        // level sets no animation.
        switch (_currLevel)
        {
            case 1:
                setAnim("Rock3", true);
                break; 
            case 2: 
                setAnim("Rock2", true);
                break; 
            case 3: 
                setAnim("Rock1", true);
                break;
        }
        resetAnimation(false);
    }
   
    private IEnumerator PlayHitAnim()
    {
        Singleton<SoundController>.Instance.playSound(SoundID.ROCK_HIT);
        // Uses the level after the decrement, so 3 to 2 plays Rock1_2 and 2 to 1 plays Rock2_3.
        switch (_currLevel)
        {
            case 2:
                setAnim("Rock1_2", false);
                break; 
            case 1: 
                setAnim("Rock2_3", false);
                break;
             
        }
         resetAnimation();
        while (!IsEndOfAnimation())
        {
              
            yield return null;
        }
 
        SwitchState(State.NORMAL);
    }
     
    private IEnumerator Break()
    {
        Singleton<SoundController>.Instance.playSound(SoundID.ROCK_BREAK);
        setAnim("Rock4", false);
        resetAnimation();
        while (!IsEndOfAnimation())
        {
            yield return null;
        }
        // Clears the grid cell and the cross lookup before destroying, so the board no longer
        // refers to this rock.
        _boardInstance.setObjectInList(null, mCol, mRow);
        _boardInstance.removeBoardObjectFromCross(this);
        Destroy(gameObject);
    }
}
