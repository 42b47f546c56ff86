/*
 * Drives the scene where the player visits a friend's gardens. Awake takes the friend's data from
 * FirebaseManager and Start builds one screen per garden, then the camera snaps between screens:
 * FriendGroundMoveController feeds drags into move and release, release picks the next, previous
 * or current screen, and updateCurrentScreen clamps the index and tweens cameraHolder to that
 * screen's entry in camPosArray. Update turns short taps on the current garden into garden touches
 * unless they land on an obstacle or cat. OnTouchHome submits the visitor's review and loads the
 * simulation scene for the current space.
 */
using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;

using Spine.Unity;

using UnityStandardAssets.ImageEffects;

public class FriendZoneController : Singleton<FriendZoneController>
{
    public NameOfSpace currentSpace;

    public FriendInfoPanel friendInfo;
    public FriendData friendData;
    
    public DialogBuildingBehaviour dialogBuilding;
    
    // Use to make more realistic effect for a camera include: zoom out & in and move left & right
    [Space]
    [Header("Camera")]
    public Transform cameraHolder;
    public new Camera mainCamera;
    public Camera uiCamera;
    /// <summary>
    /// One camera position per screen, indexed by currentScreenIndex; it needs at least as many
    /// entries as screenlist.
    /// </summary>
    public Vector3[] camPosArray;

    public int currentScreenIndex;
    
    [Space]
    [Header("UI")]
    public UnityEngine.UI.GraphicRaycaster buttonsCanvasRaycaster;

	public Blur blur;
	
	[Header("Other")]
	public GameObject dialogPreventRayCast;
    public FriendGroundMoveController groundMove;
	
	public BlackEffect black;
	
    /// <summary>
    /// Garden objects in load order; a screen's index here equals its garden index and its
    /// camPosArray index.
    /// </summary>
    private List<GameObject> screenlist = new List<GameObject>();

    private Vector3 startTouchPos;

    // check button raycaster
    public List<GardenBehaviour> gardenList;
    /// <summary>
    /// Scene objects matched to garden data by position, so it needs at least as many entries as
    /// there are garden configs.
    /// </summary>
    public GardenBehaviour[] gardenObjects;

    [HideInInspector]
    public bool isCameraMoving;
    /// <summary>
    /// True while a snap tween runs; release ignores drops until the tween completes.
    /// </summary>
    private bool isStartMoving;

    // 2 const variables to manage camera movements speed
    private const float CameraSwapSpeed = 25f;
    private const float CameraBackSpeed = 3f;

    private Transform currentScreen;
    public GardenBehaviour currentGarden;

    private Vector3 cameraDes;

    protected override void Awake()
    {
        base.Awake();

        // Must run before Start, which reads friendData in LoadGarden.
        friendData = Singleton<FirebaseManager>.Instance.FriendData;

        if (friendInfo != null && friendData != null)
        {
            friendInfo.LoadInfo(friendData);
        }
    }

    void Start()
    {
		LoadGarden();

        dialogBuilding.LoadDataForFriendZone(currentSpace);
        dialogBuilding.disable();
		
		Singleton<SoundController>.Instance.playBackgroundMusic(41, true, true);
		Singleton<SoundController>.Instance.playEnviromentSound();
    }

    void Update ()
	{
        if (Input.GetMouseButtonDown(0))
        {
            startTouchPos = Input.mousePosition;
        }
		
        if (Input.GetMouseButtonUp(0) && Singleton<FriendZoneController>.Instance.currentGarden != null)
        {
            // if user tap
            if ((Input.mousePosition - startTouchPos).magnitude < 100f)
            {
                // The mouse position from the UI camera is offset by the current screen's camera
                // position to get the world point under the finger.
                Vector3 touchPos = GameUtils.GetMouseWorldPosition(uiCamera) + GetCurrentCameraPosition();
                touchPos.z = 0;

                // Any collider tagged obstacle or cat within 0.3 units blocks the tap, so touching
                // those objects does not also trigger the garden.
                Collider2D[] clicks = Physics2D.OverlapCircleAll(touchPos, 0.3f);
                bool isInObstacle = false;
                for (int i = 0; i < clicks.Length; i++)
                {
                    if (clicks[i].CompareTag("obstacle") || clicks[i].CompareTag("cat"))
                    {
                        isInObstacle = true;
                        break;
                    }
                }

                if (!isInObstacle)
                {
                    int gardenId = currentGarden.mInfo.mIndex;
                    TouchGardenBehaviour.Instance.OnTouch(gardenId, currentSpace);
                }
            }
        }
	}

