/*
 * Offers one extra garden capacity slot for a fixed 80 diamonds. With enough diamonds it deducts
 * them, refreshes the counter and, after hiding, raises the current garden's capacity and logs the
 * analytics event. Without enough it replaces itself with a yes/no prompt, and every answer of
 * that prompt reopens a fresh copy of this dialog, "yes" after a trip to the diamond shop.
 * OnEnable keeps it the single active dialog in AppManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogExtendPopulation : Dialog {
  private const int PRICE = 80;
  #region Method Public
  protected override void Init()
  {
    base.Init();
    Text title = AppManager.SafeGetChildComponent<Text>(transform, (int)IndexChildDialog.TITLE_TEXT, (int)IndexChildNested.INDEX_TITLESTROKE);
    title.font = FontManager.Instance.GetFont(FontType.ChaleOne);
    AppManager.SafeSetText(title, GameText.Instance.TEXT_PREFAB_EXTEND_POPULATION_TITLE);
    Text desc = AppManager.SafeGetChildComponent<Text>(transform, (int)IndexChildDialog.DESC_TEXT);
    desc.font = FontManager.Instance.GetFont(FontType.ChaleOne);
    AppManager.SafeSetText(desc, GameText.Instance.TEXT_PREFAB_EXTEND_POPULATION_DESC);
    Text later = AppManager.SafeGetChildComponent<Text>(transform, (int)IndexChildDialog.NO_TEXT, (int)IndexChildNested.INDEX_TITLESTROKE);
    later.font = FontManager.Instance.GetFont(FontType.ChaleOne);
    AppManager.SafeSetText(later, GameText.Instance.TEXT_PREFAB_EXTEND_POPULATION_LATER);
  }

  protected override void OnEnable()
  {
    base.OnEnable();
    // Opening this dialog hides whichever other dialog is registered as active, so only one stays
    // on screen.
    if (AppManager.mCurrentActiveDialog != null && AppManager.mCurrentActiveDialog != this)
    {
      AppManager.mCurrentActiveDialog.Hide();
    }
    AppManager.mCurrentActiveDialog = this;
  }
  #endregion

  public void OnLaterButtonClick()
  {
    hideWithAction(() => {
      destroy();
      // A pending end action takes the place of showing the simulation UI, and it is cleared so it
      // can run only once.
      if (mEndAction != null)
      {
        mEndAction();
        mEndAction = null;
      }
      else
      {
        SimulationInstanceBehaviour.Instance.showUI(true);
      }
    });
  }

  public void OnBuyButtonClick()
  {
    if (PlayerDataManager.Instance.Current.diamond >= PRICE)
    {
      PlayerDataManager.Instance.Current.diamond -= PRICE;
      // Diamonds are deducted and the counter refreshed at once, before the hide animation; the
      // capacity is granted only after the hide.
      SimulationInstanceBehaviour.Instance.updateDiamond(true);
      hideWithAction(() => {
        destroy();
        OnBuySuccess();
        SimulationInstanceBehaviour.Instance.showUI(true);
      });
    }
    else
    {
      hideWithAction(() => {
        destroy();
        // The prompt is registered as the active dialog so that reopening this dialog through
        // OnEnable hides it.
        AppManager.mCurrentActiveDialog = AppManager.ShowYesNoSmall(GameText.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE, GameText.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC, () => {
          SimulationInstanceBehaviour.Instance.OpenShop(OpenShopTo.Diamond, () =>
          {
            // This reopens only after the shop closes; the UI is hidden again so the reopened
            // dialog stands alone.
            AppManager.mCurrentActiveDialog = AppManager.ShowDialog<DialogExtendPopulation>("prefabs/simulation/DialogExtendPopulation");
            PanelItemBehaviour.Instance.disappear();
            SimulationInstanceBehaviour.Instance.hideUI(false, true, true);
          });
          // Marks the shop purchase as coming from space extension.
          IAPController.source = "EXTEND_SPACE";
        }, () => {
          AppManager.mCurrentActiveDialog = AppManager.ShowDialog<DialogExtendPopulation>("prefabs/simulation/DialogExtendPopulation");
          PanelItemBehaviour.Instance.disappear();
        }, () => {
          AppManager.mCurrentActiveDialog = AppManager.ShowDialog<DialogExtendPopulation>("prefabs/simulation/DialogExtendPopulation");
          PanelItemBehaviour.Instance.disappear();
        });
      });
    }
  }

  private void OnBuySuccess()
  {
    // The capacity grows by exactly one per purchase, on whichever garden is current.
    SimulationInstanceBehaviour.Instance.currentGarden.Capacity++;
    string gardenName = "RIVER_SIDE";
    // Garden indices 0 to 2 map to analytics names; any other index keeps the default
    // "RIVER_SIDE".
    switch (SimulationInstanceBehaviour.Instance.currentGarden.mIndex)
    {
      case 0:
        gardenName = "RIVER_SIDE";
        break;
      case 1:
        gardenName = "TEA_HOUSE";
        break;
      case 2:
        gardenName = "RIVER_CITY";
        break;
    }
    AnalyticManager.Instance.SetExtendGardenEvent(gardenName);
  }
}
