/*
 * Picks a deltaDNA engagement for an in-game offer, sends it with player stats, and turns the
 * reply into a dialog, an offer button state or a not-available message. EngageOffer builds the
 * request and reads the reply, then hands it to CheckOfferCorrectness. CheckOfferCorrectness sends
 * offers with a duration of zero or less down the one-time path and the rest down the timed path.
 * Timed offers are compared with the shared GameConsts.TimeOffer. Local offers that have ended,
 * been bought or already been used are added to GameConsts.UsedLocalOffer and saved, which also
 * blocks later one-time offers with the same string.
 */
using System;
using System.Collections.Generic;

using DeltaDNA;

using UnityEngine;

public class DDNAOfferManager
{
    #region Private Members

    // contains decision points for event offers
    private List<string> _eventOfferDecisionPoints;

    // contains decision points for local offers
    private List<string> _localOfferDecisionPoints;

    #endregion

    #region Constructor

    /// <summary>
    ///		Constructor
    /// </summary>
    public DDNAOfferManager()
    {
        // Event points are the two that CheckCurrentOffer requests together; IsEvenOffer tests
        // membership in this list.
        _eventOfferDecisionPoints = new List<string>() {
            "OfferDecisionPoint",
            "OfferMatch3DecisionPoint"
        };

        // A stored time offer from one of these points blocks the event requests in
        // CheckCurrentOffer until it ends, and IsCurrentOfferFinish records it as used once it
        // does.
        _localOfferDecisionPoints = new List<string>() {
            "OfferLevelUpDecisionPoint",
            "OfferOutOfHeartDecisionPoint",
            "OfferOutOfMoveDesicionPoint",
            "OfferUnlockGardenDecisionPoint",
            "OfferMissionDecisionPoint"
        };
    }

    #endregion

    #region Public Members

    /// <summary>
    ///		Engage offer with the proper decision point key.
    /// </summary>
    /// <param name="decisionPoint"></param>
    public void EngageOffer(string decisionPoint, DialogDDNAOffer dialog, string unlockedGardenName = "")
    {
        // Until the basic tutorial is finished nothing is requested, so no callback runs and a
        // passed dialog is left untouched.
        if (!PlayerDataManager.Instance.Current.IsFinishBasicTutorial)
        {
            return;
        }
        Engagement engagement = null;

        // Each case attaches the player values that decision point is keyed on before the request
        // is sent.
        switch (decisionPoint)
        {
            // if newDecisionPoint is one of the event triggered point    
            case "OfferDecisionPoint":

                var Cats = MonoSingleton<SimulationInstanceBehaviour>.Instance.AllCatsInData();
                // Coin, diamond and level are read from the current player data at the moment of
                // the request.
                engagement = new Engagement(decisionPoint)
                                 .AddParam("coinLeft", PlayerDataManager.Instance.Current.coin)
                                 .AddParam("diamondLeft", PlayerDataManager.Instance.Current.diamond)
                                 .AddParam("levelOfUser", PlayerDataManager.Instance.Current.Level);
                break;
            case "OfferMatch3DecisionPoint":
                // The powerup counters go out under dog-named keys: powerupbreak as dogPawLeft,
                // powerupclear as dogGallopLeft, powerupdestroy as dogAngelLeft; the out-of-move
                // case uses the same mapping.
                engagement = new Engagement(decisionPoint)
                                 .AddParam("dogPawLeft", PlayerDataManager.Instance.Current.powerupbreak)
                                 .AddParam("dogGallopLeft", PlayerDataManager.Instance.Current.powerupclear)
                                 .AddParam("dogAngelLeft", PlayerDataManager.Instance.Current.powerupdestroy);
                break;

            case "OfferLevelUpDecisionPoint":
                engagement = new Engagement(decisionPoint)
                                 .AddParam("levelOfUser", PlayerDataManager.Instance.Current.Level);
                break;

            case "OfferOutOfHeartDecisionPoint":
                engagement = new Engagement(decisionPoint)
                                 .AddParam("levelOfUser", PlayerDataManager.Instance.Current.Level)
                                 .AddParam("diamondLeft", PlayerDataManager.Instance.Current.diamond);
                break;

            case "OfferOutOfMoveDesicionPoint":
                engagement = new Engagement(decisionPoint)
                                 .AddParam("dogAngelLeft", PlayerDataManager.Instance.Current.powerupdestroy)
                                 .AddParam("dogGallopLeft", PlayerDataManager.Instance.Current.powerupclear)
                                 .AddParam("dogPawLeft", PlayerDataManager.Instance.Current.powerupbreak)
                                 .AddParam("levelOfUser", PlayerDataManager.Instance.Current.Level);
                break;

            case "OfferUnlockGardenDecisionPoint":
                // The garden name comes only from the optional argument, which is an empty string
                // for every caller that does not pass it.
                engagement = new Engagement(decisionPoint)
                                 .AddParam("justUnlockedGarden", unlockedGardenName);
                break;

            default:
                break;
        }

        DDNA.Instance.RequestEngagement(engagement, (response) =>
        {
            string imageUrl = string.Empty;
            string offer = string.Empty;

            try
            {
                object value;
                // Any non-null isCachedResponse value makes the reply count as unavailable, so
                // only a reply without that flag can open an offer.
                response.TryGetValue("isCachedResponse", out value);
                if (value != null)
                {
                    if (dialog)
                    {
                        dialog.ShowOfferNotAvailable();
                    }
                    return;
                }
                // A missing key throws KeyNotFoundException, and a value that is not a dictionary
                // leaves null for the next index to throw on; both end in the catch below.
                var image = response["image"] as Dictionary<string, object>;
                imageUrl = image["url"] as string;
                var parameters = response["parameters"] as Dictionary<string, object>;
                offer = parameters["offerString"] as string;
                CheckOfferCorrectness(decisionPoint, imageUrl, offer, dialog);
            }
            catch
            {
                // Any exception ends here, including ones from CheckOfferCorrectness and the
                // dialog code it reaches; without a dialog it is dropped silently.
                if (dialog)
                {
                    dialog.ShowOfferNotAvailable();
                }
            }
        });
    }

