using UnityEngine;

/// <summary>
/// Shows the "new version / announcement" pop-up that the analytics engagement sends.
/// Update now (or "check it out") opens the url, else the store page of the game.
/// </summary>
public class CheckUpdateAvailable : Singleton<CheckUpdateAvailable>
{
    public const string STORE_URL = "market://details?id=" + GameConsts.DEFAULT_PACKAGE_NAME;

    public void ShowUpdatePopUp(string title, string message, string announcementType, string url)
    {
        string target = string.IsNullOrEmpty(url) ? STORE_URL : url;
        AppManager.ShowForceUpdate(title, message, announcementType, () => Application.OpenURL(target), null);
    }
}
