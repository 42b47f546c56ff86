using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Drives one candy piece on the board as a per-state machine: Update runs the handler for the
/// current State each frame, and public calls from the board (hit, cross, swap, shuffle, explode,
/// unify and so on) change position targets and switch states. Pieces are reused through pools, so
/// Init resets per-use fields while one-time setup happens only on first use.
/// </summary>
public class CandyBehaviour : BoardObject, IHitable, ICrossable, IDownable, ISwapable
{
    /// <summary>
    /// Counts both NORMAL and LANDING as settled; a candy inside an ice cube also needs the ice
    /// cube to be idle.
    /// </summary>
    public override bool IsInNormalState()
    {
        return (!(this.iceCube != null)) ? (this.state == CandyBehaviour.State.NORMAL || this.state == CandyBehaviour.State.LANDING) : (this.state == CandyBehaviour.State.NORMAL || this.state == CandyBehaviour.State.LANDING) && this.iceCube.IsInIdleState();
    }

    public override bool IsInWaitExplodeState()
    {
        return this.state == CandyBehaviour.State.WAITEXPLODE;
    }

    /// <summary>
    /// Compares the live id, column, row and power with the snapshot taken by setSelfParam, so a
    /// true result means something changed since that call.
    /// </summary>
    public bool IsCandyPropertyChange()
    {
        return this.mID != this.mCurrentParam.id || this.mCol != this.mCurrentParam.col || this.mRow != this.mCurrentParam.row || this.mPow != this.mCurrentParam.pow;
    }

    /// <summary>
    /// Same comparison as IsCandyPropertyChange, but against the snapshot taken by setComboParam.
    /// </summary>
    public bool IsCandyComboParamChange()
    {
        return this.mID != this.mComboParam.id || this.mCol != this.mComboParam.col || this.mRow != this.mComboParam.row || this.mPow != this.mComboParam.pow;
    }

    public string getCurrentSkin()
    {
        return this.currentSkin;
    }

    public string getState()
    {
        return this.state.ToString();
    }

    /// <summary>
    /// An ice cube takes the hit first and shields the candy; otherwise the current game mode picks
    /// how the candy reacts.
    /// </summary>
    public void hit()
    {
        if (this.iceCube != null)
        {
            this.iceCube.GetHit();
        }
        else if (GameModel.Instance.currentMode == EGameMode.BAKING)
        {
            this.bakingModeHit();
        }
        else
        {
            this.normalModeHit();
        }
    }

    /// <summary>
    /// A blocked candy only loses its blocker; a powered candy (mPow above 1) is handed to the
    /// board to explode; a plain candy leaves the board list and either flies to the fish target or
    /// is knocked off with a 50/50 choice of side.
    /// </summary>
    private void normalModeHit()
    {
        if (this.isBlock)
        {
            this.unblock();
        }
        else if (this.mPow > 1)
        {
            this.BoardInstance.explodeCandy(this, this.mID, this.mCol, this.mRow, 0);
        }
        else
        {
            // Removal from the board list happens before any animation starts.
            this.BoardInstance.removeCandyFromList(this);
            if (this.isfish)
            {
                this.normalCatchOut();
            }
            else if (GameUtils.randomPercent(50f))
            {
                this.knockouttoright();
            }
            else
            {
                this.knockouttoleft();
            }
        }
    }

    /// <summary>
    /// Same order as normalModeHit, except a plain candy flies to the collect target the board
    /// returns for its id; with no target it is knocked off instead.
    /// </summary>
    private void bakingModeHit()
    {
        if (this.isBlock)
        {
            this.unblock();
        }
        else if (this.mPow > 1)
        {
            this.BoardInstance.explodeCandy(this, this.mID, this.mCol, this.mRow, 0);
        }
        else
        {
            this.BoardInstance.removeCandyFromList(this);
            // getCandyID returns 13 for fish, so fish and ordinary candies can have different
            // targets.
            Transform destinatonCollectTransform = this.BoardInstance.GetDestinatonCollectTransform(this.getCandyID());
            if (destinatonCollectTransform != null)
            {
                this.bakingCatchOut(destinatonCollectTransform);
            }
            else if (GameUtils.randomPercent(50f))
            {
                this.knockouttoright();
            }
            else
            {
                this.knockouttoleft();
            }
        }
    }

    /// <summary>
    /// Moves the candy along a crossing to a new cell. The board list is updated while mCol and
    /// mRow still hold the old cell, because the call takes both the old and the new coordinates.
    /// </summary>
    public void cross(int col, int row, Vector3 crossposition)
    {
        this.BoardInstance.updateObjectInList(this.mCol, this.mRow, col, row);
        this.mCol = col;
        this.mRow = row;
        this.mDestinationPosition = crossposition;
        this.switchState(CandyBehaviour.State.CROSS);
    }

