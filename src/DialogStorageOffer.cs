/*
 * Offers the player two diamond purchases for item storage: five more slots, at a price that rises
 * with each earlier upgrade, or unlimited storage at a price from GameModel. Each purchase button
 * checks the balance. On success it applies the purchase to PlayerDataManager.Instance.Current and
 * saves; otherwise it asks through a yes/no dialog whether to open the diamond shop. Each exit
 * destroys the dialog inside a hideWithAction callback and then hands control to mEndAction when
 * one is set, or else to the simulation UI or the diamond shop.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DialogStorageOffer : StaticDialog<DialogStorageOffer>
{
	/// <summary>
	/// This is the same count as the literal 5 that OnTouchOk passes as the capacity to add.
	/// </summary>
	public const int PURCHASE_SLOT_INVENTORY_NUMBER = 5;
	public Text price;
	public Image black;
	public Text priceUnlimited;
	
	protected override void Init()
	{
		base.Init();
		// Dims the backdrop to 0.7 alpha over 0.3 seconds; endStorageOffer fades it back to 0.
		black.DOFade(0.7f, 0.3f);
		this.price.text = this.DiamondCostToBuy5Slot.ToString();
	}
	
	public void endStorageOffer()
	{
		this.black.DOFade(0f, 0.3f);
		// Cleanup runs in the hide callback. The dialog is destroyed first, then control goes to
		// mEndAction or, without one, to the simulation UI, and last the static Instance reference
		// is cleared.
		this.hideWithAction(delegate
		{
			this.destroy();
			if (this.mEndAction != null)
			{
				this.mEndAction();
			}
			else
			{
				MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
			}
			StaticDialog<DialogStorageOffer>.Instance = null;
		});
	}

	protected override void OnEnable ()
	{
		base.OnEnable ();
		// Recolors both prices every time the dialog becomes active, so the colors match the
		// balance at the moment it appears.
		this.UpdateText();
	}
	
	public override void OnTouchCloseButton()
	{
		Singleton<SoundController>.Instance.playButtonSound();
		this.endStorageOffer();
	}
	
	public void OnTouchNotNow()
	{
		Singleton<SoundController>.Instance.playButtonSound();
		this.endStorageOffer();
	}
	
	/// <summary>
	/// The price grows by 10 diamonds per earlier slot upgrade, starting at 20: 0 upgrades cost 20
	/// and 3 upgrades cost 3*10+20 = 50. The zero branch returns the same value the formula would.
	/// </summary>
	private int DiamondCostToBuy5Slot
	{
		get
		{
			if (PlayerDataManager.Instance.Current.numOfUpgradeStorage == 0)
			{
				return 20;
			}
			return PlayerDataManager.Instance.Current.numOfUpgradeStorage * 10 + 20;
		}
	}

	protected void UpdateText()
	{
		int amountToCheck = DiamondCostToBuy5Slot;
		// A price shows white when affordable and red when not; the same check repeats below for
		// the unlimited price.
		if(PlayerDataManager.Instance.Current.diamond >= amountToCheck)
		{
			price.color = Color.white;
		}
		else{
			price.color = Color.red;
		}
		
		amountToCheck = GameModel.Instance.PURCHASE_UNLIMITED_STORAGE_DIAMOND_COST;
		if(PlayerDataManager.Instance.Current.diamond >= amountToCheck)
		{
			priceUnlimited.color = Color.white;
		}
		else{
			priceUnlimited.color = Color.red;
		}
	}
	
	public void OnTouchOk()
	{
		Singleton<SoundController>.Instance.playButtonSound();
		// Read once so that the balance check and the amount deducted use the same price.
		int diamondCostToBuy5Slot = DiamondCostToBuy5Slot;
		if (PlayerDataManager.Instance.Current.diamond >= diamondCostToBuy5Slot)
		{
			OnPurchaseSlotInventorySuccess(diamondCostToBuy5Slot, 5);
		}
		else
		{
			OnPurchaseFail();
		}
		UpdateText();
	}

	public void OnTouchUnlimit()
	{
		Singleton<SoundController>.Instance.playButtonSound();
		int diamondCost = GameModel.Instance.PURCHASE_UNLIMITED_STORAGE_DIAMOND_COST;

		if(PlayerDataManager.Instance.Current.diamond >= diamondCost)
		{
			OnPurchaseUnlimitedSuccess(diamondCost);
		}
		else
		{
			OnPurchaseFail();
		}	
		UpdateText();
	}
		
	private void OnPurchaseSlotInventorySuccess(int diamondCost, int capacity)
	{
		Singleton<AnalyticManager>.Instance.SetDiamondUseEvent(diamondCost, "EXTEND_INVENTORY", "NONE", "EXTEND_INVENTORY", "NONE");
		// Deducts the diamonds, adds the capacity and increments numOfUpgradeStorage before
		// saving, so the next DiamondCostToBuy5Slot is 10 higher.
		PlayerDataManager.Instance.Current.diamond -= diamondCost;
		PlayerDataManager.Instance.Current.capacity += capacity;
		PlayerDataManager.Instance.Current.numOfUpgradeStorage++;

		PlayerDataManager.Instance.Save();
		MonoSingleton<SimulationInstanceBehaviour>.Instance.updateDiamond(true);
		PanelItemBehaviour.Instance.updateMaxNum();
		
		hideWithAction(delegate
		{
			destroy();
			if (this.mEndAction != null)
			{
				this.mEndAction();
			}
			else
			{
				// Without an end action, the simulation UI is re-shown only in the two simulation
				// scenes.
				if(SceneManager.GetActiveScene().name == "State_Simulation" || SceneManager.GetActiveScene().name == "State_Simulation_II")
				{
					MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
				}
			}
		});
	}

	private void OnPurchaseFail()
	{
		hideWithAction(delegate
		{
			// mEndAction is copied into a local before destroy(), so the shop path and both
			// decline paths all receive it.
			System.Action action = this.mEndAction;
			destroy();
			// Yes opens the diamond shop with the saved action. The not-now callback and the close
			// callback both route to OnAnswerNoWhenAskedToOpenDiamondShop.
			AppManager.ShowYesNo(
				Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE,
				Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC,
				delegate
				{
					//Open Diamond Shop
					MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Diamond, action, null);
					IAPController.source = "EXTEND_SPACE";
				},
				delegate
				{
					this.OnAnswerNoWhenAskedToOpenDiamondShop(action);		
				},	
				delegate
				{
					this.OnAnswerNoWhenAskedToOpenDiamondShop(action);		
				},
				Singleton<GameText>.Instance.TEXT_DIALOG_YES,
				Singleton<GameText>.Instance.TEXT_DIALOG_NOT_NOW,
				0,
				"overlay"
			);
		});
	}

	private void OnPurchaseUnlimitedSuccess(int diamondCost)
	{
		Singleton<AnalyticManager>.Instance.SetDiamondUseEvent(diamondCost, "UNLIMITED_INVENTORY", "NONE", "UNLIMITED_INVENTORY", "NONE");
		PlayerDataManager.Instance.Current.diamond -= diamondCost;
		PlayerDataManager.Instance.Current.HavePurchasedUnlimitStorage = true;
		PlayerDataManager.Instance.Save();
		string strSimulationScene = SceneManager.GetActiveScene().name;

		// The panel count text and the diamond display are refreshed only in the simulation
		// scenes; endStorageOffer then closes the dialog.
		if(strSimulationScene == "State_Simulation" || SceneManager.GetActiveScene().name == "State_Simulation_II")
		{
			PanelItemBehaviour.Instance.updateCurrentNumOfItemText();
			MonoSingleton<SimulationInstanceBehaviour>.Instance.updateDiamond(true);
		}

		this.endStorageOffer();
	}
	/// <summary>
	/// Hands control back to the saved end action, or re-shows the simulation UI when there is
	/// none.
	/// </summary>
	private void OnAnswerNoWhenAskedToOpenDiamondShop(System.Action ac)
	{
		if (ac != null)
		{
			ac();
		}
		else
		{
			MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
		} 
	}
}
