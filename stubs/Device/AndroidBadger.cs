// Stand-in for the Android app-icon badge plug-in: keeps the badge number asked for.
public static class AndroidBadger
{
    public static int BadgeNumber;

    public static void SetBadgeNumber(int number)
    {
        BadgeNumber = number;
    }
}