    /// <summary>
    /// Every state change through here resets the animation, cancels the pending random-action and
    /// return-idle invokes, starts the state's animation, and reapplies the skin for the current
    /// power before the new state is stored.
    /// </summary>
    protected virtual void switchState(CandyBehaviour.State newstate)
    {
        // Calls to switchState should go through this reset; the methods that set state directly
        // keep the animation already playing.
        this.resetAnimation(true);
        base.CancelInvoke("InvokeRandomAction");
        base.CancelInvoke("InvokeReturnIdle");
        switch (newstate)
        {
            case CandyBehaviour.State.FLYING:
                this.setAnim("collect", false, 0f);
                break;
            case CandyBehaviour.State.GEN:
                this.setAnim("idle", false, 0f);
                break;
            case CandyBehaviour.State.NORMAL:
                this.setAnim("idle", true, 0f);
                break;
            case CandyBehaviour.State.EXPLODE:
                this.setAnim("idle", false, 0f);
                break;
            case CandyBehaviour.State.SPECIALDISAPPEAR:
                this.setAnim("idle", false, 0f);
                break;
            case CandyBehaviour.State.MOVEDOWN:
                this.setAnim("fall", true, 0f);
                break;
            case CandyBehaviour.State.CROSS:
                this.setAnim("idle", true, 0f);
                break;
            case CandyBehaviour.State.LANDING:
                this.setAnim("landing", false, 0f);
                break;
            case CandyBehaviour.State.CATCHOUT:
                this.setAnim("collect", true, 0f);
                break;
            case CandyBehaviour.State.SCALE:
                this.setAnim("idle", true, 0f);
                break;
            case CandyBehaviour.State.KNOCKOUT:
                this.setAnim("falloutboard", true, 0f);
                break;
            default:
                this.setAnim("idle", true, 0f);
                break;
        }
        // resetSkin runs after setAnim so the power or fish skin is applied on top of the new
        // animation.
        this.resetSkin();
        this.state = newstate;
    }

    /// <summary>
    /// Stores id, column, row and power for later comparison by IsCandyPropertyChange.
    /// </summary>
    public void setSelfParam()
    {
        this.mCurrentParam = new CandyParam(this.mID, this.mCol, this.mRow, this.mPow);
    }

    public void setComboParam()
    {
        this.mComboParam = new CandyParam(this.mID, this.mCol, this.mRow, this.mPow);
    }

    /// <summary>
    /// Sets state directly rather than through switchState, so the running animation is not reset
    /// and no invokes are cancelled; only the skin is reapplied.
    /// </summary>
    public void swap(int col, int row, Vector3 swapposition)
    {
        this.mCol = col;
        this.mRow = row;
        this.mDestinationPosition = swapposition;
        this.state = CandyBehaviour.State.SWAP;
        this.resetSkin();
    }

    /// <summary>
    /// Starts a fall to a lower cell, updating the board list from the old cell to the new one
    /// before overwriting mCol and mRow.
    /// </summary>
    protected virtual void down(int col, int row, Vector3 downposition)
    {
        this.BoardInstance.updateObjectInList(this.mCol, this.mRow, col, row);
        this.mCol = col;
        this.mRow = row;
        this.mDestinationPosition = downposition;
        this.switchState(CandyBehaviour.State.MOVEDOWN);
    }

    /// <summary>
    /// Sets the state directly; WAITEXPLODE has no handler, so the candy sits still until another
    /// call moves it on.
    /// </summary>
    public void waitExplode()
    {
        this.state = CandyBehaviour.State.WAITEXPLODE;
    }

    /// <summary>
    /// timecount becomes the explode countdown that updateExplodeState decrements.
    /// </summary>
    public void explode()
    {
        this.timecount = this.timeanimexplode;
        this.switchState(CandyBehaviour.State.EXPLODE);
    }

    public void disappearSpecial()
    {
        this.timecount = this.timeanimexplode;
        this.switchState(CandyBehaviour.State.SPECIALDISAPPEAR);
    }

    /// <summary>
    /// The piece is drawn above the board while it flies off. The impulse is 300 to 500 on each
    /// axis, to the right and upward.
    /// </summary>
    public void knockouttoright()
    {
        this.changeSortingOrder(100);
        Vector2 knockForce = Vector2.zero;
        knockForce.x = UnityEngine.Random.Range(300f, 500f);
        knockForce.y = UnityEngine.Random.Range(300f, 500f);
        this.knockout(knockForce);
    }

    /// <summary>
    /// Mirror of knockouttoright with a negative x impulse.
    /// </summary>
    public void knockouttoleft()
    {
        this.changeSortingOrder(100);
        Vector2 knockForce = Vector2.zero;
        knockForce.x = -UnityEngine.Random.Range(300f, 500f);
        knockForce.y = UnityEngine.Random.Range(300f, 500f);
        this.knockout(knockForce);
    }

    /// <summary>
    /// Turning off isKinematic hands the piece to 2D physics so the impulse and gravity move it;
    /// updateKnockOutState sets it back before pooling.
    /// </summary>
    private void knockout(Vector2 knockForce)
    {
        Rigidbody2D component = base.GetComponent<Rigidbody2D>();
        component.isKinematic = false;
        component.AddForce(knockForce);
        this.UpdateMission(this.mID, this.mPow);
        this.switchState(CandyBehaviour.State.KNOCKOUT);
    }

    /// <summary>
    /// The candy slides to position and is pooled when it arrives, in updateUnifyState.
    /// </summary>
    public void unify(Vector3 position)
    {
        this.mDestinationPosition = position;
        this.state = CandyBehaviour.State.UNIFY;
    }

    /// <summary>
    /// Clears animation track 0 and plays the non-looping fall-out animation. When it completes,
    /// the callback raises IsCompletedWaitingForUnify and updateWaitUnifyState hides the piece.
    /// Unlike waitunifynormal, this also calls ResetAll.
    /// </summary>
    public void waitunifyspecial()
    {
        this.skeletonAnimation.AnimationState.SetEmptyAnimation(0, 0f);
        this.setAnim("falloutboard", false, 0f);
        this.resetSkin();
        this.ResetAll();
        this.IsCompletedWaitingForUnify = false;
        this.onCompleteAnim = delegate ()
        {
            this.IsCompletedWaitingForUnify = true;
        };
        this.state = CandyBehaviour.State.WAITUNIFY;
    }

