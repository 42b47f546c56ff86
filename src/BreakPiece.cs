/*
 * Drives one in-game power-up button (the paw) and is the base class that the gallop and angel
 * buttons override. Init shows the stored stock. ChooseBehaviour toggles between choose and
 * cancel. With no stock, choose opens the shop. With stock, the button slides to the description
 * spot, dims the board and waits for Activate on a board object. Activate spends one unit and
 * saves. Both slides run through MoveToDestination, which speeds up toward mDestination and then
 * runs a callback.
 */
using System;
using System.Collections;
using PathologicalGames;
using UnityEngine;

public class BreakPiece : APowerUp
{
    /// <summary>
    /// Set together with mIsSelected in this class's choose; ClosePowerUpChoose accepts either
    /// flag.
    /// </summary>
    public bool isSelected;

    private Coroutine alertCoroutine;

    public TextMesh txtNum;

    public override void Init(Vector3 descpos, int index)
    {
        // Base setup runs before the fields below are filled; subclasses call this method first
        // and then overwrite the description and the shown count.
        Init();

        mIsSelected = false;
        mDescPosition = descpos;
        mDescription = Singleton<GameText>.Instance.POWER_UP_DESC_CAT_PAW;
        mIndex = index;
        mOriginalPosition = transform.localPosition;

        UpdateQuantity(PlayerDataManager.Instance.Current.powerupbreak);

        txtNum.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        // The renderer is given the material of the font just assigned, so the glyphs draw with
        // that font.
        txtNum.GetComponent<MeshRenderer>().material = txtNum.font.material;
    }

    public void UpdateQuantity(int quantity)
    {
        txtNum.text = quantity.ToString();
    }

    /// <summary>
    /// Stock is not checked here, because choose only marks the button selected while the count is
    /// above zero. The decrement, label refresh and tutorial flag are saved together.
    /// </summary>
    public override void Activate(BoardObject boardObj)
    {
        MonoSingleton<GameInstanceBehaviour>.Instance.inGameAnalyticsData.CatPawUsed++;

        BoardBehaviours.Instance.createPowerUpBreak(boardObj);

        PlayerDataManager.Instance.Current.powerupbreak--;
        this.UpdateQuantity(PlayerDataManager.Instance.Current.powerupbreak);

        Singleton<TutorialManager>.Instance.isUsedPowerup = true;
        PlayerDataManager.Instance.Current.SetFinishTutorial(TutorialStep.UsePowerup);
        PlayerDataManager.Instance.Save();
    }

    public override void ChooseBehaviour()
    {
        // Touch on this button stays off until a slide callback or the shop close handler turns it
        // back on, so taps during a slide are ignored.
        disableTouch();
        BoardBehaviours.Instance.startRelease();
        // A running hint is stopped and its button returned to idle before the selection changes.
        PowerUpManager.Instance.stopAlertCoroutine();

        if (!mIsSelected)
        {
            choose();
        }
        else
        {
            cancel();
        }
    }

    protected virtual void choose()
    {
        if (MonoSingleton<GameInstanceBehaviour>.Instance.IsYappyTime)
        {
            return;
        }

        BoardBehaviours.Instance.disableBoardTouch();
        // With zero or negative stock, OnChoosePowerUpSuccess dims the screen while the shop
        // opens, and the close callback undoes that. With stock, OnChoosePowerUpFail slides the
        // button out and selects it.
        if (PlayerDataManager.Instance.Current.powerupbreak <= 0)
        {
            MonoSingleton<GameInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Match3CatPaw, () =>
            {
                MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOff();
                MonoSingleton<GameInstanceBehaviour>.Instance.resourceHUD.SetActive(false);
                PowerUpManager.Instance.enableTouchPowerUp();
                BoardBehaviours.Instance.enableBoardTouch();
            });
            OnChoosePowerUpSuccess(PowerUp.CatPow);
        }
        else
        {
            OnChoosePowerUpFail(PowerUp.CatPow);
        }

