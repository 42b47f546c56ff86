// Stand-in for the local-notification plug-in: keeps the notifications scheduled (kind, seconds from now);
// CancelPush drops them; ClearNotification has no shown ones to clear here.
using System.Collections.Generic;

public static class LocalNotification
{
    public static readonly List<KeyValuePair<string, long>> Scheduled = new List<KeyValuePair<string, long>>();

    public static void SendHungryNotification(long seconds)
    {
        Scheduled.Add(new KeyValuePair<string, long>("Hungry", seconds));
    }

    public static void SendDailyRewardActive(int seconds)
    {
        Scheduled.Add(new KeyValuePair<string, long>("DailyReward", seconds));
    }

    public static void SendRefillNotification(int seconds)
    {
        Scheduled.Add(new KeyValuePair<string, long>("Refill", seconds));
    }

    public static void CancelPush()
    {
        Scheduled.Clear();
    }

    public static void ClearNotification()
    {
    }
}