    /// <summary>
    /// Same as waitunifyspecial without the ResetAll call.
    /// </summary>
    public void waitunifynormal()
    {
        this.skeletonAnimation.AnimationState.SetEmptyAnimation(0, 0f);
        this.setAnim("falloutboard", false, 0f);
        this.resetSkin();
        this.IsCompletedWaitingForUnify = false;
        this.onCompleteAnim = delegate ()
        {
            this.IsCompletedWaitingForUnify = true;
        };
        this.state = CandyBehaviour.State.WAITUNIFY;
    }

    /// <summary>
    /// Sets the new power before switchState so resetSkin picks the matching special skin.
    /// </summary>
    public void reveal(int specialpow)
    {
        this.mPow = specialpow;
        this.switchState(CandyBehaviour.State.NORMAL);
        this.UpdateSpecialItemMission(this.mID, this.mPow);
    }

    /// <summary>
    /// Fish catch path: collects reward 1, raises the sort order, and sets up a curve from the
    /// current world position to the fish transform. The piece shakes for a random 0 to 0.5 seconds
    /// (timeScale) in the SCALE state, then follows the curve in CATCHOUT.
    /// </summary>
    public void normalCatchOut()
    {
        this.BoardInstance.collectReward(1);
        this.changeSortingOrder(102);
        this.mDestinationPosition = MonoSingleton<GameInstanceBehaviour>.Instance.fishTransform.position;
        // timecount is reused here as the curve parameter, which updateCatchOutState advances from
        // 0 to 1.
        this.timecount = 0f;
        this.curvePath.setPoint2(base.transform.position, this.mDestinationPosition);
        ParticleSystem componentInChildren = base.GetComponentInChildren<ParticleSystem>();
        this.SetParticleColor(componentInChildren);
        componentInChildren.Play();
        this.UpdateMission(this.mID, this.mPow);
        this.timeScale = UnityEngine.Random.Range(0f, 0.5f);
        base.transform.DOShakeRotation(this.timeScale, Vector3.forward * 20f, 10, 90f, true);
        this.switchState(CandyBehaviour.State.SCALE);
    }

    /// <summary>
    /// Tints the trail particles by candy id 0 to 5 from fixed hex colours; any other id gets
    /// white.
    /// </summary>
    private void SetParticleColor(ParticleSystem particle)
    {
        // The main module is a struct view onto the particle system, so setting startColor through
        // the local copy still changes the system.
        var mainModule = particle.main;
        switch (this.mID)
        {
            case 0:
                mainModule.startColor = new ParticleSystem.MinMaxGradient(GameUtils.ConvertHexToColor("00c0ff"));
                break;
            case 1:
                mainModule.startColor = new ParticleSystem.MinMaxGradient(GameUtils.ConvertHexToColor("00e201"));
                break;
            case 2:
                mainModule.startColor = new ParticleSystem.MinMaxGradient(GameUtils.ConvertHexToColor("ff7500"));
                break;
            case 3:
                mainModule.startColor = new ParticleSystem.MinMaxGradient(GameUtils.ConvertHexToColor("fd2d56"));
                break;
            case 4:
                mainModule.startColor = new ParticleSystem.MinMaxGradient(GameUtils.ConvertHexToColor("ffa6b8"));
                break;
            case 5:
                mainModule.startColor = new ParticleSystem.MinMaxGradient(GameUtils.ConvertHexToColor("ffce00"));
                break;
            default:
                mainModule.startColor = new ParticleSystem.MinMaxGradient(Color.white);
                break;
        }
    }

    /// <summary>
    /// Fish report 13 no matter which colour id they carry; otherwise the colour id is returned.
    /// </summary>
    public int getCandyID()
    {
        if (this.isfish)
        {
            return 13;
        }
        return this.mID;
    }

    /// <summary>
    /// Baking-mode catch path: it mirrors normalCatchOut but collects the candy's own id (13 for
    /// fish), uses setPoint instead of setPoint2 for the curve, and keeps the target's SoundPlayer,
    /// if any, so arrival can play its sound.
    /// </summary>
    public void bakingCatchOut(Transform desTransform)
    {
        if (this.isfish)
        {
            this.BoardInstance.collectReward(13);
        }
        else
        {
            this.BoardInstance.collectReward(this.mID);
        }
        this.changeSortingOrder(102);
        this.mDestinationPosition = desTransform.position;
        this.timecount = 0f;
        this.curvePath.setPoint(base.transform.position, this.mDestinationPosition);
        ParticleSystem componentInChildren = base.GetComponentInChildren<ParticleSystem>();
        this.SetParticleColor(componentInChildren);
        componentInChildren.Play();
        this.timeScale = UnityEngine.Random.Range(0f, 0.5f);
        base.transform.DOShakeRotation(this.timeScale, Vector3.forward * 20f, 10, 90f, true);
        // target stays null when the destination has no SoundPlayer, which turns off both the
        // distance check and the sound in updateCatchOutState.
        if (desTransform.GetComponent<SoundPlayer>() != null)
        {
            this.target = desTransform.GetComponent<SoundPlayer>();
        }
        else
        {
            this.target = null;
        }
        this.switchState(CandyBehaviour.State.SCALE);
    }

    /// <summary>
    /// Plays the named hint animation looped, then reapplies the skin so special candies keep their
    /// look.
    /// </summary>
    public void hint(string animname)
    {
        this.resetAnimation(true);
        this.setAnim(animname, true, 0f);
        this.resetSkin();
    }

