/*
 * Shows a badge counting how many parts of the newest garden building can be upgraded with the
 * player's current coins, and hides the badge when that count is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateBuildingBadgeNumber : MonoBehaviour {
	[SerializeField]
	private Text txtNumber;

	[SerializeField]
	private GardenBuilderConfig[] buildingConfigs;

	public void UpdateNumber(){
		// Uses the last garden as the index, clamped into the config range; an empty garden list
		// gives 0.
		int currentBuildingIndex = MonoSingleton<SimulationInstanceBehaviour>.Instance.gardenList.Count - 1;
		if (currentBuildingIndex < 0) {
			currentBuildingIndex = 0;
		}

		if (currentBuildingIndex >= this.buildingConfigs.Length) {
			currentBuildingIndex = this.buildingConfigs.Length - 1;
		}

		// BarkleyBay reads the _II progress list; WooferDelta and any other space read the first
		// list.
		var BuildingProgress = PlayerDataManager.Instance.Current.listBuildingProgress[currentBuildingIndex];
		switch (MonoSingleton<AppManager>.Instance.currentSpace) {
		case NameOfSpace.BarkleyBay:
			BuildingProgress = PlayerDataManager.Instance.Current.listBuildingProgress_II[currentBuildingIndex];
			break;
		case NameOfSpace.WooferDelta:
			BuildingProgress = PlayerDataManager.Instance.Current.listBuildingProgress[currentBuildingIndex];
			break;
		}
		var amount =0;
		for (int i = 0; i < BuildingProgress.progress.Length; i++) {
			
			// Is not ready completed
			if (BuildingProgress.progress [i] < 3) {
				
				int currentCoin = PlayerDataManager.Instance.Current.coin;
				
				// A part's progress value selects its next coin price, and parts at 3 are skipped
				// as finished. Progress 1 with 100 coins counts if coin[1] is 100 or less.
				if (currentCoin >= buildingConfigs [currentBuildingIndex].priceArray [i].coin [BuildingProgress.progress [i]]) {
					amount++;
				}
			}
		}

		// Toggles the parent so the badge background hides together with the number.
		if (amount > 0) {
			this.txtNumber.transform.parent.gameObject.SetActive (true);
			this.txtNumber.text = amount.ToString ();
		} else {
			this.txtNumber.transform.parent.gameObject.SetActive (false);
		}

	}
}