        // Stock is read again after the branch, and only a stocked button is marked selected, so
        // after the shop the next tap runs choose again.
        if (PlayerDataManager.Instance.Current.powerupbreak > 0)
        {
            mIsSelected = true;
            isSelected = true;
        }
    }

    public virtual void ClosePowerUpChoose()
    {
        if (mIsSelected || isSelected)
        {
            cancel();
        }
    }

    protected void OnChoosePowerUpSuccess(PowerUp powerup)
    {
        MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOn();
        MonoSingleton<GameInstanceBehaviour>.Instance.resourceHUD.SetActive(true);
        PowerUpManager.Instance.disableTouchPowerUp();
    }

    protected void OnChoosePowerUpFail(PowerUp powerup)
    {
        // The other buttons are hidden while this one slides to mDescPosition, which comes from
        // PowerUpManager.Init.
        PowerUpManager.Instance.disableAllPowerUpExceptIndex(this.mIndex);
        PowerUpManager.Instance.turnOnBlack();
        mDestination = this.mDescPosition;
        StartCoroutine(MoveToDestination(delegate
        {
            // Registers this index with the manager and shows its description, then plays the
            // action animation for the power-up passed in.
            PowerUpManager.Instance.setPowerUpSelect(mIndex);
            if (powerup == PowerUp.CatPow)
            {
                setAnim("Break");
            }
            else if (powerup == PowerUp.CatRun)
            {
                setAnim("Clear");
            }
            else if (powerup == PowerUp.CatAngel)
            {
                setAnim("Destroy");
            }
            enableTouch();
            BoardBehaviours.Instance.enableBoardTouch();
        }));
    }

    public void cancel()
    {
        // During the UsePowerup tutorial step the selection stays in place.
        if (Singleton<TutorialManager>.Instance.currentStep == TutorialStep.UsePowerup)
        {
            return;
        }

        PowerUpManager.Instance.hideDesc();
        mDestination = mOriginalPosition;
        // The return slide runs on the GameInstanceBehaviour singleton, not on this component. Its
        // callback clears the selection, shows all buttons, restarts hints and undims the board.
        MonoSingleton<GameInstanceBehaviour>.Instance.StartCoroutine(MoveToDestination(delegate
        {
            PowerUpManager.Instance.cancelPowerUpSelect();
            PowerUpManager.Instance.enableAllPowerUp();
            PowerUpManager.Instance.startTrackAlert();
            resetPowerUpAnimation();
            enableTouch();
            PowerUpManager.Instance.turnOffBlack();
            BoardBehaviours.Instance.enableBoardTouch();
        }));
        mIsSelected = false;
    }

    protected override IEnumerator MoveToDestination(Action action)
    {
        // Unity's Vector3 inequality is approximate, and MoveTowards lands exactly on the target
        // once the step covers the remaining gap, so the loop ends. The first frame moves by the
        // current speed, which is zero after an earlier slide.
        while (transform.localPosition != mDestination)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, mDestination, speed * Time.smoothDeltaTime);
            speedUp();
            yield return null;
        }

        // Speed is zeroed so that the next slide starts from rest.
        speed = 0f;
        action();
    }

    public override void speedUp()
    {
        // For example, acceleration 10 at a smoothDeltaTime of 0.02 adds 0.2 per frame until speed
        // reaches max.
        if (speed < max)
        {
            speed += acceleration * Time.smoothDeltaTime;
        }
        else
        {
            speed = max;
        }
    }

    public override void reset()
    {
        // Snaps back without a slide and leaves the manager's state unchanged.
        mIsSelected = false;
        resetPowerUpAnimation();
        transform.localPosition = mOriginalPosition;
    }

    public override void alert()
    {
        setAnim("Break");
    }

    public void resetPowerUpAnimation()
    {
        // Picks the idle loop matching powerUpType; the manager calls this after each hint and
        // when hints stop.
        resetAnimation(false);
        if (powerUpType == PowerUp.CatPow)
        {
            setAnim("BreakIdle");
        }
        else if (powerUpType == PowerUp.CatRun)
        {
            setAnim("ClearIdle");
        }
        else if (powerUpType == PowerUp.CatAngel)
        {
            setAnim("DestroyIdle");
        }
    }
}
