/*
 * Pushes a language change to what is live in the scene: the two scene singletons reload their
 * language first, then each listed component type is looked up and told to refresh its texts.
 * Refresh finds every loaded instance of one type and calls the given update on it, logging and
 * skipping any instance that throws so the rest still update.
 */
using System;
using UnityEngine;

/// <summary>
/// Re-writes the texts shown in the current scene after the player picks another language.
/// </summary>
public class UpdateText : Singleton<UpdateText>
{
    public void UpdateContents()
    {
        // Either singleton may be absent from the current scene; its reload is then skipped.
        if (MonoSingleton<SimulationInstanceBehaviour>.Instance != null)
        {
            MonoSingleton<SimulationInstanceBehaviour>.Instance.LoadLanguage();
        }
        if (MonoSingleton<GameInstanceBehaviour>.Instance != null)
        {
            MonoSingleton<GameInstanceBehaviour>.Instance.LoadLanguage();
        }
        Refresh<PanelItemBehaviour>(p => p.UpdateLanguage());
        Refresh<FoodBowlBehaviour>(p => p.UpdateLanguage());
        Refresh<CatShop>(p => p.UpdateLanguage());
        Refresh<GiftShop>(p => p.UpdateLanguage());
        Refresh<SaleOFFShop>(p => p.UpdateLanguage());
        Refresh<ClothShopPanelLoader>(p => p.ReloadLanguage());
        Refresh<DailyMissionItemBehaviour>(p => p.UpdateLanguage());
        Refresh<DogMissionItemBehaviour>(p => p.UpdateLanguage());
        Refresh<ClothMissionItemBehaviour>(p => p.UpdateLanguage());
        Refresh<DialogPlayBehaviour>(p => p.UpdateText());
        Refresh<DialogBuildingBehaviour>(p => p.UpdateText());
        Refresh<DialogDailyReward>(p => p.UpdateText());
        Refresh<ItemTeleport>(p => p.UpdateText());
        Refresh<ShopDetails>(p => p.UpdateText());
    }

    private static void Refresh<T>(Action<T> update) where T : MonoBehaviour
    {
        // FindObjectsOfType without includeInactive returns only active objects, so a deactivated
        // panel is not updated by this pass.
        foreach (T item in FindObjectsOfType<T>())
        {
            try
            {
                update(item);
            }
            catch (Exception e)
            {
                Debug.LogError("[UpdateText] " + typeof(T).Name + ": " + e.Message);
            }
        }
    }
}
