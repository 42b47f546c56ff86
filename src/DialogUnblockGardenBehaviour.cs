/*
 * Sells the unlock of the current locked garden for coins or diamonds. Prices, sale percentages,
 * art and titles come from per-garden arrays indexed by the garden's mIndex minus one, so mIndex
 * must be 1 to 4 for the four-entry arrays. enable() runs Init, then shows either the normal buy
 * buttons or the sale buttons with a struck-through original price, and stores the chosen prices
 * for the touch handlers. A successful purchase deducts the currency and calls _unblockBoard,
 * which adds the garden to the simulation's list and, in the hide callback, marks it unblocked,
 * unlocks its dogs and saves; a shortfall hides the UI and offers the matching shop.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DialogUnblockGardenBehaviour : Dialog
{
	public Sprite[] textures;
	public Image avatar;
	public Text title;
	public Button BtnBuyCoin;
	public Button BtnBuyCoinSale;
	public Button BtnBuyDiamond;
	public Button BtnBuyDiamondSale;
	private string[] listTitle;	
	/// <summary>
	/// One entry per lockable garden, indexed by mIndex - 1; for example, COIN_COST[2] is 50000 for
	/// mIndex 3.
	/// </summary>
	private int[] COIN_COST = new int[] {
		2000,
		10000,
		50000,
		250000
	};
	private int[] DIAMOND_COST = new int[] {
		80,
		200,
		200,
		200
	};
	/// <summary>
	/// Set by enable() and read by the touch handlers, so a purchase charges the price that was
	/// last displayed.
	/// </summary>
	private int price_coin;
	private int price_diamond;
	

	/// <summary>
	/// Sale percentages per garden, with the same indexing as the cost arrays; a value above 0
	/// switches the dialog to the sale text and the sale buttons.
	/// </summary>
	private int[] SALE_PERCENT = new int[4];

	/// <summary>
	/// Unloads each garden sprite through Resources.UnloadAsset when the dialog is destroyed, and
	/// clears its slot.
	/// </summary>
	private void OnDestroy()
	{
		for(int i = 0; i < textures.Length; i++)
		{
			Resources.UnloadAsset(textures[i]);
			textures[i] = null;
		}
	}

	protected override void Init()
	{
		base.Init();
		Text component = AppManager.SafeGetChildComponent<Text>(base.transform, new int[]
		{
			2,
			-1,
			-1,
			-1
		});
		component.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		this.title.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		listTitle = Singleton<GameText>.Instance.UNLOCKGARDENTITLES;
		// saleIndex holds the current garden's sale percentage; a value of 1 or more selects the
		// sale text, with that percentage formatted in.
		int saleIndex = SALE_PERCENT[MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex - 1];
		if(saleIndex >= 1)
			AppManager.SafeSetText(component, Singleton<GameText>.Instance.ConvertText(string.Format(Singleton<GameText>.Instance.TEXT_FROZEN_BAMBOO_SALE_OFF, saleIndex), 30, 7));
		else
			AppManager.SafeSetText(component, Singleton<GameText>.Instance.ConvertText(Singleton<GameText>.Instance.TEXT_PREFAB_UNLOCK_GARDEN_DESC, 30, 7));
	}

	public override void enable()
	{
		// Init is called here on every enable, before base.enable().
		Init();
		base.enable();
		var salePercent = SALE_PERCENT[MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex - 1];
		avatar.sprite = textures[MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex - 1];
		title.text = listTitle[MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex - 1];
		if(salePercent > 0)
		{
			var originalCoinPrice = COIN_COST[MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex - 1];
			var originalDiamondPrice = DIAMOND_COST[MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex - 1];
			// Example: a 25% sale on the first garden turns 2000 coins into 1500 and 80 diamonds
			// into 60.
			price_coin = GetSalePrice(originalCoinPrice, salePercent);
			price_diamond = GetSalePrice(originalDiamondPrice, salePercent);

			// Only one pair of buttons is active at a time. The sale buttons carry the new price
			// at child 0 and the struck-through original at child 1.
			BtnBuyCoin.gameObject.SetActive(false);
			BtnBuyDiamond.gameObject.SetActive(false);
			BtnBuyCoinSale.gameObject.SetActive(true);
			BtnBuyDiamondSale.gameObject.SetActive(true);

			BtnBuyCoinSale.transform.GetChild(0).GetComponent<Text>().text = price_coin.ToString();
			BtnBuyCoinSale.transform.GetChild(1).GetComponent<Text>().text = StrikeThought(originalCoinPrice.ToString());
			BtnBuyDiamondSale.transform.GetChild(0).GetComponent<Text>().text = price_diamond.ToString();
			BtnBuyDiamondSale.transform.GetChild(1).GetComponent<Text>().text = StrikeThought(originalDiamondPrice.ToString());
		}
		else
		{
			price_coin = COIN_COST[MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex - 1];
			price_diamond = DIAMOND_COST[MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex - 1];

			BtnBuyCoin.gameObject.SetActive(true);
			BtnBuyDiamond.gameObject.SetActive(true);
			BtnBuyCoinSale.gameObject.SetActive(false);
			BtnBuyDiamondSale.gameObject.SetActive(false);

			BtnBuyCoin.transform.GetChild(0).GetComponent<Text>().text = price_coin.ToString();
			BtnBuyDiamond.transform.GetChild(0).GetComponent<Text>().text = price_diamond.ToString();
		}

	}

	protected override void OnEnable()
	{
		base.OnEnable();
		//Disable dialog storage waiting
		AppManager.mCurrentActiveDialog = null;
	}
	
	public void OnTouchCoinButton()
	{
		// Coins are deducted before _unblockBoard. The analytics event follows, with an item name
		// taken from the garden id, or NONE for any other id.
		if(PlayerDataManager.Instance.Current.coin >= price_coin)
		{
			PlayerDataManager.Instance.Current.coin -= price_coin;
			_unblockBoard();

			var itemName = "NONE";
			switch(MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.mID)
			{
				case "GardenFall":
					itemName = "RED_LEAVES";
					break;
				
				case "GardenWinter":
					itemName = "FROZEN BAMBOO";
					break;

				case "GardenGalaxy":
					itemName = "GALAXY";
					break;

				case "GardenCandy":
					itemName = "CANDY";
					break;
			}
			Singleton<AnalyticManager>.Instance.SetCoinUseEvent(price_coin, MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.mID, "GARDEN_UNLOCK", itemName);

		}
		else
		{
			//Hide dialog lock garden
			MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true, true);

			// The yes callback opens the coin shop, passing one callback that re-shows the
			// simulation UI and one that sets MoreCoins.Instance.source. The other callback
			// re-shows the simulation UI directly.
			AppManager.ShowAlert(
				Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_COIN_TITLE,
				Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_COIN_DESC,
				delegate
				{
					MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Coin, delegate
					{
						MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
					}, delegate
					{
						MoreCoins.Instance.source = "UNLOCK_GARDEN";
					});
				},
				delegate
				{
					//Show dialog lock garden
					MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
				},
				string.Empty,
				-9999,
				"overlay");
		}
	}

	public void OnTouchDiamondButton()
	{
		if(PlayerDataManager.Instance.Current.diamond >= price_diamond)
		{
			var itemName = "NONE";
			switch(MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.mID)
			{
				case "GardenFall":
					itemName = "RED_LEAVES";
					break;
				
				case "GardenWinter":
					itemName = "FROZEN BAMBOO";
					break;

				case "GardenGalaxy":
					itemName = "GALAXY";
					break;

				case "GardenCandy":
					itemName = "CANDY";
					break;
			}
			// Unlike the coin path, the analytics event here is sent before the diamonds are
			// deducted.
			Singleton<AnalyticManager>.Instance.SetDiamondUseEvent(price_diamond, "UNLOCK_GARDEN", itemName, "UNLOCK_GARDEN", "NONE");
			PlayerDataManager.Instance.Current.diamond -= price_diamond;
			_unblockBoard();
		}
		else
		{
			//Hide dialog lock garden
			MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true, true);

			// Mirrors the coin shortfall path, but opens the diamond shop and sets
			// IAPController.source instead.
			AppManager.ShowAlert(
				Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE,
				Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC,
				delegate
				{
					MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Diamond, delegate
					{
						MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
					}, delegate
					{
						IAPController.source = "UNLOCK_GARDEN";
					});
				},
				delegate
				{
					//Show dialog lock garden
					MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
				},
				string.Empty,
				-9999,
				"overlay");
		}
	}

	private void _unblockBoard()
	{
		// mIndex 1 reports RED_LEAVES; every other garden reports FROZEN BAMBOO.
		if(MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex - 1 == 0)
		{
			Singleton<AnalyticManager>.Instance.SetExtendGardenEvent("RED_LEAVES");
		}
		else
		{
			Singleton<AnalyticManager>.Instance.SetExtendGardenEvent("FROZEN BAMBOO");
		}
		Singleton<SoundController>.Instance.playButtonSound();
		if (MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden == null)
		{
			return;
		}
		MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateCoinAndDiamond(true);
		// The garden joins gardenList right away, while its unlock flags are set only in the hide
		// callback below.
		MonoSingleton<SimulationInstanceBehaviour>.Instance.gardenList.Add(MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden);
		hideWithAction(delegate
		{
			disable();
			MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.isUnblock = true;
			MonoSingleton<SimulationInstanceBehaviour>.Instance.ReloadDogBook();
			foreach (KeyValuePair<int, DogProperties> keyValuePair in MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.dogList)
			{
				keyValuePair.Value.IsLocked = false;
			}
			// The currency the caller already deducted in memory is persisted here, together with
			// isUnblock and the unlocked dogs.
			PlayerDataManager.Instance.Save();
			int indexBuilder = -1;
			foreach (GardenInfo item in PlayerDataManager.Instance.Current.gardens)
			{
				if (item.isUnblock)
				{
					indexBuilder++;
				}
			}
		});
	}

	/// <summary>
	/// Keeps the remaining share and truncates: 250000 at 10% gives (int)(250000 * 0.9) = 225000,
	/// and 80 at 33% gives (int)(53.6) = 53.
	/// </summary>
	private int GetSalePrice(int originalPrice, int salePercent)
	{
		if(salePercent == 0) return originalPrice;
		return (int)(originalPrice * ((100 - salePercent) / 100f));
	}
	/// <summary>
	/// Follows each character with U+0336, the combining long stroke overlay, so the text renders
	/// struck through; "80" becomes 8, U+0336, 0, U+0336.
	/// </summary>
	private string StrikeThought(string s)
	{
		string strikeThrough = string.Empty;
		foreach (char c in s){
			strikeThrough = strikeThrough + c + '\u0336';
		}
		return strikeThrough;
	}
}
