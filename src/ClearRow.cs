/*
 * Gallop variant of the power-up button. It reuses BreakPiece's select, slide and cancel flow, but
 * reads and spends the powerupclear stock, opens the gallop shop page and plays the Clear
 * animations. Init runs the base setup first and then replaces the paw description and count with
 * the gallop ones.
 */
using PathologicalGames;
using UnityEngine;

public class ClearRow : BreakPiece
{
    public override void Init(Vector3 descpos, int index)
    {
        base.Init(descpos, index);
        mDescription = Singleton<GameText>.Instance.POWER_UP_DESC_CAT_GALLOP;
        UpdateQuantity(PlayerDataManager.Instance.Current.powerupclear);
    }

    public override void Activate(BoardObject boardObj)
    {
        MonoSingleton<GameInstanceBehaviour>.Instance.inGameAnalyticsData.CatGallopUsed++;

        BoardBehaviours.Instance.createPowerUpClear(boardObj);

        // Same spend, refresh and save order as the base Activate, applied to powerupclear; the
        // stock is not checked here.
        PlayerDataManager.Instance.Current.powerupclear--;
        this.UpdateQuantity(PlayerDataManager.Instance.Current.powerupclear);

        Singleton<TutorialManager>.Instance.isUsedPowerup = true;
        PlayerDataManager.Instance.Current.SetFinishTutorial(TutorialStep.UsePowerup);
        PlayerDataManager.Instance.Save();
    }

    protected override void choose()
    {
        if (MonoSingleton<GameInstanceBehaviour>.Instance.IsYappyTime)
        {
            return;
        }

        BoardBehaviours.Instance.disableBoardTouch();
        // An empty stock opens the shop on the gallop page; a stocked one slides out and becomes
        // the selection.
        if (PlayerDataManager.Instance.Current.powerupclear <= 0)
        {
            MonoSingleton<GameInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Match3CatGallob, () =>
            {
                MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOff();
                MonoSingleton<GameInstanceBehaviour>.Instance.resourceHUD.SetActive(false);
                PowerUpManager.Instance.enableTouchPowerUp();
                BoardBehaviours.Instance.enableBoardTouch();
            });
            OnChoosePowerUpSuccess(PowerUp.CatRun);
        }
        else
        {
            OnChoosePowerUpFail(PowerUp.CatRun);
        }

        // Only a stocked button becomes selected, so an empty one reopens the shop on the next
        // tap.
        if (PlayerDataManager.Instance.Current.powerupclear > 0)
        {
            mIsSelected = true;
        }
    }

    public override void alert()
    {
        // Hint animation that plays when PowerUpManager's alert cycle reaches this button.
        setAnim("Clear");
    }
}
