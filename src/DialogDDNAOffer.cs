/*
 * Shows a special offer whose price, title, timer colour, duration and reward items are all packed
 * into one underscore-separated offer string. SetDialogData must be called first: it shows the
 * offer image, parses the price token and the remaining fields into private state, and records the
 * offer as timed or used. Update then counts down to Offer.EndDate. A buy tap either charges coins
 * or diamonds locally, hands a cash purchase to IAPController, or routes through AnalyticManager
 * first. The close paths restore either the match-3 board or the simulation UI, depending on where
 * the dialog was opened.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogDDNAOffer : Dialog
{
  #region Public Properties
  public Image DialogImage;
  public Text AvailTime;
  public Button BuyByCash;
  public Button BuyByCoin;
  public Button BuyByDiamond;
  public Button CloseButton;
  #endregion

  private Button _buyButton;
  private string _price;
  private string _offerName;
  private string _endDate;
  private string _timeColor;
  private int _duration;
  private List<string> _itemStrings;
  private string _hours, _minutes, _seconds;
  private bool _isFromEngage;
  private bool _isInMatch3;
  private bool _isMoreTurnOffer;
  private OfferCurrency _offerCurrency;

  public DDNAOffer Offer;

  private void Update()
  {
    // The countdown only runs for timed offers; one-time offers (duration 0 or less) keep the
    // label hidden, so nothing is formatted.
    if (Offer != null && _duration > 0)
    {
      // Seconds left are recomputed each frame from the absolute UTC end time, so the display
      // stays correct even when frames are dropped.
      GameUtils.formatTimeHHMM((long)(Offer.EndDate - DateTime.UtcNow).TotalSeconds, ref _hours, ref _minutes, ref _seconds, true);
      AvailTime.text = _hours + ":" + _minutes + ":" + _seconds;
    }
  }

  /// <summary>
  /// The flags decide both how a purchase is routed (OnTouchBuyButton) and which screen the close
  /// handlers restore.
  /// </summary>
  public void SetDialogData(DDNAOffer offer, bool isFromEngage = true, bool isInMatch3 = false, bool isMoreTurnOffer = false)
  {
    try
    {
      _isFromEngage = isFromEngage;
      _isInMatch3 = isInMatch3;
      _isMoreTurnOffer = isMoreTurnOffer;
      Offer = offer;
      // The sprite covers the whole texture with a centred pivot, so the dialog shows the full
      // offer image unchanged.
      Sprite dialogSprite = Sprite.Create(Offer.Image,
                                new Rect(0, 0, Offer.Image.width, Offer.Image.height),
                                new Vector2(0.5f, 0.5f));
      DialogImage.sprite = dialogSprite;
      ScaleDialog(Offer.Image);
      SetPrice(Offer.OfferString);
      // SetPrice reads field 0 of the same string; this call reads fields 1 onward.
      DeSerializeOffer(Offer.OfferString, out _offerName, out _timeColor, out _endDate, out _duration, out _itemStrings);
      if (_duration > 0)
      {
        AvailTime.gameObject.SetActive(true);
        AvailTime.color = GameUtils.ConvertHexToColor(_timeColor);
        // The first child of the timer label is also a Text (likely a stroke or shadow layer) and
        // is given the same colour so both layers match.
        AvailTime.transform.GetChild(0).GetComponent<Text>().color = AvailTime.color;
      }
      else
      {
        AvailTime.gameObject.SetActive(false);
      }
      if (isFromEngage)
      {
        if (_duration > 0)
        {
          // The duration is in hours and runs from the moment of display. For example, a duration
          // of 24 shown now expires 24 hours later; the end time is saved so the offer can be
          // restored later.
          Offer.EndDate = DateTime.UtcNow.AddHours(_duration);
          GameUtils.SaveOffer(Offer, "TimeOffer");
        }
        else
        {
          // An untimed offer from engagement is marked as used by its full offer string, so that
          // exact offer is remembered as already shown.
          GameConsts.UsedLocalOffer.Add(Offer.OfferString);
          GameUtils.SaveUsedOffer();
        }
      }
    }
    catch
    {
      // Any failure while parsing or building the offer (missing image, too few fields,
      // non-numeric numbers) removes the dialog instead of leaving it half-filled.
      Destroy(gameObject);
    }
  }

  public bool IsOneTimeOffer()
  {
    return _duration <= 0;
  }

  private void ScaleDialog(Texture2D tex)
  {
    RectTransform rect = GetComponent<RectTransform>();
    float ratio = (float)tex.height / tex.width;
    // The width is kept and the height follows the image aspect. For example, a 600-wide dialog
    // with a 512x256 image becomes 300 tall.
    rect.sizeDelta = new Vector2(rect.rect.width, rect.rect.width * ratio);
  }

  /// <summary>
  /// Layout after splitting on '_': [0] price token, [1] name, [2] hex time colour, [3] end date,
  /// [4] duration in hours, [5] item count N, [6..5+N] items. For example,
  /// "COIN/200_Pack_FF0000_x_24_2_a_b" gives name "Pack", duration 24 and items [a, b].
  /// </summary>
  public static void DeSerializeOffer(string offer, out string name, out string timeColor, out string endDate, out int duration, out List<string> items)
  {
    string[] preSerials = offer.Split('_');
    name = preSerials[1];
    timeColor = preSerials[2];
    endDate = preSerials[3];
    duration = int.Parse(preSerials[4]);
    int length = int.Parse(preSerials[5]);
    items = new List<string>();
    for (int i = 0; i < length; i++)
    {
      // Exactly N items are read, starting at index 6; any fields after them are ignored.
      items.Add(preSerials[6 + i]);
    }
  }

  private void SetPrice(string offer)
  {
    string[] preSerials = offer.Split('_');
    string type;
    string prePrice = preSerials[0];
    string[] prices = prePrice.Split('/');
    // The price token is either "TYPE/value", such as "COIN/200", or a bare value, which is
    // treated as CASH with the value used as a store product ID.
    if (prices.Length > 1)
    {
      type = prices[0];
      _price = prices[1];
    }
    else
    {
      type = "CASH";
      _price = prices[0];
    }

    switch (type)
    {
      case "CASH":
        _offerCurrency = OfferCurrency.CASH;
        _buyButton = BuyByCash;
        // For cash the price is a product ID, so the label shows the store's localized price
        // looked up by that ID rather than the raw value.
        _buyButton.GetComponentInChildren<Text>().text = IAPController.Instance.localizedPriceWithID[_price];
        BuyByCash.gameObject.SetActive(true);
        BuyByCoin.gameObject.SetActive(false);
        BuyByDiamond.gameObject.SetActive(false);
        break;
      case "COIN":
        _offerCurrency = OfferCurrency.COIN;
        _buyButton = BuyByCoin;
        _buyButton.GetComponentInChildren<Text>().text = _price;
        BuyByCash.gameObject.SetActive(false);
        BuyByCoin.gameObject.SetActive(true);
        BuyByDiamond.gameObject.SetActive(false);
        break;
      case "DIAMOND":
        _offerCurrency = OfferCurrency.DIAMOND;
        _buyButton = BuyByDiamond;
        _buyButton.GetComponentInChildren<Text>().text = _price;
        BuyByCash.gameObject.SetActive(false);
        BuyByCoin.gameObject.SetActive(false);
        BuyByDiamond.gameObject.SetActive(true);
        break;
    }
  }

  /// <summary>
  /// More-turn offers return to the more-turn popup; other match-3 closes re-enable the board,
  /// overlay and power-ups; outside match-3 the simulation UI is shown and the offer button stops
  /// engaging.
  /// </summary>
  public override void OnTouchCloseButton()
  {
    base.OnTouchCloseButton();
    // The cleanup runs after the hide animation, once the dialog is destroyed.
    hideWithAction(() =>
    {
      SoundController.Instance.playButtonSound();
      Destroy(gameObject);
      if (_isInMatch3)
      {
        if (_isMoreTurnOffer)
        {
          GameInstanceBehaviour.Instance.showMoreTurnPopUp();
        }
        else
        {
          BoardBehaviours.Instance.enableBoardTouch();
          GameInstanceBehaviour.Instance.black.turnOff();
          PowerUpManager.Instance.enableTouchPowerUp(-1);
          GameInstanceBehaviour.Instance.switchReadyState();
        }
      }
      else
      {
        SimulationInstanceBehaviour.Instance.showUI(true);
        SimulationInstanceBehaviour.Instance.offerButton.GetComponent<OfferButtonBehaviour>().IsEngaging = false;
      }
    });
  }

  public void CloseAfterBuy()
  {
    hideWithAction(() =>
    {
      Destroy(gameObject);
      // The branch is chosen by the current scene, not by the _isInMatch3 flag used on close, so
      // it follows wherever the purchase completed.
      if (GameUtils.IsInMatch3Scene())
      {
        if (_isMoreTurnOffer)
        {
          BoardBehaviours.Instance.purchaseMoreTurnSuccess();
        }
        else
        {
          BoardBehaviours.Instance.enableBoardTouch();
          GameInstanceBehaviour.Instance.black.turnOff();
          PowerUpManager.Instance.enableTouchPowerUp(-1);
          GameInstanceBehaviour.Instance.switchReadyState();
        }
      }
      else
      {
        SimulationInstanceBehaviour.Instance.showUI(true);
        SimulationInstanceBehaviour.Instance.offerButton.GetComponent<OfferButtonBehaviour>().IsEngaging = false;
      }
    });
  }

  private void OnDestroy()
  {
    // The sprite created in SetDialogData is not destroyed explicitly; unloading unused assets
    // reclaims the sprite and the offer texture once nothing refers to them.
    Resources.UnloadUnusedAssets();
  }

  public void OnTouchBuyButton()
  {
    // Offers already engaged, shown in match-3 or flagged local are bought at once. Others go
    // through EngageOffer first, which receives this dialog.
    if (_isFromEngage || _isInMatch3 || AnalyticManager.Instance.IsLocalOffer(Offer.DecisionPoint))
    {
      BuyOffer();
    }
    else
    {
      AnalyticManager.Instance.EngageOffer(Offer.DecisionPoint, this);
    }
  }

  public void BuyOffer()
  {
    switch (_offerCurrency)
    {
      case OfferCurrency.CASH:
        if (IAPController.Instance.IsOfferID(_price))
        {
          SoundController.Instance.playButtonSound();
          // Both buttons are locked while the store handles the purchase, to prevent a second tap
          // or closing mid-purchase; this dialog is passed along so the result can reach it.
          _buyButton.interactable = false;
          CloseButton.interactable = false;
          IAPController.Instance.PurchaseSpecialOffer(_price, _offerName, _itemStrings, this);
        }
        else
        {
          ShowOfferNotAvailable();
        }
        break;
      case OfferCurrency.COIN:
        int coins = int.Parse(_price);
        // Mathf.Abs treats a negative price as positive. For example, "-150" with 200 coins
        // charges 150 and leaves 50.
        if (PlayerDataManager.Instance.Current.coin >= Mathf.Abs(coins))
        {
          PlayerDataManager.Instance.Current.coin -= Mathf.Abs(coins);
          PlayerDataManager.Instance.Save();
          // Coins are deducted and saved before the items are granted, and the analytics event
          // reports the balances after the deduction.
          IAPController.Instance.AddSpecialOfferItems(_itemStrings, this);
          AnalyticManager.Instance.SetBuyOfferEvents(PlayerDataManager.Instance.Current.level, PlayerDataManager.Instance.Current.diamond, PlayerDataManager.Instance.Current.coin, _offerName);
        }
        else
        {
          // The buttons stay locked while the alert is open. Its first action unlocks them and its
          // second closes the offer.
          _buyButton.interactable = false;
          CloseButton.interactable = false;
          AppManager.ShowAlert(GameText.Instance.TEXT_DIALOG_NOT_ENOUGH_COIN_TITLE, GameText.Instance.TEXT_DIALOG_NOT_ENOUGH_COIN_DESC,
            () =>
            {
              _buyButton.interactable = true;
              CloseButton.interactable = true;
            },
            () =>
            {
              OnTouchCloseButton();
            });
        }
        break;
      case OfferCurrency.DIAMOND:
        int diamonds = int.Parse(_price);
        if (PlayerDataManager.Instance.Current.diamond >= Mathf.Abs(diamonds))
        {
          PlayerDataManager.Instance.Current.diamond -= Mathf.Abs(diamonds);
          PlayerDataManager.Instance.Save();
          IAPController.Instance.AddSpecialOfferItems(_itemStrings, this);
          AnalyticManager.Instance.SetBuyOfferEvents(PlayerDataManager.Instance.Current.level, PlayerDataManager.Instance.Current.diamond, PlayerDataManager.Instance.Current.coin, _offerName);
        }
        else
        {
          _buyButton.interactable = false;
          CloseButton.interactable = false;
          AppManager.ShowAlert(GameText.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE, GameText.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC, () =>
          {
            // Instead of only dismissing, the first alert action opens the diamond shop and
            // unlocks the buttons when the shop closes, so the player can buy again after topping
            // up.
            SimulationInstanceBehaviour.Instance.OpenShop(OpenShopTo.Diamond, () =>
            {
              _buyButton.interactable = true;
              CloseButton.interactable = true;
            });
            IAPController.type = "OFFER";
          }, () =>
          {
            OnTouchCloseButton();
          }, string.Empty, 5, "overlay");
        }
        break;
    }
  }

  /// <summary>
  /// Reached when a cash price is not a known offer product ID. The dialog is destroyed first, and
  /// both alert buttons restore the same screen.
  /// </summary>
  public void ShowOfferNotAvailable()
  {
    hideWithAction(() =>
    {
      SoundController.Instance.playButtonSound();
      Destroy(gameObject);
      if (_isInMatch3)
      {
        AppManager.ShowAlert(GameText.Instance.TEXT_SORRY, GameText.Instance.TEXT_OFFER_NOT_AVAILABLE,
          () =>
          {
            BoardBehaviours.Instance.enableBoardTouch();
            GameInstanceBehaviour.Instance.black.turnOff();
            PowerUpManager.Instance.enableTouchPowerUp(-1);
            GameInstanceBehaviour.Instance.switchReadyState();
          },
          () =>
          {
            BoardBehaviours.Instance.enableBoardTouch();
            GameInstanceBehaviour.Instance.black.turnOff();
            PowerUpManager.Instance.enableTouchPowerUp(-1);
            GameInstanceBehaviour.Instance.switchReadyState();
          });
      }
      else
      {
        AppManager.ShowAlert(GameText.Instance.TEXT_SORRY, GameText.Instance.TEXT_OFFER_NOT_AVAILABLE,
          () =>
          {
            SimulationInstanceBehaviour.Instance.showUI(true);
          },
          () =>
          {
            SimulationInstanceBehaviour.Instance.showUI(true);
          });
        // This runs at once, not in the alert callbacks, so the offer button stops engaging even
        // before the alert is dismissed.
        SimulationInstanceBehaviour.Instance.offerButton.GetComponent<OfferButtonBehaviour>().IsEngaging = false;
      }
    });
  }

  /// <summary>
  /// Set by SetPrice and read by BuyOffer to choose the payment path.
  /// </summary>
  private enum OfferCurrency
  {
    CASH = 0,
    COIN = 1,
    DIAMOND = 2
  }
}
