// Stand-in for Branch's BranchUniversalObject, BranchLinkProperties and BranchData (the SDK's settings asset).
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class BranchUniversalObject
{
    public Dictionary<string, string> metadata = new Dictionary<string, string>();

    public string ToJsonString()
    {
        return JsonConvert.SerializeObject(this);
    }
}

public class BranchLinkProperties
{
    public string ToJsonString()
    {
        return JsonConvert.SerializeObject(this);
    }
}

public class BranchData : ScriptableObject
{
    private static BranchData instance;
    public bool simulateFreshInstalls;

    /// <summary>
    /// This stub always makes a new default instance, unlike the Branch SDK, which loads its
    /// settings asset from Resources.
    /// </summary>
    public static BranchData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = CreateInstance<BranchData>();
            }
            return instance;
        }
    }
}
