/*
 * Shows a thank-you message whose description and OK label come from GameText. It closes on the OK
 * button or the back key, destroying itself and then running mEndAction, or re-showing the
 * simulation UI when no end action is set and a simulation scene is active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DialogThankYouBehaviour : Dialog
{
	protected override void Init()
	{
		base.Init();
		Text text = AppManager.SafeGetChildComponent<Text>(base.transform, new int[]
		{
			0,
			0,
			0,
			-1
		});
		AppManager.SafeSetText(text, Singleton<GameText>.Instance.TEXT_PREFAB_THANK_YOU_DESC);
		TextMesh textMesh = AppManager.SafeGetChildComponent<TextMesh>(base.transform, new int[]
		{
			1,
			2,
			0,
			-1
		});
		AppManager.SafeSetTextMesh(textMesh, Singleton<GameText>.Instance.TEXT_DIALOG_OK);
	}

	public void OnTouchOkButton()
	{
		Singleton<SoundController>.Instance.playButtonSound();
		base.hideWithAction(delegate
		{
			this.destroy();
			if (this.mEndAction != null)
			{
				this.mEndAction();
			}
			else
			{
				if(SceneManager.GetActiveScene().name == "State_Simulation" || SceneManager.GetActiveScene().name == "State_Simulation_II")
				{
					MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
				}
			}
		});
	}

	/// <summary>
	/// The back key takes the same close path as the OK button.
	/// </summary>
	public override void OnTouchBackKey()
	{
		this.OnTouchOkButton();
	}
}
