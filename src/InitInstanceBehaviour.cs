using UnityEngine;

/// <summary>
///     Init System - all variables has been init here and doesn't select in Unity3d Scene.
/// </summary>
public class InitInstanceBehaviour : MonoBehaviour
{
    private void Awake()
    {
        // Frame rate capped at 60 and single touch only.
        Application.targetFrameRate = 60;
        Input.multiTouchEnabled = false; 

        // Load Game Model | Load before all
        GameModel.Instance.load();

        // Need to make sure this behaviour is the only one in game
        DontDestroyOnLoad(gameObject);
    }
	// Use this for initialization
	void Start () {
        PlayerDataManager.Instance.Load();

        GameModel.Instance.IsPlayedMatch3 = false;
        // Clears HAS_PLAYED on every launch and saves at once.
        PlayerPrefs.SetInt("HAS_PLAYED", 0); PlayerPrefs.Save();
        // Check language code
        if (GameUtils.IsHasKeyLanguageCode())
        {
            MonoSingleton<AppManager>.Instance.SwitchLanguage(GameUtils.GetLanguageCode());
        }
        else // If don't exist
        {
            MonoSingleton<AppManager>.Instance.ShowLanguageSelect();
        }

        GameModel.Instance.loadUserPack(PlayerDataManager.Instance.Current.Level);

        // Ortho size 5 gives height 10. At 16:9 the width is about 17.78, and aspect / 0.75 is
        // about 2.37, the ratio against a 3:4 screen.
        float distance = 2 * Camera.main.orthographicSize;
        GameModel.Instance.setCameraSize(distance * Camera.main.aspect, distance, Camera.main.aspect / 0.75f);
		
		PlayerDataManager.Instance.Current.getSocialId = GetSocialSdk.Core.GetSocial.User.Id;

        // Offer load failures are swallowed so startup still reaches the splash.
        try
        {
            GameConsts.TimeOffer = GameUtils.LoadOffer("TimeOffer");
            GameUtils.LoadUsedOffer();
        }
        catch
        {
        }

        // Any other value leaves AppManager.currentSpace unchanged.
        if (PlayerDataManager.Instance.Current.currentSpaceLoading == NameOfSpace.BarkleyBay.ToString())
        {
            MonoSingleton<AppManager>.Instance.currentSpace = NameOfSpace.BarkleyBay;
        }
        else if (PlayerDataManager.Instance.Current.currentSpaceLoading == NameOfSpace.WooferDelta.ToString())
        {
            MonoSingleton<AppManager>.Instance.currentSpace = NameOfSpace.WooferDelta;
        }

        // go to splash
        MonoSingleton<AppManager>.Instance.ChangeState("State_Splash", string.Empty);
    }
}
