// Stand-in for the native share plug-in: neither the Facebook nor the Twitter app is installed (a test may say
// otherwise); sharing and the fan page do nothing here.
public static class ShareApp
{
    public enum ShareAppProvider
    {
        TWITTER
    }

    public static bool FacebookAppInstalled, TwitterAppInstalled;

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
    }

    public static void Share(ShareAppProvider provider, string subject, string message, string imagePath, string url, bool withScreenshot = false)
    {
    }
}