    /// <summary>
    ///		Check current offer data is proper to show offer.
    /// </summary>
    /// <param name="newDecisionPoint"></param>
    /// <param name="imageUrl"></param>
    /// <param name="offer"></param>
    /// <param name="dialog"></param>
    private void CheckOfferCorrectness(string newDecisionPoint, string imageUrl, string offer, DialogDDNAOffer dialog = null)
    {
        string offerName = string.Empty, itemType = string.Empty, dateString = string.Empty;
        int duration;
        List<string> reward;
        // Only dateString and duration from the unpacked offer are used by the code below.
        DialogDDNAOffer.DeSerializeOffer(offer, out offerName, out itemType, out dateString, out duration, out reward);

        // if duration <= 0, show normal offer, if not, show time offer.
        if (duration <= 0)
        {
            // The dialog argument is not forwarded, so one-time offers are shown through
            // AppManager and never through the caller's dialog.
            ShowOneTimeOffer(newDecisionPoint, imageUrl, offer);
        }
        else
        {
            // Passing the new point matters here: a running event offer blocks a new local offer,
            // but a new event offer always gets through.
            if (IsCurrentOfferFinish(newDecisionPoint))
            {
                ShowTimeOffer(newDecisionPoint, imageUrl, offer, dateString, duration, dialog);
            }
        }
    }

    /// <summary>
    ///		Check current time offer is finish or not.
    /// </summary>
    /// <returns></returns>
    public void CheckCurrentOffer()
    {
        // A pending level-up comes first: only the level-up offer is requested on this call. The
        // flag is then cleared so the next call reaches the checks below.
        if (GameConsts.IsJustLevelUp)
        {
            EngageOffer("OfferLevelUpDecisionPoint", null, string.Empty);
            GameConsts.IsJustLevelUp = false;
            return;
        }

        if (GameConsts.TimeOffer != null)
        {
            // A local time offer that is still running keeps the offer button visible and skips
            // both event requests. The missing decision point argument makes no difference for a
            // stored local offer.
            if (IsLocalOffer(GameConsts.TimeOffer.DecisionPoint))
            {
                if (!IsCurrentOfferFinish())
                {
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.offerButton.SetActive(true);
                    return;
                }
            }
        }
        // Both event points are requested without a dialog, so a failed or unavailable reply only
        // skips or hides the offer.
        EngageOffer("OfferDecisionPoint", null, string.Empty);
        EngageOffer("OfferMatch3DecisionPoint", null, string.Empty);
    }

    #region Utils


