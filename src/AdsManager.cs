using System;
using Ads;

// The game's rewarded-video wrapper: asks the ad network for the placement and reports how the ad ended.
public class AdsManager : Singleton<AdsManager>
{
    public bool GetIsReady(AdsId id)
    {
        return AdNetwork.IsReady(id.ToString());
    }

    // onRewarded when the ad is watched to the end, onFailed when none could be shown or it was skipped; onShow just before it plays.
    public void ShowRewardedVideoAds(AdsId id, Action onRewarded, Action onFailed, Action onShow)
    {
        if (!GetIsReady(id))
        {
            AppManager.SafeCall(onFailed);
            return;
        }
        AppManager.SafeCall(onShow);
        AdNetwork.Show(id.ToString(), result =>
        {
            AppManager.SafeCall(result == AdResult.Finished ? onRewarded : onFailed);
        });
    }
}
