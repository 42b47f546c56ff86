/*
 * Counts each achievement's progress in PlayerPrefs and logs an unlock when a count lands exactly
 * on one of its goals. Sign-in state combines the Android service's own login with a local
 * logged-out flag. ShowAchievementUI signs in first if needed, then logs progress against each
 * achievement's last goal. Increment is the only method here that writes progress.
 */
using System;
using AndroidSync;
using UnityEngine;

// The game's wrapper over Google Play Games: sign-in through the Android sync service, and the achievements,
// whose progress is counted here (PlayerPrefs) and unlocked at their goals.
public class AchievementController : Singleton<AchievementController>
{
    /// <summary>
    /// Progress is stored under this prefix plus the achievement name, for example
    /// "[Achievement]CollectClothes".
    /// </summary>
    const string KEY = "[Achievement]";
    const string COLLECT_CLOTHES = "CollectClothes";
    const string COLLECT_PUZZLE = "CollectPuzzle";

    /// <summary>
    /// Goals are matched exactly with Array.IndexOf, so a goal unlocks only on the increment that
    /// reaches it. ShowAchievementUI reads the last entry as the top goal, so these arrays must not
    /// be empty.
    /// </summary>
    public int[] clothesGoals = { 10, 50, 100 };
    public int[] puzzleGoals = { 10, 100, 500 };

    private bool loggedOut;

    bool IsSignedIn()
    {
        return !loggedOut && AndroidService.IsLogin();
    }

    public void ConnectGooglePlay(Action onSuccess, Action onFail)
    {
        AndroidService.Login(() =>
        {
            // Even when the success callback runs, the caller gets onFail if the service still
            // reports no login.
            loggedOut = !AndroidService.IsLogin();
            AppManager.SafeCall(loggedOut ? onFail : onSuccess);
        }, () => AppManager.SafeCall(onFail));
    }

    public void Logout()
    {
        loggedOut = true;
    }

    // The platform's achievement list; asks to sign in first.
    public void ShowAchievementUI()
    {
        if (!IsSignedIn())
        {
            // The retry checks IsSignedIn again, so a sign-in that did not take is not retried in
            // a loop.
            ConnectGooglePlay(() => { if (IsSignedIn()) ShowAchievementUI(); }, null);
            return;
        }
        Debug.Log(string.Format("[Achievements] {0}: {1}/{2}, {3}: {4}/{5}",
            COLLECT_CLOTHES, GetProgress(COLLECT_CLOTHES), clothesGoals[clothesGoals.Length - 1],
            COLLECT_PUZZLE, GetProgress(COLLECT_PUZZLE), puzzleGoals[puzzleGoals.Length - 1]));
    }

    public void AddCollectClothesAchivement()
    {
        Increment(COLLECT_CLOTHES, clothesGoals);
    }

    public void AddCollectPuzzleAchivement()
    {
        Increment(COLLECT_PUZZLE, puzzleGoals);
    }

    int GetProgress(string achievement)
    {
        return PlayerPrefs.GetInt(KEY + achievement, 0);
    }

    void Increment(string achievement, int[] goals)
    {
        // For example, a stored 9 becomes 10, which is saved and found in clothesGoals, so the
        // unlock is logged; 11 matches nothing.
        int progress = GetProgress(achievement) + 1;
        PlayerPrefs.SetInt(KEY + achievement, progress);
        if (Array.IndexOf(goals, progress) >= 0)
        {
            Debug.Log(string.Format("[Achievements] unlocked {0} {1}{2}", achievement, progress, IsSignedIn() ? "" : " (reported at next sign-in)"));
        }
    }
}