    /// <summary>
    ///		Check current offer is finish or not
    /// </summary>
    /// <param name="newDecisionPoint"></param>
    /// <returns></returns>
    private bool IsCurrentOfferFinish(string newDecisionPoint = "")
    {
        // With no stored offer, the current offer counts as finished, so any new timed offer may
        // be shown.
        if (GameConsts.TimeOffer == null)
        {
            return true;
        }

        if (IsLocalOffer(GameConsts.TimeOffer.DecisionPoint))
        {
            // time finish
            if (DateTime.UtcNow > GameConsts.TimeOffer.EndDate || GameConsts.UsedLocalOffer.Contains(GameConsts.TimeOffer.OfferString) || GameConsts.TimeOffer.IsBought)
            {
                // Adding the string and saving at once makes ShowOneTimeOffer and this check treat
                // the same offer string as used from then on.
                GameConsts.UsedLocalOffer.Add(GameConsts.TimeOffer.OfferString);
                GameUtils.SaveUsedOffer();
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (IsEvenOffer(GameConsts.TimeOffer.DecisionPoint))
        {
            // A running event offer blocks only a local newcomer; with the default empty point or
            // another event point it is reported finished.
            if (IsLocalOffer(newDecisionPoint))
            {
                if (DateTime.UtcNow > GameConsts.TimeOffer.EndDate || GameConsts.TimeOffer.IsBought)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }
        // A stored point found in neither list counts as finished.
        return true;
    }

    /// <summary>
    ///		Return whether decision point is local or not
    /// </summary>
    /// <param name="decisionPoint"></param>
    /// <returns></returns>
    public bool IsLocalOffer(string decisionPoint)
    {
        return _localOfferDecisionPoints.Contains(decisionPoint);
    }

    /// <summary>
    ///		Return whether decision point is event triggered or not
    /// </summary>
    /// <param name="decisionPoint"></param>
    /// <returns></returns>
    public bool IsEvenOffer(string decisionPoint)
    {
        return _eventOfferDecisionPoints.Contains(decisionPoint);
    }


    /// <summary>
    ///		Show time offer
    /// </summary>
    /// <param name="decisionPoint"></param>
    /// <param name="dateString"></param>
    /// <param name="offerString"></param>
    /// <param name="duration"></param>
    private void ShowTimeOffer(string newDecisionPoint, string imageURL, string offer, string dateString, int duration, DialogDDNAOffer dialog)
    {
        // dateString is read as day/month/year: arr[0] is the day, arr[1] the month, arr[2] the
        // year. Fewer than three parts or non-numeric parts throw, and the catch in EngageOffer
        // reports the offer as not available.
        string[] arr = dateString.Split('/');
        DateTime date = new DateTime(int.Parse(arr[2]), int.Parse(arr[1]), int.Parse(arr[0]));
        // endTime is the parsed midnight moved back by duration hours, so duration 36 puts it a
        // day and a half before that date. The offer window closes there, not on the date itself.
        DateTime endTime = date.Subtract(new TimeSpan(duration, 0, 0));

        // No stored offer, or one with a different string, means this reply is a new offer.
        if (GameConsts.TimeOffer == null || GameConsts.TimeOffer.OfferString != offer)
        {
            if (DateTime.UtcNow <= endTime)
            {
                // The fourth ShowDDNAEngageDialog argument is true only for the match-3 and
                // out-of-move points. The fifth is false here and true in ShowOneTimeOffer, which
                // separates timed offers from one-time offers.
                if (newDecisionPoint == "OfferMatch3DecisionPoint" || newDecisionPoint == "OfferOutOfMoveDesicionPoint")
                {
                    MonoSingleton<AppManager>.Instance.ShowDDNAEngageDialog(imageURL, newDecisionPoint, offer, true, false);
                }
                else
                {
                    MonoSingleton<AppManager>.Instance.ShowDDNAEngageDialog(imageURL, newDecisionPoint, offer, false, false);
                }
            }
            else
            {
                // A new offer whose window has already closed hides the offer button instead of
                // opening a dialog.
                MonoSingleton<SimulationInstanceBehaviour>.Instance.offerButton.SetActive(false);
                GameConsts.IsOfferInMatch3Cached = false;
            }
        }
        else
        {
            // A reply with the same string as the stored offer resumes that offer instead of
            // opening a new dialog.
            GameConsts.IsOfferInMatch3Cached = false;
            // Remaining time is measured against the stored EndDate, not the endTime computed
            // above.
            if ((GameConsts.TimeOffer.EndDate - DateTime.UtcNow).TotalSeconds > 0 && !GameConsts.TimeOffer.IsBought)
            {
                if (dialog)
                {
                    dialog.BuyOffer();
                }
                else
                {
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.offerButton.SetActive(true);
                }
            }
            else
            {
                if (dialog)
                {
                    dialog.ShowOfferNotAvailable();
                }
                else
                {
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.offerButton.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    ///		Show the offer that can appear only once.
    /// </summary>
    /// <param name="decisionPoint"></param>
    /// <param name="offerString"></param>
    private void ShowOneTimeOffer(string newDecisionPoint, string imageURL, string offer)
    {
        // Offers already in UsedLocalOffer are skipped silently; this list is shared with finished
        // local time offers.
        if (GameConsts.UsedLocalOffer.Contains(offer))
        {
            return;
        }

        // As in ShowTimeOffer, the fourth argument is true only for the out-of-move point.
        if (newDecisionPoint == "OfferOutOfMoveDesicionPoint")
        {
            MonoSingleton<AppManager>.Instance.ShowDDNAEngageDialog(imageURL, newDecisionPoint, offer, true, true);
        }
        else
        {
            MonoSingleton<AppManager>.Instance.ShowDDNAEngageDialog(imageURL, newDecisionPoint, offer, false, true);
        }
    }

    #endregion

    #endregion
}
