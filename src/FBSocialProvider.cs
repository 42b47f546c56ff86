/*
 * Reads the signed-in player's Facebook app requests through the Graph API and keeps them as
 * sender name and request type in MessagesData. The call is asynchronous, so MessagesData changes
 * only when OnRequests runs; when signed out, it is cleared to null at once.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;

// The Facebook app requests the player received (friends asking for a life, invites), fetched when signed in to Facebook.
public class FBSocialProvider
{
    public List<FBMessageData> MessagesData;

    public void CheckRequestMessage()
    {
        if (!FB.IsLoggedIn)
        {
            MessagesData = null;
            return;
        }
        FB.API("/me/apprequests?fields=id,from,data", HttpMethod.GET, OnRequests);
    }

    void OnRequests(IGraphResult result)
    {
        object list;
        if (result.Error != null || !result.ResultDictionary.TryGetValue("data", out list))
        {
            // On an error or a reply without data, the previous list stays as it was.
            return;
        }
        var messages = new List<FBMessageData>();
        foreach (object entry in (List<object>)list)
        {
            var request = (Dictionary<string, object>)entry;
            var from = Read(request, "from") as Dictionary<string, object>;
            FBRequestType type;
            // Entries with no sender, or whose data is not an exact FBRequestType name, are
            // skipped.
            if (from == null || !Enum.TryParse(Read(request, "data") as string, out type))
            {
                continue;
            }
            messages.Add(new FBMessageData { FromName = Read(from, "name") as string, Type = type });
        }
        MessagesData = messages;
    }

    static object Read(Dictionary<string, object> data, string key)
    {
        object value;
        return data.TryGetValue(key, out value) ? value : null;
    }
}
