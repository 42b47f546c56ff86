/*
 * Represents one selectable space on the teleport screen, bound to a single nameOfSpace value. On
 * enable, it shows arrows if this is the space currently loading, shows the mask and the unlock
 * condition while the space is locked, and fills in localized text. Touching an unlocked space
 * other than the current one stores it as the current space and loads its scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemTeleport : MonoBehaviour {
	[Header("UI")]
	[SerializeField]
	private Transform UIMask;

	[SerializeField]
	private Transform UIArrows;

	[SerializeField]
	NameOfSpace nameOfSpace;

	[SerializeField]
	private Transform Descriptions;

	[SerializeField]
	private Text UIDescription;

	[SerializeField]
	private Text TitleNameOfGarden;

	protected DialogTeleport dialogTeleport;

	/// <summary>
	/// Compares case-insensitively after trimming, so " barkleybay" matches BarkleyBay.
	/// </summary>
	public bool IsCompareNameOfSpace (string name)
	{
		return this.nameOfSpace.ToString().ToLower().Trim() == name.ToLower().Trim();
	}
	public void OnEnable()
	{
		this.UIArrows.gameObject.SetActive (
		    this.IsCompareNameOfSpace(PlayerDataManager.Instance.Current.currentSpaceLoading));
		CheckUnlock();
		this.UpdateText();
	}
	public void UpdateText()
	{
		// Each space's unlock condition names the other space.
		if (this.nameOfSpace == NameOfSpace.BarkleyBay) {
			this.UIDescription.text = string.Format(
				Singleton<GameText>.Instance.TEXT_DES_CONDITIONS_UNLOCK, Singleton<GameText>.Instance.TEXT_SPACENAME_WOOFERDELTA);
		} else if (this.nameOfSpace == NameOfSpace.WooferDelta) {
			this.UIDescription.text = string.Format(
				Singleton<GameText>.Instance.TEXT_DES_CONDITIONS_UNLOCK, Singleton<GameText>.Instance.TEXT_SPACENAME_BARKLEYBAY);
		} else {
			// Any other space gets placeholder text.
			this.UIDescription.text = "Loading...";
		}
		this.UIDescription.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);	

		switch (this.nameOfSpace)
        {
            case NameOfSpace.BarkleyBay:
                // The title is optional; Unity's null check skips it when it is not assigned.
                if (this.TitleNameOfGarden) {
                    this.TitleNameOfGarden.text = Singleton<GameText>.Instance.TEXT_SPACENAME_BARKLEYBAY;
                    this.TitleNameOfGarden.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
                }
                break;
            case NameOfSpace.WooferDelta:
                if (this.TitleNameOfGarden) {
                    this.TitleNameOfGarden.text = Singleton<GameText>.Instance.TEXT_SPACENAME_WOOFERDELTA;
                    this.TitleNameOfGarden.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
                }
                break;
            default:
                break;
        }
    }

	public void TouchSelectTheSpace()
	{
		// Reselecting the current space or touching a locked one does nothing. This comparison is
		// exact, unlike IsCompareNameOfSpace.
		if (PlayerDataManager.Instance.Current.currentSpaceLoading == this.nameOfSpace.ToString() && !string.IsNullOrEmpty(this.nameOfSpace.ToString())) {
			return;
		}
		if (!this.IsUnlock()) {
			return;
		}

		// The choice is stored before the scene load. Each space has its own scene, and 50 is
		// passed to the loader for both.
		PlayerDataManager.Instance.Current.currentSpaceLoading = this.nameOfSpace.ToString();
		MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogBuilding.Hide();
		switch (this.nameOfSpace) {
			case NameOfSpace.WooferDelta:
				MonoSingleton<AppManager>.Instance.currentSpace = NameOfSpace.WooferDelta;
				Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene("State_Simulation", 50);
				break;
			case NameOfSpace.BarkleyBay:
				MonoSingleton<AppManager>.Instance.currentSpace = NameOfSpace.BarkleyBay;
				Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene("State_Simulation_II", 50);
				break;
		}
	}

	public void CheckUnlock()
	{
		bool isUnlock = this.IsUnlock();
		this.Descriptions.gameObject.SetActive (!this.IsUnlock ());
		this.UIMask.gameObject.SetActive (!isUnlock);
	}

	/// <summary>
	/// Unlocked only when the key exists and its value is true; a missing key counts as locked.
	/// </summary>
	public bool IsUnlock ()
	{
		var nameOfSpace = this.nameOfSpace.ToString ();
		var state = true;
		return PlayerDataManager.Instance.Current.SpaceStateUnlock.Contains (nameOfSpace) &&
			(PlayerDataManager.Instance.Current.SpaceStateUnlock [nameOfSpace] == state);
	}
}
