/*
 * Shows a free-reward dialog and grants the reward when it is closed. Setup reads string keys from
 * a dictionary (the object overload converts the values first), stores the reward kind,
 * description, quantity and dog name in fields, fills the texts and shows the matching icon or
 * spawns the dog prefab. Closing starts the hide animation and calls SaveReward, which applies
 * those same fields to the player data and saves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogFreeCatBehaviour : Dialog
{
    public Transform meowHolder;

    public GameObject coin;
    public GameObject diamond;

    public GameObject fish;

    public Text txtInfo;
    public Text txtDesc;

    /// <summary>
    /// DOG is the enum's default value, so a dialog whose type is never assigned is treated as a
    /// dog reward.
    /// </summary>
    private enum FreeStuffType
    {
        DOG,
        DIAMOND,
        COIN,
        FOOD
    }

    private string info;
    private FreeStuffType type;
    private string desc;
    private int quantity;

    private string dogName;

    public void Setup(Dictionary<string, string> dict)
    {
        if (dict == null)
        {
            return;
        }

        dict.TryGetValue("INFO", out info);

        string typeString = string.Empty;
        // A missing or unrecognised REWARD_TYPE leaves type unchanged, which on a fresh dialog
        // means DOG.
        dict.TryGetValue("REWARD_TYPE", out typeString);

        if (typeString == "DOG")
        {
            type = FreeStuffType.DOG;
        }
        else if (typeString == "DIAMOND")
        {
            type = FreeStuffType.DIAMOND;
        }
        else if (typeString == "COIN")
        {
            type = FreeStuffType.COIN;
        }
        else if (typeString == "FOOD")
        {
            type = FreeStuffType.FOOD;
        }

        dict.TryGetValue("DESC", out desc);
        dict.TryGetValue("DOGNAME", out dogName);

        string tmp;
        // QUANTITY must be an integer string, for example "50" becomes 50, or int.Parse throws;
        // when the key is absent, quantity keeps its earlier value, 0 on a fresh instance.
        if (dict.TryGetValue("QUANTITY", out tmp) && tmp != null)
        {
            quantity = int.Parse(tmp.ToString());
        }

        // An empty INFO keeps the text txtInfo already has, while txtDesc is always overwritten,
        // even with null.
        if (!string.IsNullOrEmpty(info))
        {
            txtInfo.text = info;
        }
        txtDesc.text = desc;

        switch (type)
        {
            case FreeStuffType.DOG:
                if (!string.IsNullOrEmpty(dogName))
                {
                    // The path is built from DOGNAME, so a name "x" loads prefabs/ai/dogUI/x; the
                    // instance is parented under meowHolder, scaled to 0.7 and centred.
                    GameObject g = GameObject.Instantiate(Resources.Load("prefabs/ai/dogUI/" + dogName)) as GameObject;
                    g.transform.SetParent(meowHolder);
                    g.transform.localScale = Vector3.one * 0.7f;
                    g.transform.localPosition = Vector3.zero;
                }

                break;
            case FreeStuffType.DIAMOND:
                diamond.SetActive(true);
                break;
            case FreeStuffType.COIN:
                coin.SetActive(true);
                break;
            case FreeStuffType.FOOD:
                fish.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Null values stay null, and a null dictionary is passed on as null, which makes the string
    /// overload return without changes.
    /// </summary>
    public void Setup(Dictionary<string, object> dict)
    {
        Dictionary<string, string> values = null;
        if (dict != null)
        {
            values = new Dictionary<string, string>();
            foreach (KeyValuePair<string, object> pair in dict)
            {
                values[pair.Key] = pair.Value != null ? pair.Value.ToString() : null;
            }
        }
        Setup(values);
    }

    public override void OnTouchCloseButton()
    {
        hideWithAction(() =>
        {
            destroy();
            if (mEndAction != null)
            {
                AppManager.SafeCall(mEndAction);
            }
        });

        // The reward is applied here, after the hide is started and outside its callback.
        SaveReward();

        Singleton<SoundController>.Instance.playButtonSound();
    }

    /// <summary>
    /// A named dog is returned to the panel and dog book; coin, diamond and food add quantity to
    /// the current player's totals and refresh their displays; the data is saved for every type.
    /// </summary>
    private void SaveReward()
    {
        if (type == FreeStuffType.DOG)
        {
            if (!string.IsNullOrEmpty(dogName))
            {
                PanelItemBehaviour.Instance.returnCatToPanel(dogName);
                PanelItemBehaviour.Instance.updateNotice();
                MonoSingleton<SimulationInstanceBehaviour>.Instance.ReloadDogBook();
            }
        }
        else if (type == FreeStuffType.COIN)
        {
            PlayerDataManager.Instance.Current.coin += quantity;
            MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateCoinAndDiamond();
            MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowCoinFlyEffect(Vector3.zero, 5, 1, "top", 10);
        }
        else if (type == FreeStuffType.DIAMOND)
        {
            PlayerDataManager.Instance.Current.diamond += quantity;
            MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateCoinAndDiamond();
            MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowDiamondFlyEffect(Vector3.zero, 5, 1, "top", 10);
        }
        else if (type == FreeStuffType.FOOD)
        {
            PlayerDataManager.Instance.Current.fish += quantity;
            MonoSingleton<SimulationInstanceBehaviour>.Instance.foodBowl.UpdateFoodNumber(PlayerDataManager.Instance.Current.fish);
        }

        PlayerDataManager.Instance.Save();
    }
}
