/*
 * Shows a countdown until the battery refills and offers to buy a refill with diamonds. Show
 * starts two coroutines that share mTimeLeft and the UpdateTime flag. CountTime lowers the time
 * each frame and ends the dialog at zero, while UpdateText redraws minutes and seconds until the
 * flag clears. Buying compares the diamond balance with GameModel's price and either refills and
 * closes, or swaps to a yes/no prompt that can open the diamond shop.
 */
using System.Collections;
using DG.Tweening;
using Obvofen.Common;
using Obvofen.Core.Unity;
using Obvofen.Core.Unity.Audios;
using UnityEngine;
using UnityEngine.UI;

public class DialogOutOfBattery : Dialog
{
	public Text txtMin;

	public Text txtSec;

	private float mTimeLeft;

	private bool UpdateTime;

	protected override void Init()
	{
		base.Init();
		// Child paths 1/0, 3 and 5 hold the title and the two description texts; each gets the
		// same font and its localized string.
		Text text = AppManager.SafeGetChildComponent<Text>(base.transform, 1, 0);
		text.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		AppManager.SafeSetText(text, Singleton<GameText>.Instance.TEXT_PREFAB_OUT_OF_BATTERY_TITLE);
		text = AppManager.SafeGetChildComponent<Text>(base.transform, 3);
		text.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		AppManager.SafeSetText(text, Singleton<GameText>.Instance.TEXT_PREFAB_OUT_OF_BATTERY_DESC1);
		text = AppManager.SafeGetChildComponent<Text>(base.transform, 5);
		text.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		AppManager.SafeSetText(text, Singleton<GameText>.Instance.TEXT_PREFAB_OUT_OF_BATTERY_DESC2);
	}

	public void Show(int timeleft)
	{
		// Hides the simulation UI behind the dialog before counting starts; each exit path shows
		// it again.
		MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(isClearLayout: false, isHideClick: true, isHideCamera: true);
		enable();
		// timeleft is in seconds, since CountTime subtracts Time.deltaTime from it.
		mTimeLeft = timeleft;
		StartCoroutine(CountTime());
		StartCoroutine(UpdateText());
	}

	public void OnTouchBuyButton()
	{
		Singleton<SoundController>.Instance.playButtonSound();
		int batteryDiamondCost = GameModel.Instance.PURCHASE_MORE_BATTERY_DIAMOND_COST;
		// A balance exactly equal to the cost is enough: with 20 diamonds and a cost of 20, the
		// purchase goes through and leaves 0.
		if (PlayerDataManager.Instance.Current.diamond >= batteryDiamondCost)
		{
			OnPurchaseSuccess(batteryDiamondCost);
		}
		else
		{
			OnPurchaseFail();
		}
	}

	public override void OnTouchCloseButton()
	{
		hideWithAction(delegate
		{
			destroy();
			if (mEndAction != null)
			{
				mEndAction();
			}
			else
			{
				MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(visible: true);
			}
		});
	}

	private void OnPurchaseSuccess(int diamondCost)
	{
		PlayerDataManager.Instance.Current.diamond -= diamondCost;
		// A purchase sets the battery to 3 outright rather than adding to it.
		PlayerDataManager.Instance.Current.battery = 3;
		MonoSingleton<SimulationInstanceBehaviour>.Instance.updateDiamond(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateBatteryUI();
		OnTouchCloseButton();
		PlayerDataManager.Instance.Save();
	}

	private void OnPurchaseFail()
	{
		hideWithAction(delegate
		{
			destroy();
			AppManager.ShowYesNo(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC, delegate
			{
				MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Diamond, delegate
				{
					MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(visible: true);
				});
				// Records for IAPController where the shop was opened from.
				IAPController.source = "BATTERY";
			}, delegate
			{
				MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(visible: true);
			}, delegate
			{
				MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(visible: true);
			});
		});
	}

	private void updateTextTime(string min, string sec)
	{
		txtMin.text = min;
		txtSec.text = sec;
	}

	private IEnumerator CountTime()
	{
		UpdateTime = true;
		while (UpdateTime)
		{
			mTimeLeft -= Time.deltaTime;
			// Clearing UpdateTime here also ends the UpdateText loop on its next pass. The
			// remaining time is at most zero at this point and is cast to int, so a value such as
			// -0.02 is passed as 0.
			if (mTimeLeft <= 0f)
			{
				UpdateTime = false;
				CameraBehaviour.checkTimeRefreshBattery((int)mTimeLeft);
				hideWithAction(delegate
				{
					destroy();
					MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateBatteryUI();
					MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(visible: true);
				});
			}
			yield return null;
		}
	}

	private IEnumerator UpdateText()
	{
		string min = string.Empty;
		string sec = string.Empty;
		while (UpdateTime)
		{
			GameUtils.formatTimeMMSS(ref min, ref sec, (int)mTimeLeft);
			updateTextTime(min, sec);
			// The text refreshes every 0.3 seconds rather than every frame. The seconds shown are
			// truncated, so 125.7 seconds left is formatted from 125.
			yield return new WaitForSeconds(0.3f);
		}
	}

	private void OnDisable()
	{
		// Clears the shared active-dialog reference only if it still points at this dialog,
		// leaving any newer dialog in place.
		if (AppManager.mCurrentActiveDialog == this)
		{
			AppManager.mCurrentActiveDialog = null;
		}
	}
}
