using UnityEngine;
using UnityEngine.EventSystems;

// A dog in the inventory panel: dragged onto the garden it is placed there, onto the panel it stays, onto the donate box it is given away.
public class CatItemBehaviour : Item, IPointerDownHandler
{
    public DogProperties meowProp;

    public void Init(DogProperties prop)
    {
        Init();
        meowProp = prop;
        mID = prop.skin.ToString();
        mQuatity = 1;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!isDrag)
        {
            beginDrag();
        }
    }

    // The dragged copy stands for this very dog (the donate box and the panel look it up in the inventory).
    protected override void beginDrag()
    {
        base.beginDrag();
        ((CatItemBehaviour)mDraggingItem).meowProp = meowProp;
    }

    protected override void endDragOnGround()
    {
        SimulationInstanceBehaviour sim = MonoSingleton<SimulationInstanceBehaviour>.Instance;
        GardenBehaviour garden = sim.currentGarden;
        destroyDragObject();
        resetDragObject();
        PanelItemBehaviour.Instance.scrollRect.IsStartDrag = false;
        if (!garden.mInfo.isUnblock)
        {
            return;
        }
        if (garden.IsFull())
        {
            sim.hideUI(false, true, true);
            AppManager.ShowDialog(GameConsts.DEFAULT_PREFAB_DIALOG_EXTEND_POPULATION);
            return;
        }
        Vector3 world = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        world.z = garden.MeowHolder.position.z;
        PlaceMeowOnGarden(garden, meowProp.skin.ToString(), garden.MeowHolder.InverseTransformPoint(world), meowProp);
        PanelItemBehaviour.Instance.scrollRect.removeCatFromList(this);
        PanelItemBehaviour.Instance.scrollRect.updateNumOfItem();
        PanelItemBehaviour.Instance.UpdateTabQuantity();
        PlayerDataManager.Instance.Save();
    }

    // Puts a dog into a garden at a position under its MeowHolder; a new dog of that skin when prop is null.
    public static void PlaceMeowOnGarden(GardenBehaviour garden, string skin, Vector3 localPosition, DogProperties prop)
    {
        if (prop == null)
        {
            prop = new DogProperties(skin);
        }
        GameObject dog = Instantiate(Resources.Load("prefabs/ai/dogs/common/" + skin)) as GameObject;
        DogBehaviour behaviour = dog.GetComponent<DogBehaviour>();
        behaviour.transform.SetParent(garden.MeowHolder);
        behaviour.transform.localPosition = localPosition;
        behaviour.LoadCatDataDelay(prop);
        garden.dogList.Add(behaviour);
        int key = 0;
        while (garden.mInfo.dogList.ContainsKey(key))
        {
            key++;
        }
        garden.mInfo.dogList.Add(key, prop);
    }
}
