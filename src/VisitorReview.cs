using System;
using System.Collections.Generic;

// A visitor's review of a garden (rating in paws and a comment), stored in Firebase under the garden owner's id.
[Serializable]
public class VisitorReview
{
    public string getSocialId;
    public string displayName;
    public string avatarUrl;
    public string comment;
    public int rating;
    public int level;

    public VisitorReview()
    {
    }

    // From the review's Firebase JSON.
    public VisitorReview(IDictionary<string, object> data)
    {
        getSocialId = Read(data, "getSocialId");
        displayName = Read(data, "displayName");
        avatarUrl = Read(data, "avatarUrl");
        comment = Read(data, "comment");
        int.TryParse(Read(data, "rating"), out rating);
        int.TryParse(Read(data, "level"), out level);
    }

    static string Read(IDictionary<string, object> data, string key)
    {
        object value;
        return data.TryGetValue(key, out value) && value != null ? value.ToString() : string.Empty;
    }
}
