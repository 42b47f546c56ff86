using System.Collections.Generic;

// A Facebook friend from the Graph API: id, name and picture.
public class FBFriendData
{
    public string ID;
    public string Name;
    public string PictureURL;

    // picture: { data: { url } }
    public void DeserializePictureURL(Dictionary<string, object> friend)
    {
        object picture, data;
        var pictureDict = friend.TryGetValue("picture", out picture) ? picture as Dictionary<string, object> : null;
        var dataDict = pictureDict != null && pictureDict.TryGetValue("data", out data) ? data as Dictionary<string, object> : null;
        object url;
        PictureURL = dataDict != null && dataDict.TryGetValue("url", out url) ? url as string : null;
    }
}
