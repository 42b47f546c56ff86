/*
 * Angel variant of the power-up button. Selecting, sliding and cancelling come from BreakPiece,
 * while the stock comes from powerupdestroy and the shop opens on the angel page. Unlike the other
 * buttons, Activate acts only on a candy without an ice cube.
 */
using PathologicalGames;
using UnityEngine;

public class DestroySphere : BreakPiece
{
    public override void Init(Vector3 descpos, int index)
    {
        base.Init(descpos, index);

        mDescription = Singleton<GameText>.Instance.POWER_UP_DESC_CAT_ANGEL;
        UpdateQuantity(PlayerDataManager.Instance.Current.powerupdestroy);
    }

    public override void Activate(BoardObject boardObj)
    {
        // GetComponent yields null for objects without CandyBehaviour. Those objects, and candies
        // with an ice cube, are ignored, so nothing is counted, spent or saved.
        CandyBehaviour candy = boardObj.GetComponent<CandyBehaviour>();
        if (candy != null && candy.iceCube == null)
        {
            MonoSingleton<GameInstanceBehaviour>.Instance.inGameAnalyticsData.CatAngelUsed++;

            BoardBehaviours.Instance.createPowerUpDestroy(candy);

            // Decremented without a check, because choose only selects this button while
            // powerupdestroy is above zero.
            PlayerDataManager.Instance.Current.powerupdestroy--;
            UpdateQuantity(PlayerDataManager.Instance.Current.powerupdestroy);

            Singleton<TutorialManager>.Instance.isUsedPowerup = true;
            PlayerDataManager.Instance.Current.SetFinishTutorial(TutorialStep.UsePowerup);
            PlayerDataManager.Instance.Save();
        }
    }

    protected override void choose()
    {
        if (MonoSingleton<GameInstanceBehaviour>.Instance.IsYappyTime)
        {
            return;
        }

        BoardBehaviours.Instance.disableBoardTouch();
        if (PlayerDataManager.Instance.Current.powerupdestroy <= 0)
        {
            MonoSingleton<GameInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Match3Angle, () =>
            {
                MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOff();
                MonoSingleton<GameInstanceBehaviour>.Instance.resourceHUD.SetActive(false);
                PowerUpManager.Instance.enableTouchPowerUp();
                BoardBehaviours.Instance.enableBoardTouch();
            });
            OnChoosePowerUpSuccess(PowerUp.CatAngel);
        }
        else
        {
            OnChoosePowerUpFail(PowerUp.CatAngel);
        }

        // Read again after the branch, so only a stocked button becomes selected.
        if (PlayerDataManager.Instance.Current.powerupdestroy > 0)
        {
            mIsSelected = true;
        }
    }

    public override void alert()
    {
        // Hint animation shown when PowerUpManager's alert cycle reaches this button.
        setAnim("Destroy");
    }
}