    public void normalize()
    {
        this.resetAnimation(true);
        this.setAnim("idle", true, 0f);
        this.resetSkin();
    }

    /// <summary>
    /// First phase of a shuffle: the candy moves in world space to des and stays there.
    /// backToPosition starts the second phase.
    /// </summary>
    public void shuffle(int newcol, int newrow, Vector3 des)
    {
        this.mDestinationPosition = des;
        this.mCol = newcol;
        this.mRow = newrow;
        this.reachShuffleDestination = false;
        this.backToPositionAfterShuffle = false;
        this.state = CandyBehaviour.State.SHUFFLE;
    }

    /// <summary>
    /// Second phase of a shuffle; here the destination is a local position, since
    /// updateShuffleState moves localPosition in this phase.
    /// </summary>
    public void backToPosition(Vector3 localposition)
    {
        this.mDestinationPosition = localposition;
        this.backToPositionAfterShuffle = true;
        this.state = CandyBehaviour.State.SHUFFLE;
    }

    /// <summary>
    /// Marks the candy as covered by the given blocker; while isBlock is set, updateNormalState
    /// never lets it fall.
    /// </summary>
    public void block(SpineAnimationBehaviour bento)
    {
        this.isBlock = true;
        this.isUnblocking = false;
        this.mBlocker = bento;
    }

    /// <summary>
    /// Does nothing while the candy is iced or after an unblock has already finished (isUnblocking
    /// is set at the end of the coroutine). Otherwise it plays the break sound and animation,
    /// removes the candy from the board's cross handling, and lets the coroutine finish the job.
    /// </summary>
    public void unblock()
    {
        if (this.isUnblocking || this.iceCube != null)
        {
            return;
        }
        Singleton<SoundController>.Instance.playSound(35, false);
        this.mBlocker.setAnim("Bento_break", false, 0f);
        base.StartCoroutine(this.destroyBlockAnimProcess(this.mBlocker));
        BoardBehaviours.Instance.removeBoardObjectFromCross(this);
    }

    /// <summary>
    /// Waits until the break animation reports completion or the blocker object is gone, then frees
    /// the candy and destroys the blocker. If the game is in START and some cross candy still needs
    /// filling, the game switches to its cross state.
    /// </summary>
    private IEnumerator destroyBlockAnimProcess(SpineAnimationBehaviour blocker)
    {
        // Captured by the callback below; the loop checks it once per frame.
        bool isCompleted = false;
        blocker.onCompleteAnim = delegate ()
        {
            isCompleted = true;
        };
        while (blocker != null && !isCompleted)
        {
            yield return null;
        }
        this.isBlock = false;
        this.isUnblocking = true;
        if (blocker != null)
        {
            UnityEngine.Object.Destroy(blocker.gameObject);
        }
        if (MonoSingleton<GameInstanceBehaviour>.Instance.state == GameInstanceBehaviour.State.START)
        {
            if (BoardBehaviours.Instance.IsBoardHaveCrossCandyToFill())
            {
                MonoSingleton<GameInstanceBehaviour>.Instance.switchToCrossState();
            }
        }
        yield break;
    }

    /// <summary>
    /// Speeds the fall up by downAceleration per second until downMax, then holds the speed there.
    /// For example, a speed of 5 with acceleration 20 and a 0.02 s frame becomes 5.4.
    /// </summary>
    protected void updateDownSpeed()
    {
        if (this.speed < this.downMax)
        {
            this.speed += this.downAceleration * Time.smoothDeltaTime;
        }
        else
        {
            this.speed = this.downMax;
        }
    }

    /// <summary>
    /// Stores the base skin name; the power and fish suffixes are added to it in resetSkin and
    /// setPowerCandy.
    /// </summary>
    public void setSkinName(string skin)
    {
        this.currentSkin = skin;
    }

    /// <summary>
    /// Power 5 uses the shared colorbomb skin; 4, 2 and 3 add _cov, _hor and _ver to the base skin;
    /// other values keep the current skin. Unlike resetSkin, this calls
    /// ReCheckTimesShowImageTutorial even when the type maps to -1.
    /// </summary>
    public void setPowerCandy(int type)
    {
        this.mPow = type;
        if (type == 5)
        {
            this.setSkin("colorbomb", true);
        }
        else if (type == 4)
        {
            this.setSkin(this.currentSkin + "_cov", false);
        }
        else if (type == 2)
        {
            this.setSkin(this.currentSkin + "_hor", false);
        }
        else if (type == 3)
        {
            this.setSkin(this.currentSkin + "_ver", false);
        }
        // Maps power to a tutorial index: 5 to 2, 4 to 1, and 2 or 3 to 0.
        int tutorialtype = -1;
        if (type == 5)
        {
            tutorialtype = 2;
        }
        else if (type == 4)
        {
            tutorialtype = 1;
        }
        else if (type == 2 || type == 3)
        {
            tutorialtype = 0;
        }
        GameModel.ReCheckTimesShowImageTutorial(tutorialtype);
    }

