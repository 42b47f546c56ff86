/*
 * Static helpers that read and change the current PlayerData of PlayerDataManager, plus stateless
 * helpers for time formatting, text, colour parsing and random choice. Life and unlimited-life
 * state are second timestamps on that PlayerData, compared with the UTC clock of
 * getCurrentTimeSecond. SetUnlimitedTime saves the data itself, while SetTimeRefreshLife only
 * changes it in memory and leaves saving to its caller. Offers and the used-offer list go to
 * PlayerPrefs as Json.NET strings. The building and garden helpers choose between the first and
 * the _II lists of PlayerData by the name of the space being loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Helpers shared by the game: clock, lives and unlimited lives, texts, random picks,
/// dogs of the featured shop, buildings, offers kept in PlayerPrefs.
/// Times are in seconds since 1970; "local" ones count the local time as if it were UTC,
/// so day boundaries fall at local midnight.
/// </summary>
public static class GameUtils
{
    /// <summary>
    /// Thirty minutes per life: GetTimeRefillNextLife counts down from timeRefreshLife plus this.
    /// </summary>
    public const int LIFE_REFILL_SECONDS = 1800;
    /// <summary>
    /// A decoration counts as finished once its progress value reaches 3; IsCompletedBuilder and
    /// GetNumberOfBuildingNotFinish both compare against it.
    /// </summary>
    public const int BUILDING_MAX_PROGRESS = 3;
    private const string USED_OFFER_KEY = "UsedLocalOffer";
    /// <summary>
    /// Its Unspecified kind makes subtraction ignore time zones, so UtcNow minus it gives UTC
    /// seconds and Now minus it gives local clock seconds counted as UTC.
    /// </summary>
    private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);

    public static string SavePath
    {
        get { return Application.persistentDataPath; }
    }

    #region Time
    public static int getCurrentTimeSecond()
    {
        return (int)(DateTime.UtcNow - Epoch).TotalSeconds;
    }

    public static int getCurrentTimeSecondLocalTime()
    {
        return (int)(DateTime.Now - Epoch).TotalSeconds;
    }

    /// <summary>Local midnight starting tomorrow.</summary>
    public static int getTomorrowTimeSecond()
    {
        // DateTime.Today is local, so this is on the scale of getCurrentTimeSecondLocalTime, not
        // getCurrentTimeSecond, and should only be compared with the former.
        return (int)(DateTime.Today.AddDays(1) - Epoch).TotalSeconds;
    }

    public static float getTimeForNextDays(int days)
    {
        // Counts from UTC seconds; for example, days 2 adds 172800.
        return getCurrentTimeSecond() + days * 86400f;
    }

    public static void formatTimeMMSS(ref string mm, ref string ss, int seconds)
    {
        // Negative input shows 00:00. Minutes are not capped at 59: 3725 seconds gives 62 and 05.
        seconds = Mathf.Max(0, seconds);
        mm = (seconds / 60).ToString("00");
        ss = (seconds % 60).ToString("00");
    }

    public static void formatTimeHHMM(long seconds, ref string hh, ref string mm, ref string ss, bool twoDigitHours = false)
    {
        // 3725 seconds gives hh 1 (01 with twoDigitHours), mm 02 and ss 05; hours go past 24, and
        // negative input clamps to zero.
        seconds = Math.Max(0L, seconds);
        long hours = seconds / 3600;
        hh = twoDigitHours ? hours.ToString("00") : hours.ToString();
        mm = (seconds % 3600 / 60).ToString("00");
        ss = (seconds % 60).ToString("00");
    }
    #endregion

    #region Lives
    /// <summary>Seconds until the next life comes back (0 or less: due).</summary>
    public static int GetTimeRefillNextLife()
    {
        // Example: timeRefreshLife 10000 and now 11500 gives 10000 + 1800 - 11500 = 300 seconds.
        return PlayerDataManager.Instance.Current.timeRefreshLife + LIFE_REFILL_SECONDS - getCurrentTimeSecond();
    }

    /// <summary>Starts the refill clock of the next life, unless one is already running.</summary>
    public static void SetTimeRefreshLife()
    {
        PlayerData data = PlayerDataManager.Instance.Current;
        // The clock restarts when lives are full, so the first life lost waits a whole 1800
        // seconds, or when the last countdown is already due. A countdown still running is left
        // alone.
        if (data.life >= GameConsts.MAX_LIFE || GetTimeRefillNextLife() <= 0)
        {
            data.timeRefreshLife = getCurrentTimeSecond();
        }
    }

    public static bool IsUnlimitedHeart()
    {
        // The comparison is strict, so at the exact end second unlimited lives are already over.
        return PlayerDataManager.Instance.Current.unlimitedHeartTime > getCurrentTimeSecond();
    }

    /// <summary>Seconds of unlimited lives left.</summary>
    public static int GetUnlimitedTime()
    {
        return Mathf.Max(0, PlayerDataManager.Instance.Current.unlimitedHeartTime - getCurrentTimeSecond());
    }

    /// <summary>Adds hours of unlimited lives.</summary>
    public static void SetUnlimitedTime(float hours)
    {
        PlayerData data = PlayerDataManager.Instance.Current;
        // The new time counts from the later of the current end and now, so time left is kept and
        // an expired end adds nothing. End 3000, now 1000 and 1.5 hours give 8400; end 500 gives
        // 1000 + 5400 = 6400.
        int from = Mathf.Max(data.unlimitedHeartTime, getCurrentTimeSecond());
        data.unlimitedHeartTime = from + (int)(hours * 3600f);
        PlayerDataManager.Instance.Save();
    }

    public static bool CanPlayMatchThree()
    {
        return PlayerDataManager.Instance.Current.life > 0 || IsUnlimitedHeart();
    }
    #endregion

    #region Text
    public static string GetLanguageCode()
    {
        // Falls back to en when no language was stored; IsHasKeyLanguageCode tells those two cases
        // apart.
        return PlayerPrefs.GetString(GameConsts.LANG_CODE_KEY, "en");
    }

    public static bool IsHasKeyLanguageCode()
    {
        return PlayerPrefs.HasKey(GameConsts.LANG_CODE_KEY);
    }

    public static string UppercaseFirst(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return string.Empty;
        }
        // Only the first character changes, through current-culture ToUpper; the rest keeps its
        // case.
        return char.ToUpper(s[0]) + s.Substring(1);
    }

    public static string ToTitleCase(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return string.Empty;
        }
        // Lower-casing first matters because TextInfo.ToTitleCase leaves all-uppercase words as
        // they are: HELLO world becomes Hello World.
        return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(s.ToLowerInvariant());
    }

    public static Color ConvertHexToColor(string hex)
    {
        // A missing pair of digits counts as full (1), and alpha is read only from eight digits.
        // #FF8000 gives r 1, g 128/255, b 0, a 1, and null reads as white. Non-hex characters make
        // int.Parse throw.
        hex = (hex ?? string.Empty).TrimStart('#');
        Func<int, float> part = i => i + 2 <= hex.Length ? int.Parse(hex.Substring(i, 2), NumberStyles.HexNumber) / 255f : 1f;
        return new Color(part(0), part(2), part(4), hex.Length >= 8 ? part(6) : 1f);
    }
    #endregion

    #region Random
    public static bool randomPercent(float percent)
    {
        // The float Range includes both ends, so a percent of 0 or below is never true and one
        // above 100 always is.
        return UnityEngine.Random.Range(0f, 100f) < percent;
    }

    public static T RandomInList<T>(List<T> list)
    {
        if (list == null || list.Count == 0)
        {
            return default(T);
        }
        // The int overload of Random.Range excludes its upper bound, which keeps the index within
        // 0..Count-1.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    public static string RandomInArray(string[] array)
    {
        if (array == null || array.Length == 0)
        {
            return string.Empty;
        }
        return array[UnityEngine.Random.Range(0, array.Length)];
    }

    public static void Shuffle<T>(List<T> list)
    {
        // Fisher–Yates shuffle: each position from the end swaps with a random one at or before
        // it, so every order has the same chance.
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T tmp = list[i];
            list[i] = list[j];
            list[j] = tmp;
        }
    }

    /// <summary>
    /// Puts the strongest matches first (the first item of a match list is its power:
    /// 5 colour bomb, 4 bomb, 3/2 lines, 1 plain), keeping the order of equal ones.
    /// </summary>
    public static void sortArrayListAtFirst(List<ArrayList> list)
    {
        // OrderByDescending is stable, so equal powers keep their order. Lists that are empty, or
        // whose first item is not an int, rank as 0, after plain matches. The list is refilled in
        // place so that the caller's reference sees the new order.
        List<ArrayList> sorted = list.OrderByDescending(l => l.Count > 0 && l[0] is int ? (int)l[0] : 0).ToList();
        list.Clear();
        list.AddRange(sorted);
    }
    #endregion

    #region Dogs, gardens, buildings
    /// <summary>Rarity of a dog breed: 0 common, 1 rare, 2 legend.</summary>
    public static int GetRateDogs(string dogName)
    {
        int rate;
        // Unknown or null breeds count as common.
        if (dogName != null && GameModel.Instance.catGiftRate.TryGetValue(dogName, out rate))
        {
            return rate;
        }
        return 0;
    }

    /// <summary>Breeds not shown in the featured dog shop yet.</summary>
    public static string[] GetNewDogs()
    {
        PlayerData data = PlayerDataManager.Instance.Current;
        // Keeps the order of allDogs and leaves out breeds that are in the shop now or were in its
        // last rotation.
        return GameModel.Instance.allDogs.Where(d => !data.LastDogsFeatureInShop.Contains(d) && !data.DogsInFeature.Contains(d)).ToArray();
    }

    public static bool IsHaveNewDogs()
    {
        return GetNewDogs().Length > 0;
    }

    public static bool IsCompletedBuilder(BuildingLevelProgress param)
    {
        if (param == null || param.progress == null)
        {
            return false;
        }
        // An empty progress list counts as complete, because All is true when there are no
        // elements.
        return param.progress.All(p => p >= BUILDING_MAX_PROGRESS);
    }

    /// <summary>Buildings of the current space not upgraded to the top.</summary>
    public static int GetNumberOfBuildingNotFinish()
    {
        PlayerData data = PlayerDataManager.Instance.Current;
        List<BuildingLevelProgress> list = IsSecondSpace() ? data.listBuildingProgress_II : data.listBuildingProgress;
        // Counts unfinished progress entries, not buildings: progress lists {3,1,0} and {3,3} give
        // 2.
        return list == null ? 0 : list.Sum(b => b.progress.Count(p => p < BUILDING_MAX_PROGRESS));
    }

    /// <summary>Name of the last unblocked garden of the current space.</summary>
    public static string GetLastGarden()
    {
        PlayerData data = PlayerDataManager.Instance.Current;
        List<GardenInfo> gardens = IsSecondSpace() ? data.gardens_II : data.gardens;
        if (gardens == null || gardens.Count == 0)
        {
            return string.Empty;
        }
        // Takes the last unblocked garden in list order; when none is unblocked, the first
        // garden's id is returned.
        GardenInfo last = gardens.LastOrDefault(g => g.isUnblock);
        return (last ?? gardens[0]).mID;
    }

    private static bool IsSecondSpace()
    {
        // Only BarkleyBay uses the _II lists; any other space name reads the first set.
        return PlayerDataManager.Instance.Current.currentSpaceLoading == NameOfSpace.BarkleyBay.ToString();
    }
    #endregion

    #region Scene and input
    public static bool IsInMatch3Scene()
    {
        return SceneManager.GetActiveScene().name == GameConsts.DEFAULT_SCENE_GAME_NAME;
    }

    public static Vector3 GetMouseWorldPosition(Camera camera)
    {
        Vector3 position = camera.ScreenToWorldPoint(Input.mousePosition);
        // Z is zeroed so the point lies on the 2D plane rather than at the camera's depth.
        position.z = 0f;
        return position;
    }
    #endregion

    #region Offers
    /// <summary>
    /// Holds only the offer fields for Json.NET to write. The image is left out, which LoadOffer
    /// makes up for.
    /// </summary>
    private class SavedOffer
    {
        public string DecisionPoint;
        public string OfferString;
        public bool IsBought;
        public DateTime EndDate;
    }

    public static void SaveOffer(DDNAOffer offer, string key)
    {
        if (offer == null)
        {
            // A null offer is stored as an empty string, which LoadOffer reads back as null.
            PlayerPrefs.SetString(key, string.Empty);
        }
        else
        {
            SavedOffer saved = new SavedOffer { DecisionPoint = offer.DecisionPoint, OfferString = offer.OfferString, IsBought = offer.IsBought, EndDate = offer.EndDate };
            PlayerPrefs.SetString(key, JsonConvert.SerializeObject(saved));
        }
        // PlayerPrefs.Save writes the change to disk now rather than waiting for the app to quit.
        PlayerPrefs.Save();
    }

    public static DDNAOffer LoadOffer(string key)
    {
        string json = PlayerPrefs.GetString(key, string.Empty);
        if (string.IsNullOrEmpty(json))
        {
            return null;
        }
        SavedOffer saved = JsonConvert.DeserializeObject<SavedOffer>(json);
        DDNAOffer offer = new DDNAOffer();
        offer.DecisionPoint = saved.DecisionPoint;
        offer.OfferString = saved.OfferString;
        offer.IsBought = saved.IsBought;
        offer.EndDate = saved.EndDate;
        // The offer's picture is not kept: a blank one stands for it (the dialog sizes itself on it).
        offer.Image = new Texture2D(8, 8);
        return offer;
    }

    public static void SaveUsedOffer()
    {
        // A null list is stored as an empty JSON array.
        PlayerPrefs.SetString(USED_OFFER_KEY, JsonConvert.SerializeObject(GameConsts.UsedLocalOffer ?? new List<string>()));
        PlayerPrefs.Save();
    }

    public static void LoadUsedOffer()
    {
        string json = PlayerPrefs.GetString(USED_OFFER_KEY, string.Empty);
        // With no stored key, UsedLocalOffer becomes a fresh empty list rather than null.
        GameConsts.UsedLocalOffer = string.IsNullOrEmpty(json) ? new List<string>() : JsonConvert.DeserializeObject<List<string>>(json);
    }
    #endregion
}
