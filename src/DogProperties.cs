/*
 * Holds one dog's identity, clothes and hunger. The stomach runs from 0 to 10 points and loses one
 * point per 360 seconds after startDigestionTime. Digest applies those losses only when it is
 * given the current time, Feed refills the stomach and restarts the clock, and TimeToHungry
 * predicts when the stomach reaches 3. Cloth ids are read and written by DogClothSlot name.
 */
using System;

// A dog's data, kept in PlayerData.dogs (inventory) and GardenInfo.dogList (in a garden); saved with the player.
[Serializable]
public class DogProperties
{
    public const int MAX_STOMACH = 10;
    public const int HUNGRY_STOMACH = 3;
    public const int DIGEST_TIME = 360;   // seconds to digest one stomach point

    public int id;
    public string name;
    public DogSkin skin;
    public string faceId;
    public string hatId;
    public string shirtId;
    public string wingId;
    public bool IsLocked;
    public int stomach;
    public int startDigestionTime;

    public DogProperties()
    {
    }

    /// <summary>
    /// The breed id is matched case-insensitively. An unknown id keeps its text as the name, but
    /// skin falls to Chin, the default TryParse outputs. The dog starts full and digesting from
    /// now.
    /// </summary>
    public DogProperties(string id)
    {
        DogSkin parsed;
        bool known = Enum.TryParse(id, true, out parsed);
        skin = parsed;
        name = known ? parsed.ToString() : id;
        stomach = MAX_STOMACH;
        startDigestionTime = GameUtils.getCurrentTimeSecond();
    }

    public bool IsHungry
    {
        get { return stomach <= HUNGRY_STOMACH; }
    }

    // Time (seconds) at which the dog becomes hungry.
    public long TimeToHungry
    {
        // For example, stomach 5 started at 1000 gives (5-3)*360 = 720, so the dog is hungry at
        // 1720; at 3 or below this is startDigestionTime itself.
        get { return (long)startDigestionTime + Math.Max(0, stomach - HUNGRY_STOMACH) * DIGEST_TIME; }
    }

    // Takes the stomach points digested since startDigestionTime. Locked dogs do not digest.
    public void Digest(int now)
    {
        if (IsLocked || now <= startDigestionTime)
        {
            return;
        }
        // Only whole points are taken, e.g. 800 s elapsed digests 2 points.
        int digested = (now - startDigestionTime) / DIGEST_TIME;
        if (digested <= 0)
        {
            return;
        }
        stomach = Math.Max(0, stomach - digested);
        // Advancing by exactly 720 s (not 800) carries the 80 s remainder into the next point;
        // once empty, the clock restarts at now.
        startDigestionTime = stomach == 0 ? now : startDigestionTime + digested * DIGEST_TIME;
    }

    public void Feed(int food, int now)
    {
        stomach = Math.Min(MAX_STOMACH, stomach + food);
        startDigestionTime = now;
    }

    /// <summary>
    /// Type must match a slot name exactly; any other string yields empty, and SetClothId ignores
    /// it.
    /// </summary>
    public string GetClothId(string type)
    {
        switch (type)
        {
            case "Face": return faceId;
            case "Hat": return hatId;
            case "Shirt": return shirtId;
            case "Wing": return wingId;
        }
        return string.Empty;
    }

    public void SetClothId(string type, string clothId)
    {
        switch (type)
        {
            case "Face": faceId = clothId; break;
            case "Hat": hatId = clothId; break;
            case "Shirt": shirtId = clothId; break;
            case "Wing": wingId = clothId; break;
        }
    }
}
