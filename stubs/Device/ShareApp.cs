// Stand-in for the native share plug-in: neither the Facebook nor the Twitter app is installed (a test may say
// otherwise); shares and fan-page openings asked for are kept.
using System.Collections.Generic;

public static class ShareApp
{
    public enum ShareAppProvider
    {
        TWITTER
    }

    public static bool FacebookAppInstalled, TwitterAppInstalled;
    public static int FanpageOpenCount;
    public static readonly List<string> Shares = new List<string>();

    public static bool IsFacebookAppInstalled()
    {
        return FacebookAppInstalled;
    }

    public static bool IsTwitterAppInstalled()
    {
        return TwitterAppInstalled;
    }

    public static void OpenFanpageFacebook()
    {
        FanpageOpenCount++;
    }

    public static void Share(ShareAppProvider provider, string subject, string message, string imagePath, string url, bool withScreenshot = false)
    {
        Shares.Add(provider + ": " + message + (string.IsNullOrEmpty(url) ? string.Empty : " " + url));
    }
}