    /// <summary>
    /// Reapplies the skin for the current power, with power taking priority over fish. Only special
    /// skins call Reload. The tutorial recheck uses the same mapping as setPowerCandy but is
    /// skipped for -1.
    /// </summary>
    private void resetSkin()
    {
        if (this.mPow == 5)
        {
            this.setSkin("colorbomb", true);
            this.Reload();
        }
        else if (this.mPow == 4)
        {
            this.setSkin(this.currentSkin + "_cov", true);
            this.Reload();
        }
        else if (this.mPow == 2)
        {
            this.setSkin(this.currentSkin + "_hor", true);
            this.Reload();
        }
        else if (this.mPow == 3)
        {
            this.setSkin(this.currentSkin + "_ver", true);
            this.Reload();
        }
        else if (this.isfish)
        {
            this.setSkin(this.currentSkin + "_fish", true);
        }
        else
        {
            this.setSkin(this.currentSkin, true);
        }
        int tutorialtype = -1;
        if (this.mPow == 5)
        {
            tutorialtype = 2;
        }
        else if (this.mPow == 4)
        {
            tutorialtype = 1;
        }
        else if (this.mPow == 2 || this.mPow == 3)
        {
            tutorialtype = 0;
        }
        if (tutorialtype != -1)
        {
            GameModel.ReCheckTimesShowImageTutorial(tutorialtype);
        }
    }

    /// <summary>
    /// Builds a handler table indexed by the State value. States not listed here (WAITEXPLODE and
    /// DISCONNECT) keep a null entry, so Update does nothing while in them.
    /// </summary>
    protected virtual void InitAction()
    {
        Array values = Enum.GetValues(typeof(CandyBehaviour.State));
        // The array length comes from the enum count, so the table stays valid only while State
        // values run from 0 upward with no gaps.
        this.actions = new Action[values.Length];
        foreach (object obj in values)
        {
            CandyBehaviour.State state = (CandyBehaviour.State)obj;
            switch (state)
            {
                case CandyBehaviour.State.FLYING:
                    this.actions[(int)state] = new Action(this.updateFlyingState);
                    break;
                case CandyBehaviour.State.GEN:
                    this.actions[(int)state] = new Action(this.updateGenState);
                    break;
                case CandyBehaviour.State.NORMAL:
                    this.actions[(int)state] = new Action(this.updateNormalState);
                    break;
                case CandyBehaviour.State.MOVEDOWN:
                    this.actions[(int)state] = new Action(this.updateMoveDownState);
                    break;
                case CandyBehaviour.State.LANDING:
                    this.actions[(int)state] = new Action(this.updateLandingState);
                    break;
                case CandyBehaviour.State.CROSS:
                    this.actions[(int)state] = new Action(this.updateCrossState);
                    break;
                case CandyBehaviour.State.SWAP:
                    this.actions[(int)state] = new Action(this.updateSwapState);
                    break;
                case CandyBehaviour.State.EXPLODE:
                    this.actions[(int)state] = new Action(this.updateExplodeState);
                    break;
                case CandyBehaviour.State.SPECIALDISAPPEAR:
                    this.actions[(int)state] = new Action(this.updateDisappearSpecialState);
                    break;
                case CandyBehaviour.State.UNIFY:
                    this.actions[(int)state] = new Action(this.updateUnifyState);
                    break;
                case CandyBehaviour.State.WAITUNIFY:
                    this.actions[(int)state] = new Action(this.updateWaitUnifyState);
                    break;
                case CandyBehaviour.State.KNOCKOUT:
                    this.actions[(int)state] = new Action(this.updateKnockOutState);
                    break;
                case CandyBehaviour.State.CATCHOUT:
                    this.actions[(int)state] = new Action(this.updateCatchOutState);
                    break;
                case CandyBehaviour.State.SCALE:
                    this.actions[(int)state] = new Action(this.updateScale);
                    break;
                case CandyBehaviour.State.SHUFFLE:
                    this.actions[(int)state] = new Action(this.updateShuffleState);
                    break;
            }
        }
    }

    /// <summary>
    /// Counts down the random shake time set by the catch-out methods; after that it stops the
    /// shake tween, zeroes the rotation, picks a speed factor of 1 to 1.22 for the curve, and
    /// starts CATCHOUT.
    /// </summary>
    protected void updateScale()
    {
        if (this.timeScale > 0f)
        {
            // Clamping at 0 keeps a large frame step from leaving timeScale negative.
            this.timeScale = Mathf.Clamp(this.timeScale - Time.deltaTime, 0f, 2.14748365E+09f);
            return;
        }
        // Clearing isCompleted lets updateCatchOutState run its arrival check again for this
        // reused piece.
        this.isCompleted = false;
        this.randomPitchTime = UnityEngine.Random.Range(1f, 1.22f);
        base.transform.DOKill(false);
        base.transform.localEulerAngles = Vector3.zero;
        this.switchState(CandyBehaviour.State.CATCHOUT);
    }

    /// <summary>
    /// The block under isInited is the one-time setup for a pooled piece. Everything after it
    /// resets per-use fields, including power, block, fish flag and fall speed, so leftovers from a
    /// previous use are cleared.
    /// </summary>
    protected virtual void Init(int id, int col, int row, string skin)
    {
        if (!this.isInited)
        {
            base.Init();
            this.InitAction();
            this.BoardInstance = BoardBehaviours.Instance;
            this.curvePath = new CurvePath();
        }
        this.mID = id;
        this.mCol = col;
        this.mRow = row;
        this.mPow = 0;
        this.priority = false;
        this.isBlock = false;
        this.isfish = false;
        this.currentSkin = skin;
        this.resetAnimation(true);
        this.setSkin(this.currentSkin, true);
        this.speed = this.downSpeed;
        this.reachShuffleDestination = false;
        // While the basic tutorial is unfinished, candies draw on the "candy" sorting layer.
        if (!PlayerDataManager.Instance.Current.IsFinishBasicTutorial)
        {
            this.changeSortingLayerName("candy");
        }
    }

