/*
 * Moves a food item with the pointer while the mouse button is held. On release it either returns
 * its fish to the bowl or spawns a food object in the garden. FoodBowlBehaviour activates the item
 * and calls Reset, which puts it at the pointer and enables dragging. Update then follows the
 * pointer; in the first frame the button is up it calls OnMouseRelease, which decides where the
 * food goes and deactivates the item through EndDrag. Positions are stored relative to the current
 * camera position and turned back into world positions by adding it.
 */
using UnityEngine;

public class FoodDragBehaviour : MonoBehaviour
{
    public FoodBowlBehaviour foodBowl;
    public GameObject foodPrefab;
    public int numOfFood;

    public TextMesh txtNum;

    public MeshRenderer mesh;

    private Vector3 startPos;
    private Vector3 currentGardenPos;

    private bool canDrag;

    private Vector3 foodBowlPos;

    private Vector3 offset;

	// Use this for initialization
	void Start ()
    {
        startPos = transform.position;
        currentGardenPos = MonoSingleton<SimulationInstanceBehaviour>.Instance.GetCurrentCameraPosition();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetMouseButton(0) && canDrag)
        {
            UpdateDrag();   
        }
        else
        {
            OnMouseRelease();
        }
	}

    void OnEnable()
    {
        txtNum.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);

        mesh.material = txtNum.font.material;
    }

    public void UpdateDrag()
    {
        Vector3 tempVector = Camera.main.ScreenToWorldPoint(Input.mousePosition) - MonoSingleton<SimulationInstanceBehaviour>.Instance.GetCurrentCameraPosition();
        // The item sits one unit above the pointer at z 0.
        transform.position = new Vector3(tempVector.x, tempVector.y + 1, 0);
    }

    public void Reset()
    {
        currentGardenPos = MonoSingleton<SimulationInstanceBehaviour>.Instance.GetCurrentCameraPosition();
        UpdateDrag();

        canDrag = true;
        // The pickup point is kept so that a release within 1 unit of it counts as dropping the
        // food back on the bowl.
        foodBowlPos = transform.position;
    }

    public void OnMouseRelease()
    {
        offset = Vector3.zero;
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position + MonoSingleton<SimulationInstanceBehaviour>.Instance.GetCurrentCameraPosition(), 1f);
        bool isDragOnFoodBowl = false;
        for (int i = 0; i < colliders.Length; i++)
        {
            // An obstacle-tagged collider within radius 1 also counts as the bowl and ends the
            // scan; when several decor colliders are hit, the last one sets offset.
            if (colliders[i].CompareTag("obstacle"))
            {
                isDragOnFoodBowl = true;
                break;
            }
            else if (colliders[i].CompareTag("decor"))
            {
                // Only the vertical part of this difference is kept, and OnDragOnGround adds it to
                // the drop point.
                offset = colliders[i].transform.position + Vector3.down * 2.5f - transform.position;
                offset.z = 0;
                offset.x = 0;
            }
        }
        Vector3 currentFoodPos = transform.position;
        if ((currentFoodPos - foodBowlPos).magnitude < 1)
        {
            isDragOnFoodBowl = true;
        }

        if (!isDragOnFoodBowl)
        {
            OnDragOnGround();
        }
        else
        {
            OnDragOnFoodBowl();
        }

        EndDrag();
        canDrag = false;
    }

    public void OnDragOnFoodBowl()
    {
        foodBowl.foods += numOfFood;
        foodBowl.UpdateFoodNumber();
    }

    public void OnDragOnGround()
    {
        GameObject go = Instantiate<GameObject>(foodPrefab, MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.transform);

        Vector3 pos = transform.position + MonoSingleton<SimulationInstanceBehaviour>.Instance.GetCurrentCameraPosition();
        if (!PlayerDataManager.Instance.Current.IsFinishBasicTutorial)
        {
            // Until the basic tutorial is finished, food always lands one unit below the first
            // dog.
            pos = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.dogList[0].transform.position + Vector3.down;
        }
        pos.z = 5;
        pos += offset;
        go.transform.position = pos;

        go.GetComponent<FishBowlBehavior>().prop.NumOfFood = numOfFood;
        // The bowl count was already lowered on press, so storing it here commits the fish that
        // were spent.
        PlayerDataManager.Instance.Current.fish = foodBowl.foods;
        MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowGettingFood();

        PlayerDataManager.Instance.Current.numOfTimesToFeed++;

        Singleton<TutorialManager>.Instance.PostTutorialEvent(TutorialStep.Dog2_Appear);
    }

    public void EndDrag()
    {
        transform.position = startPos;
        gameObject.SetActive(false);
        foodBowl.EnableRaycast();
    }
}
