// Stand-in for the Branch deep-link SDK: no deep link is pending, so a session starts with an empty referring
// object and no error. A test may set PendingLink (with its metadata) before the session starts.
using System;
using UnityEngine;

public class Branch : MonoBehaviour
{
    public static BranchUniversalObject PendingLink;
    public static bool IsDebug;
    private static BranchUniversalObject latest;

    public static void setDebug()
    {
        IsDebug = true;
    }

    public static void initSession(Action<BranchUniversalObject, BranchLinkProperties, string> callback)
    {
        latest = PendingLink ?? new BranchUniversalObject();
        PendingLink = null;
        callback(latest, new BranchLinkProperties(), null);
    }

    public static BranchUniversalObject getLatestReferringBranchUniversalObject()
    {
        return latest;
    }
}