    // Load garden
    private void LoadGarden()
    {
		gardenList = new List<GardenBehaviour>();
		
        // Setup background
        List<GardenInfo> loadGardenList = friendData.gardens;
        if (currentSpace == NameOfSpace.BarkleyBay)
        {
            loadGardenList = friendData.gardens2;
        }

        // check null for userData optional from Version 1.2
        List<string> gardenConfigs = GameModel.Instance.gardenConfigs;
        // Pads the friend's list with a default GardenInfo for each config it lacks, so a friend
        // with 3 gardens and 5 configs gets entries 3 and 4 added and every screen exists.
        if (loadGardenList.Count < gardenConfigs.Count)
        {
            for (var i = loadGardenList.Count; i < gardenConfigs.Count; i++)
            {
                loadGardenList.Add(new GardenInfo(i, gardenConfigs[i], null, false, null, 5, string.Empty));
            }

            friendData.gardens = loadGardenList;
        }

        //End Setup background
        int index = 0;
        while (index < loadGardenList.Count)
        {
			loadGardenObject(index, loadGardenList[index]);
			
			index++;
        }

        // Clamps the index and snaps the camera to whichever screen currentScreenIndex already
        // points at.
        updateCurrentScreen();
    }
	
	private void loadGardenObject(int index, GardenInfo info)
	{
		GardenBehaviour gardenBehaviour = gardenObjects[index];
		gardenBehaviour.Init(index, info);
		// Every garden becomes a screen, but only unblocked ones go into gardenList.
		screenlist.Add (gardenObjects[index].gameObject);
		
		// add to check list
		if (info.isUnblock)
		{
			gardenList.Add(gardenBehaviour);
		}
	}

    public void move(Vector3 distance)
    {
		// Get origin camera position
		Vector3 cameraPos = cameraHolder.position;
		
		// Move camera
		cameraPos.x -= distance.x / 2;
		
		// Check if first screen and need to stop move left
		if (currentScreenIndex == 0 && distance.x > 0)
			return;
			
		// Check if last screen and need to stop move right
		if (currentScreenIndex == screenlist.Count - 1 && distance.x < 0)
			return;
			
		// Update new position for camera
		cameraHolder.position = cameraPos;
		
        isCameraMoving = true;
    }

    public void release()
    {
		if (isStartMoving)
			return;
			
        Vector3 releasePosition = cameraHolder.position;
		
        // A drop more than one fifteenth of the camera width past the current screen's position
        // changes screen; with CameraWidth 15 that is 1 unit, so the camera at x = 11.2 over a
        // screen at x = 10 goes to the next screen, and at 9.5 it snaps back.
        if (releasePosition.x > (GetCurrentCameraPosition().x + GameModel.Instance.CameraWidth / 15)) {
			switchNextScreen();
        }
        else {
            if (releasePosition.x < (GetCurrentCameraPosition().x - GameModel.Instance.CameraWidth / 15)) {
                switchPreviousScreen();
            }
			else {
                backToCurrentScreen(CameraBackSpeed);
            }
        }
    }

    #region Switch screen
    private void switchPreviousScreen()
    {
        currentScreenIndex--;
        updateCurrentScreen();
    }

    private void switchNextScreen()
    {
        currentScreenIndex++;
        updateCurrentScreen();
    }

    private void moveToNextScreen()
    {
        currentScreenIndex++;
        updateCurrentScreen(true);
    }
	
	public void MoveToGarden(int idGarden){
		currentScreenIndex = idGarden;
		updateCurrentScreen();
	}

    public void MoveToGarden(int gardenId, System.Action callbackDelay)
    {
        MoveToGarden(gardenId);
        // Waits 0.4 s, the same as the snap tween, so the callback runs about when the camera
        // arrives.
        Run.After(0.4f, callbackDelay);
    }

