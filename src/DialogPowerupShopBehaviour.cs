/*
 * Sells power-ups for diamonds in three pack sizes. Load takes the chosen power-up's
 * PowerupShopProp from GameModel.powerUpShopConfig, fills the labels and keeps the entry for the
 * buy buttons. Each buy button passes its pack's price and count to buttonClick. buttonClick
 * either charges diamonds, adds stock and runs onSuccess, or shows a not-enough-diamonds prompt.
 * Closing turns off the game's black object, hides the resource HUD and re-enables power-up and
 * board touch.
 */
using System;
using Obvofen.Core.Unity.Audios;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plain data for one power-up's shop page; Num, ItemDesc and Price with the same suffix describe
/// one pack.
/// </summary>
[Serializable]
public class PowerupShopProp
{
	public string Title { get; set; }

	public string Desc { get; set; }

	public int Num1 { get; set; }

	public string ItemDesc1 { get; set; }

	public int Price1 { get; set; }

	public int Num2 { get; set; }

	public string ItemDesc2 { get; set; }

	public int Price2 { get; set; }

	public int Num3 { get; set; }

	public string ItemDesc3 { get; set; }

	public int Price3 { get; set; }
}
public class DialogPowerupShopBehaviour : Dialog
{
	public Text title;

	public Text desc;

	public Text[] number;

	public Text[] itemDesc;

	public Text[] price;

	public Image image;

	public Sprite[] sprites;

	/// <summary>
	/// Runs once after a successful purchase and is then cleared, so a second purchase from the
	/// same dialog does not run it again.
	/// </summary>
	public Action onSuccess;

	private PowerupShopProp powerupShopProp;

	private PowerUp id;

	protected override void Init()
	{
		base.Init();
		title.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		desc.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		for (int i = 0; i < itemDesc.Length; i++)
		{
			itemDesc[i].font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		}
		// The best-choice label sits at child path 4/2/3/0.
		Text text = AppManager.SafeGetChildComponent<Text>(base.transform, 4, 2, 3, 0);
		text.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		text.text = Singleton<GameText>.Instance.POWER_UP_SHOP_BEST_CHOICE;
	}

