/*
 * Manages the dress-up daily mission. Eligible missions are those whose required level the player
 * meets and that are not in the finished list. One is chosen at random, its id is saved in player
 * data, and each required cloth is shown in a slot. UpdateMissionStatus waits for a current
 * garden, picks the dog there wearing the most required clothes, ticks the matching slots, and
 * posts OnBuyCloth when all of them match. OnDress finds that dog, or picks a random one in the
 * current garden, switches to the dog's garden if needed, opens the dressing room and steps
 * through the clothes still missing. missionCloth and currentDog carry state between these calls.
 */
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class DressUpMissionController : MonoBehaviour
{
    public DressUpDailyMissionConfig dressUpConfig;
    public DailyMissionClothItemBehaviour[] clothSlots;
    public DressUpMission missionCloth;
    public DogProperties currentDog = null;

    /// <summary>
    /// Rebuilt by IsMissionAvailable, which also creates the list, so HaveDressUpMissionReady only
    /// reflects the result of the last IsMissionAvailable call.
    /// </summary>
    private List<DressUpMission> listMissionCanDo = null;

    /// <summary>
    /// Because the method is named Reset, Unity's editor also calls it when the component is reset.
    /// </summary>
    private void Reset()
    {
        for (int j = 0; j < clothSlots.Length; j++)
        {
            clothSlots[j].gameObject.SetActive(false);
        }
    }

    public void ReloadClothes(DressUpMission mission)
    {
        Reset();
        // Slot j shows cloth j, so a mission needs at least as many slots as clothes.
        for (int j = 0; j < mission.clothes.Length; j++)
        {
            clothSlots[j].gameObject.SetActive(true);
            clothSlots[j].Setup(mission.clothes[j]);
        }
        UpdateMissionStatus();
    }

    public bool HaveDressUpMissionReady()
    {
        return listMissionCanDo.Count > 0;
    }

    public void GenerateNewMission()
    {
        if (IsMissionAvailable() == false)
            return;

        missionCloth = GameUtils.RandomInList(listMissionCanDo);
        ReloadClothes(missionCloth);

        PlayerDataManager.Instance.Current.dressUpMissionId = missionCloth.id;
        PlayerDataManager.Instance.Save();
    }

    public bool IsMissionAvailable()
    {
        if(listMissionCanDo == null)
            listMissionCanDo = new List<DressUpMission>();

        listMissionCanDo.Clear();

        if (PlayerDataManager.Instance.Current.listFinishDressUpMission == null)
        {
            PlayerDataManager.Instance.Current.listFinishDressUpMission = new List<int>();
        }
        
        for (int i = 0; i < dressUpConfig.dressUpMission.Length; i++)
        {
            var mission = dressUpConfig.dressUpMission[i];
            // A mission qualifies when the player's level reaches requiredLevel and its id is not
            // yet finished; at level 5, a mission requiring level 6 is skipped.
            if (mission.requiredLevel <= (PlayerDataManager.Instance.Current.Level) &&
                !(PlayerDataManager.Instance.Current.listFinishDressUpMission.Contains(mission.id)))
            {
                listMissionCanDo.Add(mission);
            }
        }

        return listMissionCanDo.Count > 0;
    }

    public void ReloadMission()
    {
        // Restores the saved mission by id. If no config entry matches, missionCloth stays null
        // and the slots are left as they were.
        int idMission = PlayerDataManager.Instance.Current.dressUpMissionId;
        missionCloth = null;
        for (int k = 0; k < dressUpConfig.dressUpMission.Length; k++)
        {
            if (dressUpConfig.dressUpMission[k].id == idMission)
            {
                missionCloth = dressUpConfig.dressUpMission[k];
                break;
            }
        }
        if (missionCloth != null)
            ReloadClothes(missionCloth);
    }

    public void CheckDogInGarden()
    {
        if (missionCloth == null)
        {
            return;
        }
        DailyMissionCloth[] clothes = missionCloth.clothes;
        currentDog = null;
        var currentGarden = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden;
        // A blocked garden leaves currentDog null, so the status check stops early.
        if (!currentGarden.mInfo.isUnblock)
        {
            return;
        }
        // m is the best match count so far. A dog replaces the current choice as soon as its count
        // reaches m, so on a tie the later dog wins: if A and B both match 2 clothes, B is chosen.
        // A dog with no matches is kept only when it is the first one seen.
        int m = 0;
        foreach (var dog in currentGarden.mInfo.dogList)
        {
            if (currentDog == null)
                currentDog = dog.Value;
            int count = 0;
            for (int j = 0; j < clothes.Length; j++)
            {
                if (dog.Value.GetClothId(clothes[j].type.ToString()) == clothes[j].id)
                {
                    count++;
                    if (count >= m)
                    {
                        m = count;
                        currentDog = dog.Value;
                    }
                }
            }
        }
    }

    public void UpdateMissionStatus()
    {
        MonoSingleton<SimulationInstanceBehaviour>.Instance.StartCoroutine(_UpdateMissionStatus());
    }

    IEnumerator _UpdateMissionStatus()
    {
        // Polls once per frame until the simulation has a current garden.
        while (MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden == null)
        {
            yield return null;
        }
        
        CheckDogInGarden();
        if (currentDog == null || missionCloth == null)
        {
            yield break;
        }
        DailyMissionCloth[] clothes = missionCloth.clothes;
        int count = 0;
        for (int j = 0; j < clothes.Length; j++)
        {
            if (currentDog.GetClothId(clothes[j].type.ToString()) == clothes[j].id)
            {
                clothSlots[j].tick.SetActive(true);
                count++;
            }
            else clothSlots[j].tick.SetActive(false);
        }

        // Every required cloth is worn, so the completion event is posted.
        if (count == clothes.Length)
        {
            EventDispatcher.Instance.PostEvent(EventID.OnBuyCloth);
        }
    }

    public void OnDress()
    {
        int gardenIndex = -1;
        DogBehaviour dogSelected = null;
        // With no matched dog, a random dog in the current garden is used and gardenIndex stays
        // -1, which skips the garden switch.
        if (currentDog == null)
        {
            if (MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList.Count == 0)
            {
                return;
            }
            int rndIndex = Random.Range(0, MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList.Count);
            currentDog = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList[rndIndex].dogProperties;
            dogSelected = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList[rndIndex];
        }
        else
        {
            // Searches every garden for the dog by id and records that garden's mIndex.
            for (int i = 0; i < MonoSingleton<SimulationInstanceBehaviour>.Instance.gardenList.Count; i++)
            {
                var dogIndex = MonoSingleton<SimulationInstanceBehaviour>.Instance.gardenList[i].dogList.FindIndex(x => x.dogProperties.id == currentDog.id);
                if (dogIndex >= 0)
                {
                    gardenIndex = MonoSingleton<SimulationInstanceBehaviour>.Instance.gardenList[i].mIndex;
                    dogSelected = MonoSingleton<SimulationInstanceBehaviour>.Instance.gardenList[i].dogList[dogIndex];
                    break;
                }
            }
        }
        
        if (missionCloth == null)
        {
            Debug.Log("MISSION CLOTH NULL!");
            return;
        }

        if (dogSelected == null)
        {
            Debug.Log("DOG NULL!");
            return;
        }
        
        // Switches gardens only when the dog was found in a garden other than the current one.
        if (MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden != null &&
            MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mIndex != gardenIndex &&
            gardenIndex > -1)
        {
            MonoSingleton<SimulationInstanceBehaviour>.Instance.MoveToGardenWithoutUI(gardenIndex);
        }

        DailyMissionCloth[] clothes = missionCloth.clothes;
        List<DailyMissionCloth> listClothId = new List<DailyMissionCloth>();
        
        // Clothes already worn are ticked; the others are collected for the dressing room to
        // select.
        for (int j = 0; j < clothes.Length; j++)
        {
            if (currentDog.GetClothId(clothes[j].type.ToString()) == clothes[j].id)
            {
                clothSlots[j].tick.SetActive(true);
            }
            else
            {
                clothSlots[j].tick.SetActive(false);
                listClothId.Add(clothes[j]);
            }
        }

        Singleton<DressingRoomBehaviour>.Instance.ShowPanel(dogSelected);
        SelectClothItem(listClothId);
    }

    public void SelectClothItem(List<DailyMissionCloth> listClothId)
    {
        MonoSingleton<AppManager>.Instance.StartCoroutine(_SelectClothItem(listClothId));
    }

    IEnumerator _SelectClothItem(List<DailyMissionCloth> listClothId)
    {
        // A single wait object is reused, giving 0.3 seconds between cloth selections.
        var wait = new WaitForSeconds(0.3f);
        
        // The Face slot is opened first, before any item selection.
        Singleton<DressingRoomBehaviour>.Instance.SelectSlot(ShopType.Face);
        for (int i = 0; i < listClothId.Count; i++)
        {
            switch (listClothId[i].type)
            {
                case DogClothSlot.Face:
                    Singleton<DressingRoomBehaviour>.Instance.SelectSlotItem(ShopType.Face);
                    break;
                case DogClothSlot.Hat:
                    Singleton<DressingRoomBehaviour>.Instance.SelectSlotItem(ShopType.Hat);
                    break;
                case DogClothSlot.Shirt:
                    Singleton<DressingRoomBehaviour>.Instance.SelectSlotItem(ShopType.Shirt);
                    break;
                // Any slot type other than Face, Hat or Shirt is treated as Wing.
                default:
                    Singleton<DressingRoomBehaviour>.Instance.SelectSlotItem(ShopType.Wing);
                    break;
            }
            Singleton<DressingRoomBehaviour>.Instance.ShowComboClothes(listClothId[i]);
            yield return wait;
        }
    }
}
