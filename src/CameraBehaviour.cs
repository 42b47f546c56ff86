/*
 * Lets the player drag a photo frame over the simulation view and, on release, captures that
 * region as a texture and shows it in the album dialog, while a battery count limits when the
 * frame can be opened. TouchDown, Drag and TouchRelease are expected in that order. TouchDown sets
 * the static OnDrag flag and starts a short grow animation whose completion sets
 * IsQualifiedForTakePhoto, Drag keeps the frame inside the visible area, and TouchRelease shoots
 * only when both flags hold. The capture runs in a coroutine whose callback stores the texture,
 * restores the UI and opens the album. The static battery helpers read and write the player's
 * battery count and next-charge timestamp, adding one charge per elapsed hour up to BATTERY_MAX.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CameraBehaviour : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares it; TouchDown sets it, TouchRelease clears it, and the grow
    /// coroutine's loop ends when it turns false.
    /// </summary>
    public static bool OnDrag = false;
    /// <summary>
    /// Starting scale of the frame border at each drag; the grow animation adds to it for 0.3
    /// seconds and then snaps it to one.
    /// </summary>
    public Vector3 MinScale;

    //Battery
    public const int BATTERY_MAX = 3;
    private const int TIME_REFRESH_BATTERY = 3600; // 1 hour
    private const string TAG = "[CameraBehaviour] ";
    
    /// <summary>
    /// Used for both the capture rect and the album display, so the two stay at the same
    /// resolution.
    /// </summary>
    private const float TAKE_SCREENSHOT_MULTIPLY_RESOLUTION = 1F;
    private CameraRegion cameraRegion;
    private Transform CameraBound;
    private AlbumBehaviour Album;

    /// <summary>
    /// Half sizes in world units, set once in LoadCameraRegion from rect size times global zoom
    /// divided by 200.
    /// </summary>
    private float HalfCameraRegionW;
    private float HalfCameraRegionH;
    private float HalfChildCameraW;
    public float MinDistance = 0.5F;
    private Image imageCamera;
    private Color transparentColor;
    /// <summary>
    /// Captured in Start so the dragged frame keeps this object's depth rather than the depth from
    /// ScreenToWorldPoint.
    /// </summary>
    private float PositionZ;
    private string currentFilePath;
    /// <summary>
    /// Set only after the short wait in TakeScreenShot and cleared in the capture callback;
    /// takeScreenShot does nothing while it is true.
    /// </summary>
    private bool IsTakingScreenShot = false;
    private Texture2D currentTexture;
    private float HalfCameraW;
    private float HalfCameraH;
    private Transform HandCamera;
    /// <summary>
    /// True only once the grow animation has finished; TouchRelease takes no photo without it.
    /// </summary>
    public bool IsQualifiedForTakePhoto = false;
    
    private float temppos;


    /// <summary>
    /// A count of zero or below counts as empty.
    /// </summary>
    protected bool IsOutOfBattery {
        get {
            return PlayerDataManager.Instance.Current.battery <= 0;
        }
    }

    void Awake()
    {
        // Done in Awake so the region and its half sizes exist before Start or any touch handler
        // uses them.
        LoadCameraRegion();
    }

    // Use this for initialization
    void Start()
    {
        imageCamera = GetComponent<Image>();
        transparentColor = Color.white;
        // Alpha zero hides the camera button image during a drag; TouchRelease and
        // ResetCameraObject set it back to white.
        transparentColor.a = 0;
        PositionZ = transform.position.z;
        IsTakingScreenShot = false;
    }

    /// <summary>
    /// Ignored while the simulation is moving; with no battery it goes to ShowOutOfBattery, which
    /// may recharge and call this method again.
    /// </summary>
    public void TouchDown()
    {
        if (MonoSingleton<SimulationInstanceBehaviour>.Instance.isStartMoving)
        {
            return;
        }
        if (IsOutOfBattery) {
            ShowOutOfBattery();
            return;
        }
        OnDrag = true;
        MonoSingleton<SimulationInstanceBehaviour>.Instance.closePanelItem(true);
        Singleton<DressingRoomBehaviour>.Instance.HidePanel(false, false, null);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.foodBowl.gameObject.SetActive(false);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.HideUIForTakePicture();

        // The frame is placed under the touch at once, before any Drag call.
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pos.z = PositionZ;
        limitMoveCamera(pos);
        cameraRegion.gameObject.SetActive(true);

        // Reset before the coroutine starts, because the coroutine reads this as its starting
        // scale.
        CameraBound.localScale = MinScale;
        StartCoroutine(CameraRegionScaleProcess(CameraBound));
        imageCamera.color = transparentColor;

        MonoSingleton<SimulationInstanceBehaviour>.Instance.groundMove.gameObject.SetActive(false);
    }

    /// <summary>
    /// Grows the border by one unit per second on each axis. For example, from a MinScale of 0.7 it
    /// reaches about 1.0 at 0.3 seconds, is snapped to exactly one, and the photo becomes allowed.
    /// If OnDrag turns false first, the loop stops and IsQualifiedForTakePhoto stays false.
    /// </summary>
    private IEnumerator CameraRegionScaleProcess(Transform bound)
    {
        float timecount = 0F;
        IsQualifiedForTakePhoto = false;
        bool IsFinish = false;
        Vector3 originalscale = bound.localScale;
        while (OnDrag && !IsFinish)
        {
            timecount += Time.smoothDeltaTime;
            bound.localScale = (originalscale + Vector3.one * timecount);
            if (timecount >= 0.3F){
                bound.localScale = Vector3.one;
                IsFinish = true;
                IsQualifiedForTakePhoto = true;
            }
            yield return null;
        }
    }

    public void Drag()
    {
        if (!OnDrag)
        {
            return;
        }

        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pos.z = PositionZ;
        limitMoveCamera(pos);
    }

    /// <summary>
    /// Clamps x between the left and right edges of the current view and y against the top edge
    /// only. Only one horizontal bound is tested per call, because the right test sits in the else
    /// branch. Example: with the camera at x 0, HalfCameraW 5, HalfCameraRegionW 2 and
    /// HalfChildCameraW 1, x is kept within -3 and 4.25.
    /// </summary>
    private void limitMoveCamera(Vector3 pos)
    {
        temppos = MonoSingleton<SimulationInstanceBehaviour>.Instance.GetCurrentCameraPosition().x - HalfCameraW + HalfCameraRegionW;
        if (pos.x < temppos)
        {
            pos.x = temppos;
        }
        else
        {
            temppos = MonoSingleton<SimulationInstanceBehaviour>.Instance.GetCurrentCameraPosition().x + HalfCameraW - HalfChildCameraW + 0.25F;
            if (pos.x > temppos) {
                pos.x = temppos;
            }
        }
        
        temppos = MonoSingleton<SimulationInstanceBehaviour>.Instance.GetCurrentCameraPosition().y + HalfCameraH - HalfCameraRegionH;
        if (pos.y > temppos)
        {
            pos.y = temppos;
        }
        cameraRegion.transform.position = pos;
    }

    public void TouchRelease()
    {
        // Ground movement is restored on every release path.
        MonoSingleton<SimulationInstanceBehaviour>.Instance.groundMove.gameObject.SetActive(true);

        // In the photo tutorial, a cancelled or too-early release restores the camera button and
        // returns without calling ShowUI.
        if (Singleton<TutorialManager>.Instance.currentStep == TutorialStep.TakePhoto)
        {
            if (!OnDrag || !IsQualifiedForTakePhoto)
            {
                imageCamera.color = Color.white;
                Singleton<TutorialManager>.Instance.ShowCameraButton();
                cameraRegion.gameObject.SetActive(false);
                StopAllCoroutines();
                return;
            }
        }

        // A release with no active drag only stops the coroutines and shows the UI.
        if (!OnDrag)
        {
            StopAllCoroutines();
            ShowUI();
            return;
        }
        // Cleared before the qualification check so the grow coroutine ends on its next frame on
        // either path.
        OnDrag = false;

        // Released before the 0.3 second grow finished, so the frame is closed and no photo is
        // taken.
        if (!IsQualifiedForTakePhoto) {
            MonoSingleton<SimulationInstanceBehaviour>.Instance.HUD.SetActive(true);
            imageCamera.color = Color.white;
            cameraRegion.gameObject.SetActive(false);
            StopAllCoroutines();
            ShowUI();
            return;
        }

        //Hide cursor
        cameraRegion.Cursor.SetActive(false);
        // The cursor hidden just above stays hidden until ResetCameraObject runs in the capture
        // callback.
        Instantiate(Resources.Load("prefabs/simulation/takephoto/Flash"), cameraRegion.Camera.position, Quaternion.identity);
        takeScreenShot();
        SoundController.Instance.playSound(64, false);
    }

    private void ShowUI()
    {
        MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI();
    }

    /// <summary>
    /// Triggers the region's mission object, starts the capture and counts the photo, unless a
    /// capture is already running.
    /// </summary>
    private void takeScreenShot()
    {
        if (IsTakingScreenShot) {
            return;
        }
        cameraRegion.DoTriggerMission();
        StartCoroutine(TakeScreenShot());
        PlayerDataManager.Instance.Current.numOfTimesToTakePhoto += 1;
    }

    private IEnumerator TakeScreenShot()
    {
        // The processing label sits at the cursor's x and the frame's y.
        Vector2 position = cameraRegion.Cursor.transform.position;
        position.y = cameraRegion.transform.position.y;
        AppManager.Instance.Processing.transform.position = position;
        Text txt = AppManager.Instance.Processing.GetComponent<Text>();
        txt.font = FontManager.Instance.GetFont(FontType.ChaleOne);
        txt.text = GameText.Instance.CAMERA_PROCESSING;
        AppManager.Instance.Processing.SetActive(true);
        yield return new WaitForSeconds(0.05F);
        IsTakingScreenShot = true;


        // The capture rect comes from the region's three marker transforms at the same resolution
        // factor the album uses.
        Rect FrameRect = AppManager.getTextureRect(cameraRegion.Original, cameraRegion.Right, cameraRegion.Top,
            TAKE_SCREENSHOT_MULTIPLY_RESOLUTION);

        AppManager.Instance.TakeScreenshotRectWithRenderTexture(delegate (Texture2D result)
        {
            // The previous capture is destroyed before it is replaced, so only the latest texture
            // is kept.
            Destroy(currentTexture);
            currentTexture = null;
            currentTexture = result;
            AppManager.Instance.Processing.SetActive(false);
            IsTakingScreenShot = false;
            ResetCameraObject();
            openAlbum();
        }, TAKE_SCREENSHOT_MULTIPLY_RESOLUTION, FrameRect);
    }

    /// <summary>
    /// Creates the album dialog on first use and reuses it afterwards; any other active dialog is
    /// hidden so the album becomes the active one.
    /// </summary>
    void openAlbum()
    {
        MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.HUD.SetActive(false);

        if (Album == null)
        {
            Album = AppManager.ShowDialog<AlbumBehaviour>("prefabs/simulation/DialogAlbum");
            Album.SetPicture(null);
        }


        if (AppManager.mCurrentActiveDialog != null && AppManager.mCurrentActiveDialog != Album)
        {
            AppManager.mCurrentActiveDialog.Hide();
        }

        AppManager.mCurrentActiveDialog = Album;
        AppManager.SetDefaultDialogPosition(Album.transform.parent.gameObject);
        Album.Show(currentTexture, currentTexture.width, currentTexture.height, TAKE_SCREENSHOT_MULTIPLY_RESOLUTION);
    }

    private void ResetCameraObject()
    {
        imageCamera.color = Color.white;
        MonoSingleton<SimulationInstanceBehaviour>.Instance.HUD.SetActive(true);
        cameraRegion.Cursor.SetActive(true);
        cameraRegion.gameObject.SetActive(false);
    }

    /// <summary>
    /// Scales the prefab by the global zoom and keeps it hidden until TouchDown. Example: a rect
    /// width of 400 at zoom 1.5 gives a half width of 400 * 1.5 / 200 = 3.
    /// </summary>
    private void LoadCameraRegion()
    {
        float zoom = GameModel.Instance.GlobalScale;
        HalfCameraW = GameModel.Instance.CameraWidth/2;
        HalfCameraH = GameModel.Instance.CameraHeight / 2;

        cameraRegion = AppManager.SafeInstantiate<CameraRegion>("prefabs/simulation/takephoto/CameraRegion");
        cameraRegion.transform.localScale *= zoom;

        cameraRegion.gameObject.SetActive(false);

        // The first child is the border that the grow animation scales.
        CameraBound = cameraRegion.transform.GetChild(0);
        RectTransform Panel = cameraRegion.GetComponent<RectTransform>();
        HalfCameraRegionW = Panel.rect.width * zoom / 200;
        HalfCameraRegionH = Panel.rect.height * zoom / 200;
        HalfChildCameraW = cameraRegion.Camera.sizeDelta.x * zoom / 200;
    }

    /// <summary>
    /// If the refresh time has passed, it recharges, updates the battery UI and retries TouchDown;
    /// otherwise it shows the dialog with the seconds left.
    /// </summary>
    private void ShowOutOfBattery() {
        if (checkTimeRefreshBattery()) {
            MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateBatteryUI();
            TouchDown();
            return;
        }
        MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true);
        DialogOutOfBattery outOfBatteryDialog = AppManager.ShowDialog<DialogOutOfBattery>("prefabs/simulation/DialogOutOfBattery");
        AppManager.mCurrentActiveDialog = outOfBatteryDialog;
        outOfBatteryDialog.Show(GetTimeRefreshBattery());
    }
    
    public static bool checkTimeRefreshBattery() {
        return checkTimeRefreshBattery(GetTimeRefreshBattery());
    }
    
    /// <summary>
    /// Stores the next-charge timestamp as now plus one hour, minus seconds already carried toward
    /// it.
    /// </summary>
    private static void setNextTimeRefreshBattery(int timespend, bool savedata) {
        PlayerDataManager.Instance.Current.timerefreshbattery = GameUtils.getCurrentTimeSecond() + TIME_REFRESH_BATTERY - timespend;
    }
    
    /// <summary>
    /// timespend is the number of seconds until the refresh; zero or below means it is due.
    /// Example: -4000 gives 1 + 4000 / 3600 = 2 charges, carries 400 seconds, and sets the next
    /// charge 3200 seconds ahead.
    /// </summary>
    public static bool checkTimeRefreshBattery(int timespend) {
        if (timespend <= 0) {
            int numtime = 1;
            timespend = Mathf.Abs(timespend);
            numtime += Mathf.FloorToInt((float)(timespend / TIME_REFRESH_BATTERY));
            timespend %= TIME_REFRESH_BATTERY;
            setNextTimeRefreshBattery(timespend, false);
            AddBattery(numtime, true);
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// True while the count is below the cap.
    /// </summary>
    public static bool HaveBatteryToRefresh() {
        return PlayerDataManager.Instance.Current.battery < BATTERY_MAX;
    }
    
    /// <summary>
    /// Clamps only at the top, to BATTERY_MAX.
    /// </summary>
    public static void AddBattery(int numofbatterytoadd, bool savedata) {
        PlayerDataManager.Instance.Current.battery += numofbatterytoadd;
        PlayerDataManager.Instance.Current.battery = PlayerDataManager.Instance.Current.battery > BATTERY_MAX ? BATTERY_MAX : PlayerDataManager.Instance.Current.battery;
    }
    
    /// <summary>
    /// Seconds until the next charge; negative once it is overdue.
    /// </summary>
    public static int GetTimeRefreshBattery() {
        return (PlayerDataManager.Instance.Current.timerefreshbattery - GameUtils.getCurrentTimeSecond());
    }
    
    /// <summary>
    /// When the battery is full the timer is not running, so a fresh one-hour timer is started
    /// before the charge is spent.
    /// </summary>
    public static void UseBattery() {
        if (!HaveBatteryToRefresh()) {
            setNextTimeRefreshBattery (0, true);
        }
        PlayerDataManager.Instance.Current.battery--;
    }
}
