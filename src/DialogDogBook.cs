using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The dog book (prefabs/simulation/DialogCatBook, opened from the HUD by SimulationInstanceBehaviour.ShowDogBook): a
// picture of every kind of dog on its page, in colour for the kinds the player has collected, a dark shape for the others.
public class DialogDogBook : Dialog
{
    public Transform page;

    protected override void Init()
    {
        base.Init();
        List<DogSkin> collected = PlayerDataManager.Instance.Current.listDogsCollected;
        foreach (DogSkin skin in Enum.GetValues(typeof(DogSkin)))
        {
            GameObject dog = Instantiate(Resources.Load("prefabs/ai/dogUI/" + skin)) as GameObject;
            dog.transform.SetParent(page, false);
            dog.GetComponent<Image>().color = collected != null && collected.Contains(skin) ? Color.white : Color.black;
        }
    }

    public override void OnTouchCloseButton()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        hideWithAction(() =>
        {
            destroy();
            AppManager.SafeCall(mEndAction);
        });
    }
}
