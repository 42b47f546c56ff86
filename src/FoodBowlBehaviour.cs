/*
 * Drives the food bowl UI. Pressing the bowl hands up to 30 fish to a FoodDragBehaviour item that
 * can be dragged into the garden, and releasing an empty bowl opens the more-food dialog. foods
 * holds the bowl count; it drops as soon as an item is taken and goes back up if the item is
 * dropped on the bowl again. The label shows "+90" when the bowl is empty.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FoodBowlBehaviour : MonoBehaviour
{
    public FoodDragBehaviour dragItem;

    public Text txtNum;

    public Image img;

    public int foods;

	// Use this for initialization
	void Start ()
    {
        // Starting with no fish lets the first release open the more-food dialog.
        foods = PlayerDataManager.Instance.Current.fish;
        if (foods <= 0)
        {
            txtNum.text = "+90";
            canShowMoreFood = true;
        }
        else
        {
            txtNum.text = foods.ToString();
        }
	}

    public void DisableRaycast()
    {
        img.raycastTarget = false;
        MonoSingleton<SimulationInstanceBehaviour>.Instance.groundMove.dragable = false;
    }

    public void EnableRaycast()
    {
        img.raycastTarget = true;
        MonoSingleton<SimulationInstanceBehaviour>.Instance.groundMove.dragable = true;
    }

    /// <summary>
    /// A press that takes food sets this false, so that press's release only resets it; a later
    /// release on an empty bowl then opens the dialog.
    /// </summary>
    private bool canShowMoreFood;

    int min = 30;

    public void OnMouseDown()
    {
        if (PanelItemBehaviour.Instance.state == Panel.State.APPEAR)
        {
            return;
        }
        if (MonoSingleton<SimulationInstanceBehaviour>.Instance.isStartMoving )
        {
            return;
        }
        // Raycasts and ground dragging stay off until the drag item's EndDrag, or the more-food
        // branch of OnMouseUp, turns them back on.
        DisableRaycast();

        dragItem.Reset();

        if (foods > 0)
        {
            canShowMoreFood = false;
        }

        // Each press hands out at most min fish, e.g. 75 fish gives 30 and leaves 45, while 12
        // gives all 12 and leaves 0.
        if (foods >= min)
        {
            dragItem.gameObject.SetActive(true);
            dragItem.numOfFood = min;
            dragItem.transform.localScale = Vector2.zero;
            dragItem.transform.DOScale(0.8f, 0.3f).SetEase(Ease.OutBack);

            foods -= min;

            dragItem.txtNum.text = dragItem.numOfFood.ToString();
        }
        else if (foods > 0)
        {
            dragItem.gameObject.SetActive(true);
            dragItem.numOfFood = foods;
            dragItem.transform.localScale = Vector2.zero;
            dragItem.transform.DOScale(0.8f, 0.3f).SetEase(Ease.OutBack);

            foods = 0;
            dragItem.txtNum.text = dragItem.numOfFood.ToString();
        }

        UpdateFoodNumber();
    }

    public void OnMouseUp()
    {
        if (PanelItemBehaviour.Instance.state == Panel.State.APPEAR)
        {
            PanelItemBehaviour.Instance.disappear();
        }
        if (!canShowMoreFood)
        {
            canShowMoreFood = true;
            return;
        }
        if (foods <= 0)
        {
            Singleton<DressingRoomBehaviour>.Instance.HidePanel(true, true, null);

            MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true, true);
            MonoSingleton<SimulationInstanceBehaviour>.Instance.HUD.SetActive(true);
            MonoSingleton<SimulationInstanceBehaviour>.Instance.DisableTouchHUD();
            AppManager.ShowDialog("prefabs/simulation/DialogMoreFood");
            EnableRaycast();
        }

        UpdateFoodNumber();
    }

    public void UpdateFoodNumber()
    {
        if (foods == 0)
        {
            txtNum.text = "+90";
        }
        else
        {
            txtNum.text = foods.ToString();
        }
    }

    public void UpdateFoodNumber(int value)
    {
        foods = value;
        if (foods <= 0)
        {
            txtNum.text = "+90";
        }
        else
        {
            txtNum.text = foods.ToString();
        }
        // Unlike the parameterless overload, this also writes the count back to player data.
        PlayerDataManager.Instance.Current.fish = foods;
    }

    public void UpdateLanguage()
    {
        txtNum.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
    }
}
