using System.Collections.Generic;
using UnityEngine;

// Food put on the ground of a garden (FoodDragBehaviour); the dogs eat from prop.NumOfFood (DogBehaviour.FinishEating).
// It stays in the save until it is eaten up (SimulationInstanceBehaviour puts it back on load), then it goes away.
public class FishBowlBehavior : MonoBehaviour
{
    public FishBowlProp prop = new FishBowlProp();

    void Start()
    {
        List<FishBowlProp> saved = SavedBowls();
        if (!saved.Contains(prop))
        {
            GardenBehaviour garden = GetComponentInParent<GardenBehaviour>();
            prop.gardenIndex = garden != null ? garden.mIndex : 0;
            prop.x = transform.position.x;
            prop.y = transform.position.y;
            saved.Add(prop);
        }
    }

    void Update()
    {
        if (prop.NumOfFood <= 0)
        {
            SavedBowls().Remove(prop);
            Destroy(gameObject);
        }
    }

    // The food on the ground of the space being played.
    public static List<FishBowlProp> SavedBowls()
    {
        PlayerData data = PlayerDataManager.Instance.Current;
        if (MonoSingleton<AppManager>.Instance.currentSpace == NameOfSpace.BarkleyBay)
        {
            return data.fishBowls_II ?? (data.fishBowls_II = new List<FishBowlProp>());
        }
        return data.fishBowls ?? (data.fishBowls = new List<FishBowlProp>());
    }
}
