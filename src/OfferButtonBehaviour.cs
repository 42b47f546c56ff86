/*
 * Shows a countdown button for the current timed offer and opens its dialog. Each frame it hides
 * itself when there is no offer, the offer is bought or a tutorial is running; otherwise it writes
 * the time left as hours:minutes:seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OfferButtonBehaviour : MonoBehaviour
{
    public static bool IsEngageValid = false;

    public Text Time;

    private string _hours;
    private string _minutes;
    private string _seconds;
    private double _remainSeconds;
    public bool IsEngaging;
    private void Awake()
    {
        if (GameConsts.TimeOffer == null || GameConsts.TimeOffer.IsBought)
        {
            gameObject.SetActive(false);
        }
    }
    private void Update()
    {
        if (GameConsts.TimeOffer == null || GameConsts.TimeOffer.IsBought || Singleton<TutorialManager>.Instance.IsTutorialRuning)
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
            return;
        }
        // Remaining time is the end date minus UTC now, truncated to whole seconds before
        // formatting.
        _remainSeconds = (GameConsts.TimeOffer.EndDate - DateTime.UtcNow).TotalSeconds;
        GameUtils.formatTimeHHMM((long)_remainSeconds, ref _hours, ref _minutes, ref _seconds);
        Time.text = _hours + ":" + _minutes + ":" + _seconds;
        // On expiry a local offer is recorded as used and saved, and the button hides.
        if (_remainSeconds <= 0)
        {
            if (Singleton<AnalyticManager>.Instance.IsLocalOffer(GameConsts.TimeOffer.DecisionPoint))
            {
                GameConsts.UsedLocalOffer.Add(GameConsts.TimeOffer.OfferString);
                GameUtils.SaveUsedOffer();
            }
            gameObject.SetActive(false);
        }
    }
    public void OpenOffer()
    {
        // IsEngaging stops a second tap from opening another dialog while it is true.
        if (IsEngaging == false && GameConsts.TimeOffer != null)
        {
            MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true, true);
            AppManager.ShowDialog<DialogDDNAOffer>("prefabs/simulation/DialogDDNAOffer").SetDialogData(GameConsts.TimeOffer);
            IsEngaging = true;
        }
        
    }
}
