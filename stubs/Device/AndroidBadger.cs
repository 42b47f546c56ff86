// Stand-in for the Android app-icon badge plug-in: there is no app icon here.
public static class AndroidBadger
{
    public static void SetBadgeNumber(int number)
    {
    }
}