    /// <summary>
    /// isfish is set after Init, which clears it, and before switchState, so resetSkin can apply
    /// the fish skin.
    /// </summary>
    public void InitGen(int id, int col, int row, string skin, Vector3 candyposition, bool fish)
    {
        this.Init(id, col, row, skin);
        this.isfish = fish;
        this.mDestinationPosition = candyposition;
        this.switchState(CandyBehaviour.State.GEN);
    }

    public void InitNormal(int id, int col, int row, string skin, bool fish)
    {
        this.Init(id, col, row, skin);
        this.isfish = fish;
        this.switchState(CandyBehaviour.State.NORMAL);
    }

    /// <summary>
    /// timedelay is how long the candy waits before moving, and liney is the world height above
    /// which it stays transparent.
    /// </summary>
    public void InitFLying(int id, int col, int row, string skin, Vector3 candyposition, float timedelay, float liney)
    {
        this.Init(id, col, row, skin);
        this.mDestinationPosition = candyposition;
        this.timecount = timedelay;
        this.visibleliney = liney;
        this.switchState(CandyBehaviour.State.FLYING);
    }

    /// <summary>
    /// Nothing runs while the game is paused; otherwise the handler for the current state runs once
    /// per frame.
    /// </summary>
    protected virtual void Update()
    {
        if (!this.isPauseGame)
        {
            Action action = this.actions[(int)this.state];
            if (action != null)
            {
                action();
            }
        }
    }

