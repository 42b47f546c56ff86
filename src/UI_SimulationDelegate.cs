/*
 * Holds the button handlers for the simulation scene's HUD. Each handler mostly plays the button
 * sound, hides or shows parts of the scene UI through the SimulationInstanceBehaviour singleton,
 * and opens a shop, dialog, panel or social view. A common pattern hides the UI first and passes
 * OpenShop a callback that shows it again when the shop closes. Instance is assigned in Awake, so
 * the last instance to wake is the one published.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SimulationDelegate : MonoBehaviour {
    public static UI_SimulationDelegate Instance;
    /// <summary>
    /// Gates OnTouchShowDonateBox; nothing in this class sets it.
    /// </summary>
    public bool isReadyForOpenDonateBox;

    public void Awake() {
        Instance = this;
    }
    #region Function For Simulation
    #region Tap Button
    /// <summary>
    /// If the dressing room panel is showing, it is hidden first; the ShowShop branch does nothing.
    /// The coin shop's close callback restores the full UI unless the dressing room is in ShowShop,
    /// in which case only the HUD is reactivated. The second callback passed to OpenShop sets
    /// MoreCoins' source to "DIRECT".
    /// </summary>
    public void OnTouchCoinShopButton() {
        if(Singleton<DressingRoomBehaviour>.Instance.state == DressingRoomBehaviour.DressingRoomState.AppearPanel) {
          Singleton<DressingRoomBehaviour>.Instance.HidePanel(true, true);
        }
        else if(Singleton<DressingRoomBehaviour>.Instance.state == DressingRoomBehaviour.DressingRoomState.ShowShop) {
            
        }
             
        MonoSingleton<SimulationInstanceBehaviour>.Instance.closePanelItem(true);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true, true);
        Singleton<SoundController>.Instance.playButtonSound();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Coin, () => {
            if (Singleton<DressingRoomBehaviour>.Instance.state != DressingRoomBehaviour.DressingRoomState.ShowShop) {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
            }
            else {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.HUD.SetActive(true);
            }
                
        },
        () => {
            MoreCoins.Instance.source = "DIRECT";
        });
    }
    /// <summary>
    /// Same flow as the coin button but for the diamond shop. Here the purchase source is set on
    /// IAPController right after OpenShop returns rather than inside a callback.
    /// </summary>
    public void OnTouchDiamondShopButton() {

        if (Singleton<DressingRoomBehaviour>.Instance.state == DressingRoomBehaviour.DressingRoomState.AppearPanel) {
            Singleton<DressingRoomBehaviour>.Instance.HidePanel(true, true);
        }
        else if (Singleton<DressingRoomBehaviour>.Instance.state == DressingRoomBehaviour.DressingRoomState.ShowShop) {

        }

        MonoSingleton<SimulationInstanceBehaviour>.Instance.closePanelItem(true);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true, true);
        Singleton<SoundController>.Instance.playButtonSound();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Diamond, () => {
            if (Singleton<DressingRoomBehaviour>.Instance.state != DressingRoomBehaviour.DressingRoomState.ShowShop) {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
            }
            else {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.HUD.SetActive(true);
            }
        });
        IAPController.source = "DIRECT";
    }
    /// <summary>
    /// Resets the item panel's tab and hides the bottom UI plus the mid and bottom button rows
    /// before opening the panel. Then it clears the new-item notice.
    /// </summary>
    public void OnTouchWareButton() {
        PanelItemBehaviour.Instance.ResetTab();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.hideBotUI(false, true);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.midButtons.SetActive(false);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.SetActive(false);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.openPanelItem();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.turnOffNotifyNewItem();
        Singleton<SoundController>.Instance.playButtonSound();
    }
    public void OnTouchClosePanelItemButton() {
        MonoSingleton<SimulationInstanceBehaviour>.Instance.closePanelItem(true);
        
    }
    public void OnTouchClosePanelClothButton() {
        MonoSingleton<SimulationInstanceBehaviour>.Instance.closePanelCloth();
    }
    public void OnTouchOpenPanelClothButton() {
        MonoSingleton<SimulationInstanceBehaviour>.Instance.openPanelCloth();
    }
    /// <summary>
    /// Only plays the button sound.
    /// </summary>
    public void OnTouchShowDialogFreeCat() {
        Singleton<SoundController>.Instance.playButtonSound();
    }
    /// <summary>
    /// Returns without effect unless the ready flag is set and no donate box exists yet, which
    /// prevents a second box. The dim overlay's maximum alpha is set to 0.7 before the box is
    /// shown.
    /// </summary>
    public void OnTouchShowDonateBox()
    {
        if (!isReadyForOpenDonateBox)
        {
            return;
        }
        if (MonoSingleton<SimulationInstanceBehaviour>.Instance.DonateBox != null)
        {
            return;
        }
        Singleton<SoundController>.Instance.playButtonSound();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.black.MaxAlpha = 0.7f;
        MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(true, true, false);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowDonateBox();
    }
    /// <summary>
    /// After opening the cats shop, deactivates the shop button's first child.
    /// </summary>
    public void OnTouchShowShopShortcutPanel() {
        Singleton<SoundController>.Instance.playButtonSound();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true, true);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Cats, () => {
            MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);                
        });
        MonoSingleton<SimulationInstanceBehaviour>.Instance.shopButton.transform.GetChild(0).gameObject.SetActive(false);
    }
    public void OnTouchCatbook() {
        Singleton<SoundController>.Instance.playButtonSound();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowDogBook();
    }
    /// <summary>
    /// Hides the UI, then loads the dialog prefab from its resource path.
    /// </summary>
    public void OnTouchShowDialogMoreFood()
    {
        MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true, true);
        Singleton<SoundController>.Instance.playButtonSound();
        AppManager.ShowDialog("prefabs/simulation/DialogMoreFood");
    }
    public void OnTouchGetSocialButton() {
        Singleton<SoundController>.Instance.playButtonSound();
        Singleton<AnalyticManager>.Instance.SetAlbumTapEvent();
        MonoSingleton<SocialController>.Instance.ShowGetSocialActivityView();
    }

    public void OnTouchInviteFriendButton() {        
        MonoSingleton<SocialController>.Instance.ShowInviteFriendView();
        Singleton<SoundController>.Instance.playButtonSound();
    }

    public  void OnTouchAchievementButton() {
        Singleton<SoundController>.Instance.playButtonSound();
        Singleton<AchievementController>.Instance.ShowAchievementUI();
    }
    /// <summary>
    /// Checks message requests first. A logged-in user goes straight to the message panel.
    /// Otherwise the UI is hidden and a login prompt appears. On yes, login starts: success
    /// re-checks requests and shows messages, and failure shows an error alert. showUI(true) runs
    /// as soon as loginWithGetSocial returns. The analytics event and sound fire on both paths.
    /// </summary>
    public  void OnTouchMailBoxButton() {
        ClassSingleton<FBSocialProvider>.Instance.CheckRequestMessage();
        if (MonoSingleton<SocialController>.Instance.isUserLoggedInFacebook()) {
            MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowMessagePanel();
        }
        else {
            MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true, true);
            AppManager.ShowYesNo(Singleton<GameText>.Instance.TEXT_FACEBOOK_LOGIN_REQUIRE, Singleton<GameText>.Instance.TEXT_FACEBOOK_OFFER_LOGIN_TO_USE_MAILBOX,
            () => {
                MonoSingleton<SocialController>.Instance.loginWithGetSocial(() => {
                    ClassSingleton<FBSocialProvider>.Instance.CheckRequestMessage();
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowMessagePanel();
                },
                () => {
                    AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_LOGIN_ERROR_TITLE, Singleton<GameText>.Instance.TEXT_LOGIN_ERROR_MESSAGE, null);
                });
                MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
            },
            () => {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
            },
            () => {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
            }, Singleton<GameText>.Instance.TEXT_DIALOG_OKIE, Singleton<GameText>.Instance.TEXT_PREFAB_EXTEND_POPULATION_LATER);
        }
        Singleton<AnalyticManager>.Instance.SetTapMailEvent();
        Singleton<SoundController>.Instance.playButtonSound();
    }

    public void OnTouchGetFBRequestButton() {
        MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true, true);
        AppManager.ShowDialog("prefabs/simulation/DialogFBRequests");
        Singleton<SoundController>.Instance.playButtonSound();
    }

    /// <summary>
    /// Opens the notification center only for a logged-in user; the sound plays either way.
    /// </summary>
    public  void OnTouchGetSocialMailButton() {
        if (MonoSingleton<SocialController>.Instance.isUserLoggedInFacebook()) {
            MonoSingleton<SocialController>.Instance.ShowNotificationCenterView();
        }
        Singleton<SoundController>.Instance.playButtonSound();
    }
    /// <summary>
    /// ShowDialog returns the dialog's component, and Refresh is called on it straight away.
    /// </summary>
    public  void OnTouchOptionButton() {
        MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true, true);
        Singleton<SoundController>.Instance.playButtonSound();
        var dialogOption = AppManager.ShowDialog<DialogOptionBehaviour>("prefabs/simulation/DialogOption");
        dialogOption.Refresh();

    }
  
    /// <summary>
    /// Opens a store search URL on the device.
    /// </summary>
    public void OnTouchObvofenMoreGame() {
        UnityEngine.Application.OpenURL("market://search?q=pub:Obvofen+Lab");
        Singleton<SoundController>.Instance.playButtonSound();
    }

    /// <summary>
    /// Hides the dressing room panel whatever its state, then the UI, before showing the mission
    /// dialog and clearing its notification.
    /// </summary>
    public void OnClickMissionButton() {
        Singleton<SoundController>.Instance.playButtonSound();
      Singleton<DressingRoomBehaviour>.Instance.HidePanel(true, true);
      MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true, true);
      MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogMission.Show();
      MonoSingleton<SimulationInstanceBehaviour>.Instance.NotificationNewMission.gameObject.SetActive(false);
    }

    /// <summary>
    /// After enabling the play dialog, posts the IntroduceChest tutorial event.
    /// </summary>
    public void OnClickPlayButton() {
        Singleton<SoundController>.Instance.playButtonSound();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true, true);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPlay.enable();
        Singleton<TutorialManager>.Instance.PostTutorialEvent(TutorialStep.IntroduceChest);
    }

    /// <summary>
    /// Unlike most handlers here, leaves the rest of the UI visible while the building dialog
    /// opens.
    /// </summary>
    public void OnClicOpenBuildingDilalog() {
        Singleton<SoundController>.Instance.playButtonSound();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogBuilding.enable();    
    }
    #endregion
    #endregion
}