	public void Load(PowerUp powerup)
	{
		id = powerup;
		Font font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		Font font2 = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
		// PowerUp values are treated as starting at 1. Value 1 reads config entry 0, segment 0 of
		// each '|'-separated localized list and sprite 0; value 3 reads index 2 of each.
		PowerupShopProp powerupShopProp = GameModel.Instance.powerUpShopConfig[(int)(powerup - 1)];
		title.text = Singleton<GameText>.Instance.FixText(LanguageManager.Instance.GetTextValue("SHOP_POWER_UP_TITLE").Split('|')[(int)(id - 1)]);
		title.font = font;
		desc.text = Singleton<GameText>.Instance.FixText(LanguageManager.Instance.GetTextValue("SHOP_POWER_UP_DESC_1").Split('|')[(int)(id - 1)]);
		desc.font = font2;
		number[0].text = powerupShopProp.Num1.ToString();
		number[0].font = font2;
		number[1].text = powerupShopProp.Num2.ToString();
		number[1].font = font2;
		number[2].text = powerupShopProp.Num3.ToString();
		number[2].font = font2;
		// The first pack's label repeats the power-up title; the other two use fixed localized
		// texts that do not depend on the power-up.
		itemDesc[0].text = Singleton<GameText>.Instance.FixText(LanguageManager.Instance.GetTextValue("SHOP_POWER_UP_TITLE").Split('|')[(int)(id - 1)]);
		itemDesc[0].font = font2;
		itemDesc[1].text = Singleton<GameText>.Instance.FixText(LanguageManager.Instance.GetTextValue("SHOP_POWER_UP_DESC_2"));
		itemDesc[1].font = font2;
		itemDesc[2].text = Singleton<GameText>.Instance.FixText(LanguageManager.Instance.GetTextValue("SHOP_POWER_UP_DESC_3"));
		itemDesc[2].font = font2;
		price[0].text = powerupShopProp.Price1.ToString();
		price[0].font = font2;
		price[1].text = powerupShopProp.Price2.ToString();
		price[1].font = font2;
		price[2].text = powerupShopProp.Price3.ToString();
		price[2].font = font2;
		image.sprite = sprites[(int)(powerup - 1)];
		// Kept for the buy buttons, which read price and count from it, so Load has to run before
		// any of them.
		this.powerupShopProp = powerupShopProp;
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
				MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOff();
				MonoSingleton<GameInstanceBehaviour>.Instance.resourceHUD.SetActive(value: false);
			}
			// Runs on every close, whether or not mEndAction is set, so power-up and board input
			// come back in both cases.
			PowerUpManager.Instance.enableTouchPowerUp(-1);
			BoardBehaviours.Instance.enableBoardTouch();
		});
	}

	private void buttonClick(int price, int quatity)
	{
		// Buying succeeds when the balance covers the price exactly: 30 diamonds and a price of 30
		// leave 0.
		if (PlayerDataManager.Instance.Current.diamond >= price)
		{
			string source = "NONE";
			// The analytics label stays "NONE" for any power-up other than the three listed.
			switch (id)
			{
			case PowerUp.CatAngel:
				source = "DOG_ANGEL";
				break;
			case PowerUp.CatPow:
				source = "DOG_PAW";
				break;
			case PowerUp.CatRun:
				source = "DOG_GALLOP";
				break;
			}
			Singleton<AnalyticManager>.Instance.SetDiamondUseEvent(price, "POWER_UPS", "NONE", source, source);
			PlayerDataManager.Instance.Current.diamond -= price;
			MonoSingleton<GameInstanceBehaviour>.Instance.updateDiamond(true);
			// Each listed power-up has its own stock counter in the player data, and the pack's
			// quantity is added to it.
			switch (id)
			{
			case PowerUp.CatAngel:
				PlayerDataManager.Instance.Current.powerupdestroy += quatity;
				break;
			case PowerUp.CatPow:
				PlayerDataManager.Instance.Current.powerupbreak += quatity;
				break;
			case PowerUp.CatRun:
				PlayerDataManager.Instance.Current.powerupclear += quatity;
				break;
			}
			if (onSuccess != null)
			{
				onSuccess();
				onSuccess = null;
			}
			// The charge and the new stock are saved before the dialog starts closing.
			PlayerDataManager.Instance.Save();
			OnTouchCloseButton();
		}
		else
		{
			Action cancelAct = null;
			cancelAct = delegate
			{
				destroy();
				MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOff();
				MonoSingleton<GameInstanceBehaviour>.Instance.resourceHUD.SetActive(false);
				PowerUpManager.Instance.enableTouchPowerUp(-1);
				BoardBehaviours.Instance.enableBoardTouch();
			};
			// This dialog is disabled, not destroyed, while the prompt is up. enable is passed as
			// the prompt's third callback, and cancelAct destroys the dialog and restores board
			// input as a normal close would.
			disable();
			AppManager.ShowYesNo(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC, delegate
			{
				MonoSingleton<GameInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Diamond);
				IAPController.source = "POWER_UPS";
				switch (id)
				{
				case PowerUp.CatAngel:
					IAPController.puName = "DOG_ANGEL";
					break;
				case PowerUp.CatPow:
					IAPController.puName = "DOG_PAW";
					break;
				case PowerUp.CatRun:
					IAPController.puName = "DOG_GALLOP";
					break;
				}
			}, cancelAct, enable);
		}
		// Plays on both the purchase and the not-enough-diamonds branch.
		Singleton<SoundController>.Instance.playButtonSound();
	}

	public void OnBuy1ButtonClick()
	{
		buttonClick(powerupShopProp.Price1, powerupShopProp.Num1);
	}

	public void OnBuy2ButtonClick()
	{
		buttonClick(powerupShopProp.Price2, powerupShopProp.Num2);
	}

	public void OnBuy3ButtonClick()
	{
		buttonClick(powerupShopProp.Price3, powerupShopProp.Num3);
	}
}
