/*
 * Unlocks the current garden without payment once every entry of the matching building progress
 * record is at least 3. OnEnable fills the title, description and icon from the current garden and
 * the active space (BarkleyBay or WooferDelta), computes IsReadyForUnlock, and then calls Unlock
 * at once; the Unlock button calls the same method. When ready, Unlock adds the garden to the
 * simulation's list, opens the completion dialog and disables this one. The hide callback of
 * OnUnlockCompleted marks the garden unblocked, unlocks its dogs, restarts their digestion timers,
 * adds them to the dog book and saves. The dialog also clears AppManager.mCurrentActiveDialog on
 * enable, and whenever that field points to this dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DialogUnlockGarden : Dialog
{
	#region Variable

	#region Property

	[Header("UI")]
	[SerializeField]
	private Text UITitle;

	[SerializeField]
	private Text UIDescription;

	[SerializeField]
	private Image UIIcon;

	[SerializeField]
	private Button UIUnlock;

	#endregion

	#region Asset

	[Header("Sprites")]
	[SerializeField]
	private Sprite[] SpriteGardensIcon;

	#endregion

	#region Field

	/// <summary>
	/// Recomputed on each OnEnable; Unlock does nothing while this is false.
	/// </summary>
	bool IsReadyForUnlock = false;

	#endregion

	#endregion

	#region Method

	#region Mono

	protected override void Awake()
	{
		base.Awake();

		// ReferenceEquals tests for a real null reference and bypasses Unity's overloaded == for
		// destroyed objects.
		if (!ReferenceEquals(this.UIUnlock, null))
		{
			this.UIUnlock.onClick.AddListener(call: this.Unlock);
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		// Any other dialog marked as active is disabled before this one takes over, and the field
		// is then cleared.
		if (AppManager.mCurrentActiveDialog != null && AppManager.mCurrentActiveDialog != this)
		{
			AppManager.mCurrentActiveDialog.disable();
		}

		AppManager.mCurrentActiveDialog = null;

		try
		{
			if (!ReferenceEquals(MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden, null))
			{
				if (this.UITitle)
				{
					// Titles are mapped by garden id; an id not listed here leaves the title text
					// unchanged.
					switch (MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.mID)
					{
						case "River Side":
							this.UITitle.text = Singleton<GameText>.Instance.TEXT_GARDENNAME_RIVERSIDE;
							break;

						case "Tea House":
							this.UITitle.text = Singleton<GameText>.Instance.TEXT_GARDENNAME_TEAHOUSE;
							break;

						case "River City":
							this.UITitle.text = Singleton<GameText>.Instance.TEXT_GARDENNAME_RIVECITY;
							break;

						case "Royal Backyard":
							this.UITitle.text = Singleton<GameText>.Instance.TEXT_GARDENNAME_ROYAL;
							break;

						case "Outdoor Playground":
							this.UITitle.text = Singleton<GameText>.Instance.TEXT_GARDENNAME_OUTDOOR;
							break;

						case "Art Square":
							this.UITitle.text = Singleton<GameText>.Instance.TEXT_GARDENNAME_ART;
							break;
					}
				}

				if (this.UIDescription)
				{
					string gardenName = string.Empty;

					// BarkleyBay reads gardens_II and WooferDelta reads gardens, both at
					// mInfo.mIndex - 1. An unmatched id formats an empty name into
					// TEXT_DES_UNLOCK_NEXT_LAND, and any other space leaves the description
					// untouched.
					switch (MonoSingleton<AppManager>.Instance.currentSpace)
					{
						case NameOfSpace.BarkleyBay:
							switch (PlayerDataManager.Instance.Current.gardens_II[MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.mIndex - 1].mID)
							{
								case "Royal Backyard":
									gardenName = Singleton<GameText>.Instance.TEXT_GARDENNAME_ROYAL;
									break;

								case "Outdoor Playground":
									gardenName = Singleton<GameText>.Instance.TEXT_GARDENNAME_OUTDOOR;
									break; 

								case "Art Square":
									gardenName = Singleton<GameText>.Instance.TEXT_GARDENNAME_ART;
									break; 
							}

							this.UIDescription.text = string.Format(
								format: Singleton<GameText>.Instance.TEXT_DES_UNLOCK_NEXT_LAND,
								gardenName
							);
							break;

						case NameOfSpace.WooferDelta:
							switch (PlayerDataManager.Instance.Current.gardens[MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.mIndex - 1].mID)
							{
								case "River Side":
									gardenName = Singleton<GameText>.Instance.TEXT_GARDENNAME_RIVERSIDE;
									break;

								case "Tea House":
									gardenName = Singleton<GameText>.Instance.TEXT_GARDENNAME_TEAHOUSE;
									break;

								case "River City":
									gardenName = Singleton<GameText>.Instance.TEXT_GARDENNAME_RIVECITY;
									break;
							}

							this.UIDescription.text = string.Format(
								format: Singleton<GameText>.Instance.TEXT_DES_UNLOCK_NEXT_LAND,
								gardenName
							);
							break;
					}
				}

				// Readiness uses the active space's building progress list at mIndex - 1, or entry
				// 0 when mIndex is 0 or less, so no negative index is ever read.
				if (MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex > 0)
				{
					switch (MonoSingleton<AppManager>.Instance.currentSpace)
					{
						case NameOfSpace.BarkleyBay:
							this.IsReadyForUnlock = this.IsCompletedBuilder(PlayerDataManager.Instance.Current.listBuildingProgress_II[MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex - 1]);
							break;

						case NameOfSpace.WooferDelta:
							this.IsReadyForUnlock = this.IsCompletedBuilder(PlayerDataManager.Instance.Current.listBuildingProgress[MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex - 1]);
							break;
					}					
				}
				else
				{
					switch(MonoSingleton<AppManager>.Instance.currentSpace)
					{
						case NameOfSpace.BarkleyBay:
							this.IsReadyForUnlock = this.IsCompletedBuilder(PlayerDataManager.Instance.Current.listBuildingProgress_II[0]);
							break;

						case NameOfSpace.WooferDelta:
							this.IsReadyForUnlock = this.IsCompletedBuilder(PlayerDataManager.Instance.Current.listBuildingProgress[0]);
							break;
					}
				}

				// The icon array is indexed by mIndex itself, not mIndex - 1, and only when the
				// array is long enough; mIndex 2 needs at least 3 sprites.
				if (this.SpriteGardensIcon.Length > MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex && this.UIIcon)
				{
					this.UIIcon.sprite = this.SpriteGardensIcon[MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex];
				}

				// If the progress check passed, this completes the unlock as soon as the dialog
				// opens. Otherwise nothing happens until the button is pressed, which still
				// requires IsReadyForUnlock.
				this.Unlock();
			}
		}
		catch (UnityException exception)
		{
			// On a UnityException the texts fall back to a generic title and the
			// upgrade-previous-land description. The error is then rethrown with a prefix, so the
			// font lines below are skipped.
			if (this.UITitle)
			{
				this.UITitle.text = "Garden";
			}

			if (this.UIDescription)
			{
				this.UIDescription.text = string.Format(
					format: Singleton<GameText>.Instance.TEXT_DES_UPGRADE_PREVIOUS_LAND
				);
			}

			throw new UnityException(string.Format(
				format: "[Dialog Unlock Garden] {0}",
				exception.Message
			));
		}

		this.UITitle.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		this.UIDescription.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		if (AppManager.mCurrentActiveDialog == this)
		{
			AppManager.mCurrentActiveDialog = null;
		}
	}

	#endregion

	#region Private

	/// <summary>
	/// Returns true only when every progress entry is 3 or more: {3, 4, 3} passes, {3, 2, 5} fails
	/// at the second entry, and an empty array passes.
	/// </summary>
	protected bool IsCompletedBuilder(BuildingLevelProgress param)
	{
		for (int i = 0; i < param.progress.Length; i++)
		{
			if (param.progress[i] < 3)
			{
				return false;
			}
		}

		return true;
	}

	protected void Unlock()
	{
		// Does nothing unless a current garden exists and the last OnEnable found the garden
		// ready.
		if (!ReferenceEquals(MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden, null) && this.IsReadyForUnlock)
		{
			try
			{
				// The order is: start the unlock, release the active dialog slot, then show the
				// completion dialog. An exception is rethrown with a prefix, which skips
				// disable().
				this.OnUnlockCompleted();

				if (AppManager.mCurrentActiveDialog == this)
				{
					AppManager.mCurrentActiveDialog = null;
				}

				MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowDialogCompletedUnlockGarden();
			}
			catch (UnityException exception)
			{
				throw new UnityException(string.Format(
					format: "[On Completed Unlock Garden] {0}",
					exception.Message
				));
			}

			this.disable();
		}
	}

	/// <summary>
	/// The garden is added to gardenList and the offer event is sent immediately; its saved state
	/// changes only when the hide callback runs.
	/// </summary>
	protected void OnUnlockCompleted()
	{
		//Add To List
		MonoSingleton<SimulationInstanceBehaviour>.Instance.gardenList.Add(
			item: MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden
		);

		string gardenId = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.mID;
		Singleton<AnalyticManager>.Instance.EngageOffer("OfferUnlockGardenDecisionPoint", null, gardenId);

		hideWithAction(() =>
		{
			this.disable();

			//Update Info
			MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.isUnblock = true;

			foreach (KeyValuePair<int, DogProperties> iter in MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.dogList)
			{
				iter.Value.IsLocked = false;
				// Each dog's digestion clock restarts at the unlock time, taken from
				// GameUtils.getCurrentTimeSecond.
				iter.Value.startDigestionTime = GameUtils.getCurrentTimeSecond();

				PlayerDataManager.Instance.AddToDogBook(iter.Value.skin);
			}

			PlayerDataManager.Instance.Save();
			int indexBuilder = -1;

			switch (MonoSingleton<AppManager>.Instance.currentSpace)
			{
				case NameOfSpace.BarkleyBay:
					foreach (var gardenInfo in PlayerDataManager.Instance.Current.gardens_II)
					{
						if (gardenInfo.isUnblock)
						{
							indexBuilder++;
						}
					}
					break;

				case NameOfSpace.WooferDelta:
					foreach (var gardenInfo in PlayerDataManager.Instance.Current.gardens)
					{
						if (gardenInfo.isUnblock)
						{
							indexBuilder++;
						}
					}
					break;
			}
			
			// The dog book is reloaded last, after the skins were added and the data saved.
			MonoSingleton<SimulationInstanceBehaviour>.Instance.ReloadDogBook();
		});
	}

	#endregion

	#endregion
}
