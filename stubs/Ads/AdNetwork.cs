// Stands in for the rewarded-video ad network behind the game's AdsManager: no ad is ever loaded,
// unless a test sets AdsLoaded (a stand-in-only setting); each shown ad uses one up.
using System;

namespace Ads
{
    public enum AdResult { Finished, Failed }

    public static class AdNetwork
    {
        public static int AdsLoaded;

        public static bool IsReady(string placementId)
        {
            return AdsLoaded > 0;
        }

        public static void Show(string placementId, Action<AdResult> onClosed)
        {
            if (AdsLoaded <= 0)
            {
                onClosed(AdResult.Failed);
                return;
            }
            AdsLoaded--;
            onClosed(AdResult.Finished);
        }
    }
}
