/*
 * Adds an ice layer to a board object: it parents itself there, marks the object blocked, maps a
 * tile type to levels 1 to 6 and loops the matching idle animation. Each GetHit while idle lowers
 * the level by one and plays a one-shot crack animation. A coroutine waits for that animation to
 * end, then returns to idle, or at level zero calls Destroy, which releases the parent. Hits that
 * arrive while the crack plays are ignored through _status.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IceCubeBehaviour : MonoBehaviour
{
    BoardObject _parent;
    SpineAnimationBehaviour _iceCubeSpine;

    int _level = 0;
    enum Status
    {
        IDLE,
        HITTING
	}
    Status _status = Status.IDLE;

	private void Awake()
	{
        _iceCubeSpine = GetComponent<SpineAnimationBehaviour>();
	}

	public bool IsInIdleState()
    {
        return _status == Status.IDLE;
    }

    public void InitIceCube(BoardObject parent, int lv)
    {
        _iceCubeSpine.Init();

        _parent = parent;
        // The parent is blocked before the level is known; an unrecognised tile type then sets
        // level 0 and unblocks it, and PlayIdleAnim has no case 0, so no idle animation starts.
        _parent.isBlock = true;
        _parent.iceCube = this;
        transform.SetParent(_parent.transform);
        transform.localPosition = Vector3.zero;

        if (lv == GameModel.Instance.TILE_TYPE_ICE_CUBE_LV1)
            _level = 1;
        else if (lv == GameModel.Instance.TILE_TYPE_ICE_CUBE_LV2)
            _level = 2;
        else if (lv == GameModel.Instance.TILE_TYPE_ICE_CUBE_LV3)
            _level = 3;
        else if (lv == GameModel.Instance.TILE_TYPE_ICE_CUBE_LV4)
            _level = 4;
        else if (lv == GameModel.Instance.TILE_TYPE_ICE_CUBE_LV5)
            _level = 5;
		else if (lv == GameModel.Instance.TILE_TYPE_ICE_CUBE_LV6)
			_level = 6;
		else
		{
			_level = 0;
			parent.isBlock = false;
		}

		PlayIdleAnim();
    }

    void PlayIdleAnim()
    {
        _status = Status.IDLE;

        switch (_level)
        {
            case 1:
                _iceCubeSpine.setAnim("ice1", true);
                break;
            case 2:
                _iceCubeSpine.setAnim("ice2", true);
                break;
            case 3:
                _iceCubeSpine.setAnim("ice3", true);
                break;
            case 4:
                _iceCubeSpine.setAnim("ice4", true);
                break;
            case 5:
                _iceCubeSpine.setAnim("ice5", true);
                break;
			case 6:
				_iceCubeSpine.setAnim("ice6", true);
				break;
		}
    }

    void PlayHitAnim()
    {
        _status = Status.HITTING;
        Singleton<SoundController>.Instance.playSound(93);

        switch (_level)
        {
            case 0:
                // GetHit lowers the level before this switch, so each case plays the step down to
                // the new level; for example a hit at level 2 leaves _level at 1 and plays
                // "ice2_1".
                _iceCubeSpine.setAnim("ice1_0", false);
                break;
            case 1:
                _iceCubeSpine.setAnim("ice2_1", false);
                break;
            case 2:
                _iceCubeSpine.setAnim("ice3_2", false);
                break;
            case 3:
                _iceCubeSpine.setAnim("ice4_3", false);
                break;
            case 4:
                _iceCubeSpine.setAnim("ice5_4", false);
                break;
			case 5:
				_iceCubeSpine.setAnim("ice6_5", false);
				break;
		}

        StartCoroutine(WaitHittingAnim());
    }

    IEnumerator WaitHittingAnim()
    {
        yield return new WaitUntil(() => _iceCubeSpine.IsEndOfAnimation());

        // A level of zero here means the last layer was just cracked.
        if (_level > 0)
            PlayIdleAnim();
        else
            Destroy();
    }

    public void GetHit()
    {
        // Decrease level only when in IDLE state.
        if (_level > 0 && _status == Status.IDLE)
        {
            _level--;
            PlayHitAnim();
        }
    }

    public void Destroy()
    {
        // This is an exact type comparison, so a subclass of CupcakeBehaviour takes the else
        // branch. A cupcake parent stays blocked and stays on the board, while any other parent is
        // unblocked and removed from the cross.
        if (_parent.GetType() == typeof(CupcakeBehaviour))
        {
            _parent.isBlock = true;
        }
        else
        {
            _parent.isBlock = false;
            BoardBehaviours.Instance.removeBoardObjectFromCross(_parent);
        }

        _parent.iceCube = null;
        // Destroy(gameObject) calls Unity's Object.Destroy overload that takes an object, not this
        // parameterless method.
        Destroy(gameObject);
    }
}
