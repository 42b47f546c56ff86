/*
 * Picks three featured dogs for the shop, shows them in three slots and keeps the choice across
 * sessions. InitDogSlot first moves an expired featured list into the shop history. It then either
 * keeps the current featured dogs or draws up to three new ones with a fresh expiry, and fills any
 * slot still empty with a random dog from the history. Each dog's rate sets its slot's price and
 * type, and the names and rates are written to PlayerPrefs. ReLoad, run from Awake, reads those
 * keys back so the slots show the last choice without picking again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CatShop : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, only after ReLoad has filled the slots.
    /// </summary>
    public static CatShop Instance;
    #region UI
    [Header("UI")]
    [SerializeField]
    private CatSlot commonDogSlot = null;

    [SerializeField]
    private CatSlot rareDogSlot = null;

    [SerializeField]
    private CatSlot legendDogSlot = null;

    [SerializeField]
    private Text TileName = null;
    #endregion

    protected List<string> dogsItem;

    /// <summary>
    /// Runs on every activation, so the title follows a language change made while the shop was
    /// hidden.
    /// </summary>
    private void OnEnable()
    {
        UpdateLanguage();   
    }
    private void Awake()
    {
        ReLoad();
        Instance = this;
    }
    /// <summary>
    /// Slots are filled by position: commonDogSlot takes the first chosen dog, rareDogSlot the
    /// second and legendDogSlot the third, while each dog's own rate decides the price and slot
    /// type.
    /// </summary>
    public void InitDogSlot()
    {
        string common = string.Empty;
        string rare = string.Empty;
        string legend = string.Empty;
        // rank[k] holds the rate of the dog in slot k, read from GetRateDogs as each name is
        // chosen.
        int[] rank = new int[3];
        if (PlayerDataManager.Instance.Current.DogsInFeature.Count > 0)
        {
            // When the expiry time has passed, the featured dogs are copied into
            // LastDogsFeatureInShop, skipping names already there. The featured list is then
            // cleared so the branches below choose again.
            if (PlayerDataManager.Instance.Current.DayExpires <= GameUtils.getCurrentTimeSecond())
            {
                for (int i = 0; i < PlayerDataManager.Instance.Current.DogsInFeature.Count; i++)
                {
                    if (!PlayerDataManager.Instance.Current.LastDogsFeatureInShop.Contains(PlayerDataManager.Instance.Current.DogsInFeature[i]))
                    {
                        PlayerDataManager.Instance.Current.LastDogsFeatureInShop.Add(PlayerDataManager.Instance.Current.DogsInFeature[i]);
                    }
                }

                PlayerDataManager.Instance.Current.DogsInFeature.Clear();
            }
        }

        // Still-valid featured dogs are reused in list order: the empty-string checks give the
        // first three to common, rare and legend, and any beyond three are ignored. Example:
        // ["a","b"] gives common a, rare b, and legend stays empty for the random fill below.
        if (PlayerDataManager.Instance.Current.DogsInFeature.Count > 0)
        {
            for (int i = 0; i < PlayerDataManager.Instance.Current.DogsInFeature.Count; i++)
            {
                if (string.IsNullOrEmpty(common))
                {
                    common = PlayerDataManager.Instance.Current.DogsInFeature[i];
                    rank[0] = GameUtils.GetRateDogs(common);
                }
                else if (string.IsNullOrEmpty(rare))
                {
                    rare = PlayerDataManager.Instance.Current.DogsInFeature[i];
                    rank[1] = GameUtils.GetRateDogs(rare);
                }
                else if (string.IsNullOrEmpty(legend))
                {
                    legend = PlayerDataManager.Instance.Current.DogsInFeature[i];
                    rank[2] = GameUtils.GetRateDogs(legend);
                }
            }

        }
        else if (GameUtils.IsHaveNewDogs())
        {
            // With no featured dogs left but new ones available, a new featured period starts. Up
            // to three new dogs are stored as featured and fill the slots in the same order.
            PlayerDataManager.Instance.Current.DayExpires = GameUtils.getTimeForNextDays(2);
            List<string> dogsNew = new List<string>(GameUtils.GetNewDogs());
            // Caps the pick at three: with five new dogs only the first three in GetNewDogs order
            // are featured.
            int random = Mathf.Clamp(dogsNew.Count, 0, 3);
            if (PlayerDataManager.Instance.Current.DogsInFeature.Count > 0)
                PlayerDataManager.Instance.Current.DogsInFeature.Clear();
            for (int i = 0; i < random; i++)
            {
                PlayerDataManager.Instance.Current.DogsInFeature.Add(dogsNew[i]);
                if (string.IsNullOrEmpty(common))
                {
                    common = dogsNew[i];
                    rank[0] = GameUtils.GetRateDogs(common);
                }
                else if (string.IsNullOrEmpty(rare))
                {
                    rare = dogsNew[i];
                    rank[1] = GameUtils.GetRateDogs(rare);
                }
                else if (string.IsNullOrEmpty(legend))
                {
                    legend = dogsNew[i];
                    rank[2] = GameUtils.GetRateDogs(legend);
                }
            }
        }
        // Works on a copy so removals affect only this call. Each pick is removed, so one history
        // entry is not drawn for two slots. The int overload of Random.Range excludes its upper
        // bound, so the index stays inside the copy.
        List<string> copyListdogs = new List<string>(PlayerDataManager.Instance.Current.LastDogsFeatureInShop);
        // Init slot
        if (string.IsNullOrEmpty(common))
        {
            common = copyListdogs[UnityEngine.Random.Range(0, copyListdogs.Count)];
            rank[0] = GameUtils.GetRateDogs(common);
            copyListdogs.Remove(common);
        }
        if (string.IsNullOrEmpty(rare))
        {
            rare = copyListdogs[UnityEngine.Random.Range(0, copyListdogs.Count)];
            rank[1] = GameUtils.GetRateDogs(rare);
            copyListdogs.Remove(rare);
        }
        if (string.IsNullOrEmpty(legend))
        {
            legend = copyListdogs[UnityEngine.Random.Range(0, copyListdogs.Count)];
            rank[2] = GameUtils.GetRateDogs(legend);
            copyListdogs.Remove(legend);
        }

        
        Image catImage = null;
        // Loads the prefab at prefabs/ai/dogUI/<name> as its Image component, whose sprite and
        // name CatSlot.Init reads.
        catImage = Resources.Load<Image>("prefabs/ai/dogUI/" + common);
        // Rates 0, 1 and 2 map to 5000/common, 10000/rare and 25000/legend; any other rate leaves
        // the slot as it was.
        switch (rank[0])
        {
            case 0:
                commonDogSlot.Init(catImage, 5000, CatSlot.TypeCats.common);
                break;
            case 1:
                commonDogSlot.Init(catImage, 10000, CatSlot.TypeCats.rare);
                break;
            case 2:
                commonDogSlot.Init(catImage, 25000, CatSlot.TypeCats.legend);
                break;
            default:
                break;
        }

        catImage = Resources.Load<Image>("prefabs/ai/dogUI/" + rare);
        switch (rank[1])
        {
            case 0:
                rareDogSlot.Init(catImage, 5000, CatSlot.TypeCats.common);
                break;
            case 1:
                rareDogSlot.Init(catImage, 10000, CatSlot.TypeCats.rare);
                break;
            case 2:
                rareDogSlot.Init(catImage, 25000, CatSlot.TypeCats.legend);
                break;
            default:
                break;
        }

        catImage = Resources.Load<Image>("prefabs/ai/dogUI/" + legend);
        switch (rank[2])
        {
            case 0:
                legendDogSlot.Init(catImage, 5000, CatSlot.TypeCats.common);
                break;
            case 1:
                legendDogSlot.Init(catImage, 10000, CatSlot.TypeCats.rare);
                break;
            case 2:
                legendDogSlot.Init(catImage, 25000, CatSlot.TypeCats.legend);
                break;
            default:
                break;
        }


        // These are the keys ReLoad reads, so the choice shown now is what the next Awake
        // restores.
        PlayerPrefs.SetString("[CommonDog]", common);
        PlayerPrefs.SetInt("[CommonDogRate]", rank[0]);

        PlayerPrefs.SetString("[RareDog]", rare);
        PlayerPrefs.SetInt("[RareDogRate]", rank[1]);

        PlayerPrefs.SetString("[LegendDog]", legend);
        PlayerPrefs.SetInt("[LegendDogRate]", rank[2]);

        // Frees assets left unreferenced by the loads above, then forces a garbage collection.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    /// <summary>
    /// Restores the saved slots without choosing new dogs. A missing name key reads as an empty
    /// string and that slot is skipped; missing rate keys default to the common, rare and legend
    /// cases.
    /// </summary>
    public void ReLoad()
    {
        string common = PlayerPrefs.GetString("[CommonDog]");
        string rare = PlayerPrefs.GetString("[RareDog]");
        string legend = PlayerPrefs.GetString("[LegendDog]");

        int[] rank = new int[3];
        rank[0] = PlayerPrefs.GetInt("[CommonDogRate]",0);
        rank[1] = PlayerPrefs.GetInt("[RareDogRate]",1);
        rank[2] = PlayerPrefs.GetInt("[LegendDogRate]",2);
        //--------Load icon--------

        Image catImage = null;
        // Each slot has its own try with an empty catch, so an exception in one slot still lets
        // the others load.
        try
        {
            if (common.Length > 0)
            {
                catImage = Resources.Load<Image>("prefabs/ai/dogUI/" + common);
                switch (rank[0])
                {
                    case 0:
                        commonDogSlot.Init(catImage, 5000, CatSlot.TypeCats.common);
                        break;
                    case 1:
                        commonDogSlot.Init(catImage, 10000, CatSlot.TypeCats.rare);
                        break;
                    case 2:
                        commonDogSlot.Init(catImage, 25000, CatSlot.TypeCats.legend);
                        break;
                    default:
                        break;
                }
            }
        }
        catch { }
        try
        {
            if (rare.Length > 0)
            {
                catImage = Resources.Load<Image>("prefabs/ai/dogUI/" + rare);
                switch (rank[1])
                {
                    case 0:
                        rareDogSlot.Init(catImage, 5000, CatSlot.TypeCats.common);
                        break;
                    case 1:
                        rareDogSlot.Init(catImage, 10000, CatSlot.TypeCats.rare);
                        break;
                    case 2:
                        rareDogSlot.Init(catImage, 25000, CatSlot.TypeCats.legend);
                        break;
                    default:
                        break;
                }
            }
        }
        catch { }
        try
        {
            if (legend.Length > 0)
            {
                catImage = Resources.Load<Image>("prefabs/ai/dogUI/" + legend);
                switch (rank[2])
                {
                    case 0:
                        legendDogSlot.Init(catImage, 5000, CatSlot.TypeCats.common);
                        break;
                    case 1:
                        legendDogSlot.Init(catImage, 10000, CatSlot.TypeCats.rare);
                        break;
                    case 2:
                        legendDogSlot.Init(catImage, 25000, CatSlot.TypeCats.legend);
                        break;
                    default:
                        break;
                }
            }
        }
        catch { }
    }
    public void UpdateLanguage()
    {
        TileName.text = Singleton<GameText>.Instance.DOGSHOP_TITLE;
        TileName.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);

    }

}
