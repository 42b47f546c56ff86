/*
 * Asks the player to rate the game in up to two steps on one dialog. IsCheckRate and IsHateRate
 * hold the state: accepting the first question leads to a store prompt, and declining leads to a
 * feedback prompt. InitRate picks the message and button texts for the current state. Each change
 * of state runs CloseAndShowAgain, which shrinks the dialog, swaps the text while it is hidden and
 * grows it back, with IsReadyToUse blocking taps during the animation.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DialogRating : Dialog
{
	[Header("UI")]
	[SerializeField]
	private Button UIAccept;

	[SerializeField]
	private Button UICancel;

	[SerializeField]
	private Text UIDescription;

	[SerializeField]
	private Text UICancelDescription;

	[SerializeField]
	private Text UIAcceptDescription;

	protected bool IsCheckRate;

	protected bool IsHateRate;

	protected bool IsReadyToUse;

	/// <summary>
	/// PlayerPrefs key set to 1 once the player has gone to the store page; it chooses between the
	/// two wordings of the first question.
	/// </summary>
	protected string keyPressOnRate = "[Rate Pressed]";

	protected string KeyEvent = string.Empty;

	protected override void OnEnable()
	{
		base.OnEnable();
		if (AppManager.mCurrentActiveDialog == null)
		{
			AppManager.mCurrentActiveDialog = this;
		}
		// The point name from RateController is sent with each rating analytics event.
		KeyEvent = Singleton<RateController>.Instance.GetPoint();
		IsCheckRate = false;
		IsHateRate = false;
		InitRate();
		IsReadyToUse = true;
	}

	protected void InitRate()
	{
		if (!IsCheckRate)
		{
			if (PlayerPrefs.GetInt(keyPressOnRate, 0) == 0)
			{
				UpdateString(Singleton<GameText>.Instance.TEXT_RATING_MESSAGE_4, Singleton<GameText>.Instance.TEXT_DIALOG_YES, Singleton<GameText>.Instance.TEXT_NOT_REALLY);
			}
			else
			{
				UpdateString(Singleton<GameText>.Instance.TEXT_RATING_MESSAGE_3, Singleton<GameText>.Instance.TEXT_DIALOG_YES, Singleton<GameText>.Instance.TEXT_NOT_REALLY);
			}
		}
		else if (IsHateRate)
		{
			UpdateString(Singleton<GameText>.Instance.TEXT_RATING_MESSAGE_2, Singleton<GameText>.Instance.TEXT_DIALOG_YES, Singleton<GameText>.Instance.TEXT_NO_THANK);
		}
		else
		{
			UpdateString(Singleton<GameText>.Instance.TEXT_RATING_MESSAGE_1, Singleton<GameText>.Instance.TEXT_OK_SURE, Singleton<GameText>.Instance.TEXT_NO_THANK);
		}
	}

	protected void UpdateString(string description, string accept, string cancel)
	{
		UIDescription.text = description;
		UICancelDescription.text = cancel;
		UIAcceptDescription.text = accept;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if (AppManager.mCurrentActiveDialog == this)
		{
			AppManager.mCurrentActiveDialog = null;
		}
		// Brings the simulation UI back only when no other dialog has become the active one.
		if (AppManager.mCurrentActiveDialog == null)
		{
			MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(visible: true);
		}
	}

	public override void OnTouchCloseButton()
	{
		if (IsReadyToUse)
		{
			base.OnTouchCloseButton();
			if (IsCheckRate)
			{
				disable();
				return;
			}
			// A first decline switches to the feedback question instead of closing.
			IsCheckRate = true;
			IsHateRate = true;
			Singleton<AnalyticManager>.Instance.SetRatingEvent(KeyEvent, isRating: false);
			CloseAndShowAgain(InitRate);
		}
	}

	public void OnTouchRate()
	{
		if (IsReadyToUse)
		{
			if (!IsCheckRate)
			{
				IsCheckRate = true;
				Singleton<AnalyticManager>.Instance.SetRatingEvent(KeyEvent, isRating: true);
				CloseAndShowAgain(InitRate);
			}
			else if (IsHateRate)
			{
				MailHelper.SendMailFeedback();
				OnTouchCloseButton();
			}
			else
			{
				// Second step after a positive answer: opens the store page and records the rate
				// key, so later showings use the other first-question wording.
				Application.OpenURL("market://details?id=com.example.fancydogs");
				PlayerPrefs.SetInt(keyPressOnRate, 1);
				OnTouchCloseButton();
			}
		}
	}

	protected void CloseAndShowAgain(Action OnCompletedAppear = null)
	{
		IsReadyToUse = false;
		// Stops any running tween on the transform first, so the shrink and grow do not mix with
		// an earlier animation; each half takes 0.4 seconds.
		base.transform.DOKill();
		base.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).OnComplete(delegate
		{
			if (OnCompletedAppear != null)
			{
				OnCompletedAppear();
			}
			base.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack).OnComplete(delegate
			{
				IsReadyToUse = true;
			});
		});
	}
}