    /// <summary>
    /// After the start delay, the candy is hidden while its world y is above visibleliney and shown
    /// once it drops below. It moves at flyingSpeed toward its local destination and lands when it
    /// gets there.
    /// </summary>
    private void updateFlyingState()
    {
        this.timecount -= Time.deltaTime;
        if (this.timecount > 0f)
        {
            return;
        }
        if (base.transform.position.y > this.visibleliney)
        {
            this.setAlpha(0f);
        }
        else
        {
            this.setAlpha(1f);
        }
        if (base.transform.localPosition != this.mDestinationPosition)
        {
            base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, this.mDestinationPosition, this.flyingSpeed * Time.smoothDeltaTime);
        }
        else
        {
            this.switchState(CandyBehaviour.State.LANDING);
        }
    }

    /// <summary>
    /// Looks down a column past holes. It returns the first non-hole row if that cell is empty, -1
    /// if it is occupied, and -2 if holes run to the bottom row. For example, with row 4 a hole and
    /// row 5 empty, a start at row 4 returns 5.
    /// </summary>
    private int getAvailableRowBelow(int belowcol, int belowrow)
    {
        if (this.BoardInstance.IsBoardHaveHoleAtColRow(belowcol, belowrow))
        {
            if (belowrow >= this.BoardInstance.boardRow - 1)
            {
                return -2;
            }
            return this.getAvailableRowBelow(belowcol, belowrow + 1);
        }
        else
        {
            if (this.BoardInstance.IsCandyNullAtColRow(belowcol, belowrow))
            {
                return belowrow;
            }
            return -1;
        }
    }

    /// <summary>
    /// -2 means the candy is already on the bottom row; otherwise the search starts one row below
    /// it.
    /// </summary>
    private int getRowCandyCanMoveDown()
    {
        if (this.mRow == this.BoardInstance.boardRow - 1)
        {
            return -2;
        }
        return this.getAvailableRowBelow(this.mCol, this.mRow + 1);
    }

    /// <summary>
    /// Spawned candies fall with the same acceleration as MOVEDOWN. The fall speed is reset on
    /// arrival so the next fall starts from downSpeed.
    /// </summary>
    private void updateGenState()
    {
        if (base.transform.localPosition != this.mDestinationPosition)
        {
            this.updateDownSpeed();
            base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, this.mDestinationPosition, this.speed * Time.smoothDeltaTime);
        }
        else
        {
            this.speed = this.downSpeed;
            this.switchState(CandyBehaviour.State.LANDING);
        }
        // Runs every frame, so a spawned or landing candy can start falling again as soon as a
        // cell below opens.
        this.updateNormalState();
    }

    /// <summary>
    /// Starts a fall only when getRowCandyCanMoveDown finds a free row; -1 and -2 both mean it
    /// stays put.
    /// </summary>
    private void updateNormalState()
    {
        if (this.isBlock)
        {
            return;
        }
        this.tempRow = this.getRowCandyCanMoveDown();
        if (this.tempRow > -1)
        {
            this.down(this.mCol, this.tempRow, this.BoardInstance.getBoardPositionWithColRow(this.mCol, this.tempRow));
        }
    }

    /// <summary>
    /// On arrival it plays the drop sound and checks again, so a candy falls through several free
    /// cells in a row without landing in between. Only when no cell below is free does it land and
    /// reset its speed.
    /// </summary>
    private void updateMoveDownState()
    {
        if (base.transform.localPosition != this.mDestinationPosition)
        {
            this.updateDownSpeed();
            base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, this.mDestinationPosition, this.speed * Time.smoothDeltaTime);
        }
        else
        {
            Singleton<SoundController>.Instance.playSoundCandyDrop();
            this.tempRow = this.getRowCandyCanMoveDown();
            if (this.tempRow > -1)
            {
                this.down(this.mCol, this.tempRow, this.BoardInstance.getBoardPositionWithColRow(this.mCol, this.tempRow));
            }
            else
            {
                this.speed = this.downSpeed;
                this.switchState(CandyBehaviour.State.LANDING);
                return;
            }
        }
        // mRow already holds the target cell, so this check can push the target lower while the
        // candy is still moving.
        this.updateNormalState();
    }

    /// <summary>
    /// Landing ends when the non-looping landing animation finishes.
    /// </summary>
    private void updateLandingState()
    {
        if (base.IsEndOfAnimation())
        {
            this.switchState(CandyBehaviour.State.NORMAL);
        }
        this.updateNormalState();
    }

    /// <summary>
    /// Moves at crossSpeed and plays the drop sound when the crossing move ends.
    /// </summary>
    private void updateCrossState()
    {
        if (base.transform.localPosition != this.mDestinationPosition)
        {
            base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, this.mDestinationPosition, this.crossSpeed * Time.smoothDeltaTime);
        }
        else
        {
            Singleton<SoundController>.Instance.playSoundCandyDrop();
            this.switchState(CandyBehaviour.State.NORMAL);
        }
    }

    /// <summary>
    /// A swap ends in NORMAL, which also resets the animation and skin through switchState.
    /// </summary>
    private void updateSwapState()
    {
        if (base.transform.localPosition != this.mDestinationPosition)
        {
            base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, this.mDestinationPosition, this.swapSpeed * Time.smoothDeltaTime);
        }
        else
        {
            this.switchState(CandyBehaviour.State.NORMAL);
        }
    }

    /// <summary>
    /// After the explode animation time passes, the candy goes to DISCONNECT, which has no handler,
    /// and returns to the board's pool.
    /// </summary>
    private void updateExplodeState()
    {
        this.timecount -= Time.deltaTime;
        if (this.timecount < 0f)
        {
            // State is set before pooling, so the piece stops updating even if it stays active.
            this.state = CandyBehaviour.State.DISCONNECT;
            BoardBehaviours.Instance.returnToPool(this);
        }
    }

    /// <summary>
    /// Like updateExplodeState, but it also refreshes the reward text and puts back the sort order
    /// and kinematic physics before pooling.
    /// </summary>
    private void updateDisappearSpecialState()
    {
        this.timecount -= Time.deltaTime;
        if (this.timecount < 0f)
        {
            this.state = CandyBehaviour.State.DISCONNECT;
            BoardBehaviours.Instance.updateRewardText();
            this.changeSortingOrder(0);
            base.GetComponent<Rigidbody2D>().isKinematic = true;
            BoardBehaviours.Instance.returnToPool(this);
        }
    }

    /// <summary>
    /// Moves first, then compares, so the frame that reaches the target also pools the piece.
    /// </summary>
    private void updateUnifyState()
    {
        base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, this.mDestinationPosition, this.unifySpeed * Time.smoothDeltaTime);
        if (base.transform.localPosition == this.mDestinationPosition)
        {
            this.state = CandyBehaviour.State.DISCONNECT;
            BoardBehaviours.Instance.returnToPool(this);
        }
    }

    /// <summary>
    /// Only hides the piece once the fall-out animation completes; what happens after that is left
    /// to other code.
    /// </summary>
    private void updateWaitUnifyState()
    {
        if (this.IsCompletedWaitingForUnify)
        {
            this.setAlpha(0f);
        }
    }

    private void OnEnable()
    {
        this.isReturnToMission = false;
    }

    /// <summary>
    /// Waits until timecount goes negative, then pools the piece once its world y is below the
    /// negative of the main camera's orthographic size. Before pooling it restores the sort order
    /// and kinematic physics that knockout changed.
    /// </summary>
    private void updateKnockOutState()
    {
        this.timecount -= Time.smoothDeltaTime;
        if (this.timecount >= 0f)
        {
            return;
        }
        if (base.transform.position.y < -Camera.main.orthographicSize)
        {
            this.changeSortingOrder(0);
            base.GetComponent<Rigidbody2D>().isKinematic = true;
            PoolController.Instance.returnToPool(this);
        }
    }

    /// <summary>
    /// Moves timecount from 0 toward 1 at the random speed factor and places the candy on the curve
    /// at that point. Arrival comes either at 1 or when the candy is within 1 unit of the sound
    /// target. On arrival it refreshes the reward text, plays the target sound, and finishes in
    /// WaitParticle. isCompleted keeps this from firing twice.
    /// </summary>
    private void updateCatchOutState()
    {
        this.timecount += Time.smoothDeltaTime * this.randomPitchTime;
        if (!this.isCompleted)
        {
            if (this.timecount >= 1f || (this.target != null && Vector2.Distance(base.transform.position, this.target.transform.position) < 1f))
            {
                this.isCompleted = true;
                this.changeSortingOrder(0);
                this.BoardInstance.updateRewardText();
                if (this.target != null)
                {
                    this.target.PlaySound();
                }
                base.StartCoroutine(this.WaitParticle());
            }
            else
            {
                Vector3 b = this.curvePath.CalculateBezierPoint(this.timecount);
                if (GameModel.Instance.currentMode != EGameMode.BAKING)
                {
                    // Outside baking mode, the piece turns to face its direction of travel. The
                    // angle is converted from radians to degrees, and 90 is subtracted so the
                    // sprite's up axis points along the path.
                    Vector3 vector = b - base.transform.position;
                    float z = Mathf.Atan2(vector.y, vector.x) * 57.29578f;
                    base.transform.localRotation = Quaternion.Euler(0f, 0f, z - 90f);
                }
                base.transform.position = b;
            }
        }
    }

    /// <summary>
    /// Hides the mesh and stops emission, waits 0.5 seconds so the trail can fade, then shows the
    /// mesh again and returns the piece to the pool.
    /// </summary>
    private IEnumerator WaitParticle()
    {
        base.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        base.GetComponent<MeshRenderer>().enabled = false;
        ParticleSystem particle = base.GetComponentInChildren<ParticleSystem>();
        particle.Stop();
        yield return new WaitForSeconds(0.5f);
        base.GetComponent<MeshRenderer>().enabled = true;
        PoolController.Instance.returnToPool(this);
        yield break;
    }

    /// <summary>
    /// Phase one moves in world space until it reaches the shuffle destination. Phase two, started
    /// by backToPosition, moves in local space and sets NORMAL directly without the switchState
    /// reset. Both phases accelerate like a fall and reset the speed when they arrive.
    /// </summary>
    private void updateShuffleState()
    {
        if (!this.reachShuffleDestination)
        {
            this.updateDownSpeed();
            base.transform.position = Vector3.MoveTowards(base.transform.position, this.mDestinationPosition, this.speed * Time.smoothDeltaTime);
            if (base.transform.position == this.mDestinationPosition)
            {
                this.speed = this.downSpeed;
                this.reachShuffleDestination = true;
            }
        }
        else if (this.backToPositionAfterShuffle)
        {
            this.updateDownSpeed();
            base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, this.mDestinationPosition, this.speed * Time.smoothDeltaTime);
            if (base.transform.localPosition == this.mDestinationPosition)
            {
                this.speed = this.downSpeed;
                this.state = CandyBehaviour.State.NORMAL;
            }
        }
    }

    private void UpdateMission(int mID, int mPow = 0)
    {
        
    }

    /// <summary>
    /// Power 2 and power 3 both post OnCreateStripedCake; other powers post nothing.
    /// </summary>
    private void UpdateSpecialItemMission(int mID, int mPow)
    {
        if (mPow > 0)
        {
            if (mPow == 2)
            {
                EvenDispatcherExtension.PostEvent(EventDispatcher.Instance, EventID.OnCreateStripedCake, null);
            }
            else if (mPow == 3)
            {
                EvenDispatcherExtension.PostEvent(EventDispatcher.Instance, EventID.OnCreateStripedCake, null);
            }
        }
    }

    /// <summary>
    /// Selects the handler that Update runs from actions.
    /// </summary>
    public CandyBehaviour.State state;

    public float flyingSpeed;

    public float swapSpeed;

    /// <summary>
    /// Upper limit for the accelerating fall speed used by falls, spawns and shuffles.
    /// </summary>
    public float downMax;

    /// <summary>
    /// Starting speed for each accelerating move; it is restored when a move ends.
    /// </summary>
    public float downSpeed;

    public float downAceleration;

    public float crossSpeed;

    public float unifySpeed;

    public float catchoutSpeed;

    public float timeanimexplode;

    /// <summary>
    /// Special power of the candy: 2, 3, 4 and 5 select special skins, and values above 1 make hits
    /// explode the candy.
    /// </summary>
    public float timeanimgiftlanding;

    public int mPow;

    public bool priority;

    public bool isfish;

    /// <summary>
    /// Target of the current move. It is a local position for most states and a world position for
    /// shuffle phase one and the catch-out curve.
    /// </summary>
    protected Vector3 mDestinationPosition;

    [HideInInspector]
    public bool reachShuffleDestination;

    [HideInInspector]
    public bool backToPositionAfterShuffle;

    /// <summary>
    /// Per-state update handlers built by InitAction, indexed by State value.
    /// </summary>
    protected Action[] actions;

    protected BoardBehaviours BoardInstance;

    private CandyParam mCurrentParam;

    private CandyParam mComboParam;

    [HideInInspector]
    public SpineAnimationBehaviour mBlocker;

    /// <summary>
    /// Current speed of an accelerating move, raised by updateDownSpeed.
    /// </summary>
    private float speed;

    /// <summary>
    /// Shared by several states: flying start delay, explode countdown, knockout wait, and curve
    /// parameter during catch-out.
    /// </summary>
    private float timecount;

    /// <summary>
    /// World height above which a flying candy is drawn fully transparent.
    /// </summary>
    private float visibleliney;

    private CurvePath curvePath;

    /// <summary>
    /// Set only after the break animation finishes; once set, unblock returns early.
    /// </summary>
    private bool isUnblocking;

    /// <summary>
    /// Raised by the fall-out animation's completion callback during WAITUNIFY.
    /// </summary>
    protected bool IsCompletedWaitingForUnify;

    /// <summary>
    /// Remaining shake time before catch-out, a random 0 to 0.5 seconds.
    /// </summary>
    private float timeScale;

    /// <summary>
    /// Scratch result of getRowCandyCanMoveDown; -1 and -2 mean there is no free row.
    /// </summary>
    protected int tempRow;

    private bool isReturnToMission;

    /// <summary>
    /// Sound source at the baking collect destination, or null.
    /// </summary>
    private SoundPlayer target;

    /// <summary>
    /// Stops the catch-out arrival handling from running more than once per flight.
    /// </summary>
    private bool isCompleted;

    /// <summary>
    /// Speed factor for advancing the catch-out curve; updateScale rerolls it before each flight.
    /// </summary>
    private float randomPitchTime = 1f;

    /// <summary>
    /// Values must stay 0 to n-1 with no gaps, because they index the actions table.
    /// </summary>
    public enum State
    {
        FLYING,
        GEN,
        NORMAL,
        MOVEDOWN,
        LANDING,
        CROSS,
        SWAP,
        WAITEXPLODE,
        EXPLODE,
        SPECIALDISAPPEAR,
        UNIFY,
        WAITUNIFY,
        KNOCKOUT,
        CATCHOUT,
        SHUFFLE,
        DISCONNECT,
        SCALE
    }
}