    /// <summary>
    /// Clamps the index into 0 to screenlist.Count - 1, so switching past either end stays on the
    /// edge screen and only snaps back.
    /// </summary>
    private void updateCurrentScreen(bool InstantlyMove = false)
	{
		if (currentScreenIndex < 0)
		{
			currentScreenIndex = 0;
		}
		else if (currentScreenIndex >= screenlist.Count)
		{
			currentScreenIndex = screenlist.Count - 1;
		}
		
		currentScreen = screenlist [currentScreenIndex].transform;
		currentGarden = currentScreen.GetComponent<GardenBehaviour>();
			
		if (InstantlyMove) // Move instantly
		{
			cameraHolder.position = GetCurrentCameraPosition();
			// The instant move sets the holder directly and skips the tween and its completion
			// handler.
			AppManager.SetToCameraPosition (MonoSingleton<AppManager>.Instance.transform);
		}
		else // Back to current screen
		{
			backToCurrentScreen(CameraSwapSpeed);
		}
	}
	
	/// <summary>
	/// Goes to screen 0 like a normal snap, but its completion handler does not reactivate the
	/// ground drag object.
	/// </summary>
	public void MoveToFirstGarden()
	{
        currentScreenIndex = 0;

        currentScreen = screenlist[currentScreenIndex].transform;
        currentGarden = currentScreen.GetComponent<GardenBehaviour>();

        cameraDes = GetCurrentCameraPosition();
        cameraDes.z = -10;
        isStartMoving = true;

        float duration = 0.4f;

        cameraHolder.DOMoveX(cameraDes.x, duration).OnComplete(OnCameraCompletedWithoutGroundActive);
	}

    /// <summary>
    /// Only the x of the target is tweened, over a fixed 0.4 s; OnCameraMoveDone then reenables the
    /// buttons raycaster and ground dragging and clears both moving flags.
    /// </summary>
    private void backToCurrentScreen(float movespeed = CameraSwapSpeed)
    {
        cameraDes = GetCurrentCameraPosition();
        cameraDes.z = -10;
        isStartMoving = true;
        float duration = 0.4f;

        cameraHolder.DOMoveX(cameraDes.x, duration).OnComplete(OnCameraMoveDone);
    }

    #endregion

    private void OnCameraMoveDone()
    {
        buttonsCanvasRaycaster.enabled = true;
        groundMove.gameObject.SetActive(true);

        isStartMoving = false;
        isCameraMoving = false;

        if (currentGarden == null)
        {
            return;
        }
    }

    private void OnCameraCompletedWithoutGroundActive()
    {
        buttonsCanvasRaycaster.enabled = true;

        isStartMoving = false;
        isCameraMoving = false;

        if (currentGarden == null)
        {
            return;
        }
    }

    public Vector3 GetCurrentCameraPosition()
    {
        // Throws if currentScreenIndex lies outside camPosArray.
        return camPosArray[currentScreenIndex];
    }

    public void OnTouchHome()
    {
		// Save comment and rate
		VisitorReview review = new VisitorReview();
		// The review mixes the signed-in GetSocial user's identity with the rating and comment
		// read from the review dialog, and is stored under the visited friend's id.
		review.avatarUrl = GetSocialSdk.Core.GetSocial.User.AvatarUrl;
		review.comment = Singleton<DialogReviewController>.Instance.GetComment();
		review.displayName = GetSocialSdk.Core.GetSocial.User.DisplayName;
		review.getSocialId = GetSocialSdk.Core.GetSocial.User.Id;
		review.rating = Singleton<DialogReviewController>.Instance.GetRating();
        review.level = PlayerDataManager.Instance.Current.level;
        Singleton<FirebaseManager>.Instance.SubmitReview(friendData.getSocialId, review);

        MonoSingleton<AppManager>.Instance.isJustVisitFriendHouse = true;
        // The scene returned to depends on the player's own current space; for any other space no
        // scene load starts here.
        if ((int) MonoSingleton<AppManager>.Instance.currentSpace == (int)NameOfSpace.WooferDelta)
        {
            NewLoadingScreenBehaviour.Instance.LoadScene("State_Simulation", 50);
        }
        else if (MonoSingleton<AppManager>.Instance.currentSpace == NameOfSpace.BarkleyBay)
        {
            NewLoadingScreenBehaviour.Instance.LoadScene("State_Simulation_II", 50);
        }
    }
}
