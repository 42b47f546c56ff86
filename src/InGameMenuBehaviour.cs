/*
 * Drives the in-game settings menu. The settings button toggles an animated menu that closes
 * itself five seconds after opening. Sound and music toggles flip flags in GameSetting and update
 * their button sprites. The quit button asks for confirmation and, on yes, records a loss and
 * loads a simulation scene. While the menu is open the power-up bar is hidden. A stored coroutine
 * handle links ShowMenu's timer to HideMenu, so a manual close cancels the pending auto-close. The
 * settings sprite reverts to its off look three seconds after Start and after each hide.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InGameMenuBehaviour : MonoBehaviour{
    public Animator animator;
    public bool isActive;
    public PowerUpManager PowerUpBar;

    [Header("Setting button")]
    public Sprite sprSettingOff;
    public Sprite sprSettingOn;
    public Image rdSetting;

    [Header("Sound button")]
    public Sprite sprSoundOff;
    public Sprite sprSoundOn;
    public Image rdSound;

    [Header("Music button")]
    public Sprite sprMusicOff;
    public Sprite sprMusicOn;
    public Image rdMusic;

    /// <summary>
    /// Handle of the running HideMenuAfter coroutine, or null when no auto-close is pending.
    /// </summary>
    private Coroutine _coroutine;

    #region ***** Mono Behaviour *****
    /// <summary>
    /// Syncs the sound and music sprites with the saved settings. The whole menu object is
    /// deactivated while the basic tutorial is unfinished, that is, until more than 10 tutorial
    /// steps are recorded.
    /// </summary>
    private void Start() {
        UpdateButtonSprite(rdSound, sprSoundOn, sprSoundOff, GameSetting.Instance.SoundEnable);
        UpdateButtonSprite(rdMusic, sprMusicOn, sprMusicOff, GameSetting.Instance.MusicEnable);
        if (!PlayerDataManager.Instance.Current.IsFinishBasicTutorial) {
            gameObject.SetActive(false);
        }
        Invoke("HideSettingButton", 3f);
    }
    #endregion

    #region ***** API Public *****
    /// <summary>
    /// The isActive guard makes repeated calls no-ops, so at most one auto-close coroutine is
    /// started per opening. Its handle is kept so HideMenu can stop it.
    /// </summary>
    public void ShowMenu() {
        if (isActive) return;
  
        isActive = true;
        animator.SetBool("ShowMenu", isActive);

        PowerUpBar.ShowPowerUp(false);

        _coroutine = StartCoroutine(HideMenuAfter(5));
    }

    /// <summary>
    /// Also stops the pending auto-close so a later reopen gets a fresh five-second timer. Each
    /// call schedules another sprite revert three seconds later.
    /// </summary>
    public void HideMenu() {
        if (!isActive) return;
        isActive = false;
        animator.SetBool("ShowMenu", isActive);
 
        PowerUpBar.ShowPowerUp(true);

        if (_coroutine != null) {
            StopCoroutine(_coroutine);
            _coroutine = null;
        }
        Invoke("HideSettingButton", 3f);
    }


    /// <summary>
    /// Exits at once if the menu was already closed when the coroutine began. Otherwise it waits
    /// sec seconds (5 when started by ShowMenu) and closes the menu through HideMenu, which clears
    /// the stored handle.
    /// </summary>
    private IEnumerator HideMenuAfter(float sec) {
        if (!isActive)
            yield break;
        yield return new WaitForSeconds(sec);
        HideMenu();
    }
    #endregion

    #region ***** API Interface *****
    /// <summary>
    /// Shows the on sprite when state is true and the off sprite otherwise; shared by the sound and
    /// music buttons.
    /// </summary>
    public void UpdateButtonSprite(Image img, Sprite on, Sprite off, bool state) {
        if (state)
            img.sprite = on;
        else img.sprite = off;
    }

    #endregion

    #region ***** Event Handle *****
    /// <summary>
    /// The sprite is set to on before toggling; HideMenu later schedules its revert. In the
    /// "State_Game" scene, any open power-up chooser on the three break pieces is also closed.
    /// </summary>
    public void OnSettingButtonClick() {
        rdSetting.sprite = sprSettingOn;

        if (isActive)
            HideMenu();
        else
            ShowMenu();

        if (SceneManager.GetActiveScene().name == "State_Game") {
            MonoSingleton<GameInstanceBehaviour>.Instance.BreakPieceCatAngle.ClosePowerUpChoose();
            MonoSingleton<GameInstanceBehaviour>.Instance.BreakPieceCatGallob.ClosePowerUpChoose();
            MonoSingleton<GameInstanceBehaviour>.Instance.BreakPieceCatPaw.ClosePowerUpChoose();
        }
    }

    private void HideSettingButton() {
        rdSetting.sprite = sprSettingOff;
    }

    /// <summary>
    /// Flips the flag first, then redraws the sprite from the new value so icon and setting stay in
    /// step.
    /// </summary>
    public void OnSoundButtonClick() {
        GameSetting.Instance.SoundEnable = !GameSetting.Instance.SoundEnable;
        UpdateButtonSprite(rdSound, sprSoundOn, sprSoundOff, GameSetting.Instance.SoundEnable);
    }

    /// <summary>
    /// Besides redrawing the icon, pauses or resumes background music to match the new flag.
    /// </summary>
    public void OnMusicButtonClick() {
        GameSetting.Instance.MusicEnable = !GameSetting.Instance.MusicEnable;
        UpdateButtonSprite(rdMusic, sprMusicOn, sprMusicOff, GameSetting.Instance.MusicEnable);
        if (GameSetting.Instance.MusicEnable)
            Singleton<SoundController>.Instance.resumeBackgroundMusic();
        else Singleton<SoundController>.Instance.pauseBackgroundMusic();
    }

    /// <summary>
    /// Does nothing while IsYappyTime is true. Otherwise it dims the screen and disables power-up
    /// and board touch until the dialog answers. The second and third callbacks undo this, but
    /// re-enable touch only while the board's end display has not finished.
    /// </summary>
    public void OnQuitButtonClick() {
        if (MonoSingleton<GameInstanceBehaviour>.Instance.IsYappyTime)
            return;
        MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOn();
        PowerUpManager.Instance.disableTouchPowerUp();
        BoardBehaviours.Instance.disableBoardTouch();

        AppManager.ShowYesNo(Singleton<GameText>.Instance.TEXT_DIALOG_EXIT_TITLE , Singleton<GameText>.Instance.TEXT_DIALOG_EXIT_DESC,
    () => {
        // Confirming counts a loss, resets the life refresh time and saves player data before the
        // candy and scene steps below.
        PlayerDataManager.Instance.Current.TotalLoss++;
        GameUtils.SetTimeRefreshLife();
        PlayerDataManager.Instance.Save();
        MonoSingleton<AppManager>.Instance.IsVictory = false;
        // Requires currentChest to be set, since its difficulty is read here.
        MapDifficulty difficult = PlayerDataManager.Instance.Current.currentChest.GetMapDifficulty();
        int candyPercentPerFail = 0;
        int candyPercentFailInit = 1;

        // Each difficulty sets a per-step increase and a base value. An unmatched difficulty keeps
        // 0 and 1.
        switch (difficult) {
            case MapDifficulty.Easy:
                candyPercentPerFail = 5;
                candyPercentFailInit = 4;
                break;
            case MapDifficulty.Medium:
                candyPercentPerFail = 4;
                candyPercentFailInit = 6;
                break;
            case MapDifficulty.Hard:
                candyPercentPerFail = 3;
                candyPercentFailInit = 8;
                break;
            case MapDifficulty.VeryHard:
                candyPercentPerFail = 2;
                candyPercentFailInit = 10;
                break;
        }
        // The counter rises on every confirmed quit. Only every third quit sets percentCandyRandom
        // to (count / 3) * step + base, clamped to 0..33; the other quits reset it to 0. Example:
        // Easy with count 6 gives 2 * 5 + 4 = 14. VeryHard with count 99 gives 33 * 2 + 10 = 76,
        // which clamps to 33.
        PlayerDataManager.Instance.Current.TimeCandyRandomCalled++;
        if (PlayerDataManager.Instance.Current.TimeCandyRandomCalled % 3 == 0)
            PlayerDataManager.Instance.Current.percentCandyRandom = Mathf.Clamp((PlayerDataManager.Instance.Current.TimeCandyRandomCalled / 3) * candyPercentPerFail + candyPercentFailInit, 0, 33);
        else
            PlayerDataManager.Instance.Current.percentCandyRandom = 0;

        Singleton<SoundController>.Instance.pauseBackgroundMusic();

        // BarkleyBay loads "State_Simulation_II"; WooferDelta and every other space load
        // "State_Simulation".
        switch(MonoSingleton<AppManager>.Instance.currentSpace){
            case NameOfSpace.BarkleyBay:
                Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene("State_Simulation_II", 65);
                break;
            case NameOfSpace.WooferDelta:
                Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene("State_Simulation", 65);
                break;
            default:
                Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene("State_Simulation", 65);
                break;
        }
    },
    () => {
        MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOff();
        if (!BoardBehaviours.Instance.IsFinishShowMeoWBoard()) {
            PowerUpManager.Instance.enableTouchPowerUp();
            BoardBehaviours.Instance.enableBoardTouch();
        }
    },
    () => {
        MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOff();
        if (!BoardBehaviours.Instance.IsFinishShowMeoWBoard()) {
            PowerUpManager.Instance.enableTouchPowerUp();
            BoardBehaviours.Instance.enableBoardTouch();
        }
    }, string.Empty, string.Empty);
    }
    #endregion
}
