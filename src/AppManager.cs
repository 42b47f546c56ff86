/*
 * Keeps app-wide state on a persistent singleton: the current, previous and next scene names, a
 * cached Google Play connection flag, and two full-screen overlay images used for scene
 * transitions. Each state change records the scene names and loads the scene, optionally first
 * fading a black overlay in or capturing the screen into the fade overlay. The sceneLoaded handler
 * registered in Awake then fades out whichever overlay is still active. Screenshot coroutines wait
 * for the end of the frame and pass a new Texture2D to a callback, and static helpers cover
 * null-checked calls, child lookup, prefab instantiation and dialog creation. Pausing saves player
 * data and schedules local notifications, and resuming clears them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;
using SmartLocalization;
using System.IO;
using System.Text;
using DG.Tweening;

public class AppManager : MonoSingleton<AppManager>
{
	private const string TAG = "[AppManager] ";

	/// <summary>
	/// Scene names written by every ChangeState variant: the old current state moves to previous,
	/// the requested scene becomes current, and nextstate is stored as given, empty by default.
	/// </summary>
	[HeaderAttribute("STATE")]
	[HideInInspector]
	public string mPreviousState = string.Empty;
	[HideInInspector]
	public string mCurrentState = string.Empty;
	[HideInInspector]
	public string mNextState = string.Empty;

	/// <summary>
	/// Chooses which garden list OnApplicationPause scans for the hungry notification time; any
	/// other value leaves that time at zero.
	/// </summary>
	public NameOfSpace currentSpace;

	/// <summary>
	/// Overlay that shows a captured screenshot over the newly loaded scene; Awake scales it and
	/// BlackTexture to cover the main camera's view.
	/// </summary>
	[HeaderAttribute("BLACK")]
	public Image FadeTexture;
	public Image BlackTexture;
	public GameObject Processing;

	public bool IsVictory;
	public bool isJustVisitFriendHouse;
	public bool IsFirstTimeLogging;

	/// <summary>
	/// Mirrors the "[GooglePlay]" PlayerPrefs entry: Awake reads it, and EnableConnectGooglePlay
	/// and DisableConnectGooglePlay always write the flag and the entry together.
	/// </summary>
	public bool IsConnectGooglePlay;
	/// <summary>
	/// True while a ConnectGooglePlay request is outstanding; both the success and failure
	/// callbacks reset it.
	/// </summary>
	public bool WaitingForPressGooglePlay;

    /// <summary>
    /// Texture behind the FadeTexture sprite, kept so FadeTextProcess can destroy it along with the
    /// sprite once the fade ends.
    /// </summary>
    private Texture2D fadeTexture;

	public bool IsReadyShowSpeechDogs = true;

	public void EnableConnectGooglePlay()
	{
		PlayerPrefs.SetString("[GooglePlay]", "Connect");
		this.IsConnectGooglePlay = true;
	}

	public void DisableConnectGooglePlay()
	{
		PlayerPrefs.SetString("[GooglePlay]", "DisConnect");
		this.IsConnectGooglePlay = false;
	}

	/// <summary>
	/// Reads a flag that only the success callback of ConnectGooglePlay sets; a missing entry or
	/// any value other than "true" gives false.
	/// </summary>
	public bool IsFirstTimeLoginGooglePlay()
	{
		return PlayerPrefs.GetString("[GooglePlayFirstime]", "false") == "true";
	}

	/// <summary>
	/// Picks the language from the device setting alone: Vietnamese gives "vi" and every other
	/// language gives "en", whatever LANG_CODE already holds.
	/// </summary>
	public void ShowLanguageSelect()
	{
		SystemLanguage currentLanguage = Application.systemLanguage;
		if (currentLanguage == SystemLanguage.Vietnamese)
		{
			SwitchLanguage("vi");
		} else
		{
			SwitchLanguage("en");
		}
	}

	/// <summary>
	/// Marks the player as having chosen a language, switches the localization library, reloads the
	/// game text so built strings use the new language, then stores the code under LANG_CODE and
	/// flushes PlayerPrefs at once.
	/// </summary>
	public void SwitchLanguage(string languageCode)
	{
		PlayerDataManager.Instance.Current.HaveSelectLanguage = true;
		SmartLocalization.LanguageManager.Instance.ChangeLanguage(languageCode);
		GameText.Instance.ReloadText();
		PlayerPrefs.SetString("LANG_CODE", languageCode);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Restores the Google Play flag, sizes both overlays to the orthographic view, and subscribes
	/// to scene loads so the transition fades can finish after each load.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		this.IsConnectGooglePlay = PlayerPrefs.GetString("[GooglePlay]", "DisConnect") == "Connect";
		//scale Fade image
		RectTransform objPosRect = FadeTexture.gameObject.GetComponent<RectTransform>();
		// The image size is divided by 100, and the camera's world view size is divided by that
		// result. Example: a 100x100 image with orthographic size 5 on a 1920x1080 screen gives
		// camheight 10 and camwidth 10/1080*1920 ≈ 17.78, so the scale is (17.78, 10, 1).
		float scalex = objPosRect.sizeDelta.x / 100;
		float scaley = objPosRect.sizeDelta.y / 100;
		float camheight = Camera.main.orthographicSize * 2;
		float camwidth = (camheight / Screen.height) * Screen.width;
		FadeTexture.transform.localScale = new Vector3(camwidth/scalex,camheight/scaley,1);

		// BlackTexture gets the scale computed from FadeTexture's size, so it fills the view only
		// when both images share the same sizeDelta.
		BlackTexture.transform.localScale = new Vector3(camwidth/scalex,camheight/scaley,1);

        PlayerPrefs.SetInt("OnLaunch", 0);
        // Removing before adding keeps a single subscription for this instance even if Awake runs
        // again.
        SceneManager.sceneLoaded -= OnSceneWasLoaded;
        SceneManager.sceneLoaded += OnSceneWasLoaded;
	}

	/// <summary>
	/// Both callbacks update the connection flag through the singleton instance but clear
	/// WaitingForPressGooglePlay on this object; only success records the first-login flag.
	/// </summary>
	public void ConnectGooglePlay()
	{
		WaitingForPressGooglePlay = true;
		Singleton<AchievementController>.Instance.ConnectGooglePlay(delegate
		{
			MonoSingleton<AppManager>.Instance.EnableConnectGooglePlay();
			PlayerPrefs.SetString("[GooglePlayFirstime]", "true");
			WaitingForPressGooglePlay = false;
		}, delegate
		{
			MonoSingleton<AppManager>.Instance.DisableConnectGooglePlay();
			WaitingForPressGooglePlay = false;
		});
	}

	/// <summary>
	/// Runs after every scene load. It frees unused assets, moves this object back to the origin
	/// after ChangeStateWithFadeBlack placed it at the camera, and starts a fade-out for each
	/// overlay that is still active, which completes the fades begun before the load.
	/// </summary>
	void OnSceneWasLoaded(Scene scene, LoadSceneMode loadSceneMode)
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		this.transform.position = Vector3.zero;

		if (this.BlackTexture.gameObject.activeInHierarchy) {
			StartCoroutine (this.FadeBlackOffProcess ());
		}

		if (this.FadeTexture.gameObject.activeInHierarchy) {
			StartCoroutine (this.FadeTextProcess ());
		}
	}

	#region Public function

    /// <summary>
    /// Static, so one value is shared by every instance; Update sends the back key to it, and
    /// ShowRating and the offer coroutine check or wait on it.
    /// </summary>
    [HideInInspector]
    public static Dialog mCurrentActiveDialog;

    /// <summary>
    /// Adds each frame's scaled delta to the total play time. Escape, which is the Android back
    /// button, is ignored until the basic tutorial is finished. After that an open dialog gets it
    /// first; otherwise the two simulation scenes or the game scene get it, and any other scene
    /// ignores it.
    /// </summary>
    void Update()
    {
        PlayerDataManager.Instance.Current.totalTimePlay += Time.deltaTime;
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (!PlayerDataManager.Instance.Current.IsFinishBasicTutorial)
            {
                return;
            }

            if (mCurrentActiveDialog != null)
            {
                mCurrentActiveDialog.OnTouchBackKey();
            } else
            {
                string sceneName = SceneManager.GetActiveScene().name;
                if (sceneName == "State_Simulation" || sceneName == "State_Simulation_II")
                {
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.OnTouchBackKey();
                }
                if (sceneName == "State_Game")
                {
                    GameInstanceBehaviour.Instance.OnTouchBackKey();
                }
            }
        }
    }

	/// <summary>
	/// Loads synchronously with no transition; OnSceneWasLoaded still fades out any overlay that
	/// happens to be active.
	/// </summary>
	public void ChangeState(string newstate, string nextstate="")
	{
        mPreviousState = mCurrentState;
        mCurrentState = newstate;
        mNextState = nextstate;

        SceneManager.LoadScene(mCurrentState);
    }

    /// <summary>
    /// Hands the texture over to the overlay: FadeTextProcess destroys it and its sprite when the
    /// next fade-out finishes, so the caller must not keep using it.
    /// </summary>
    public void EnableFadeTexture(Texture2D texture)
    {
        fadeTexture = texture;
        this.FadeTexture.gameObject.SetActive(true);
        this.FadeTexture.sprite = createSprite(texture);
    }

    /// <summary>
    /// Moves this object to the main camera position plus one unit on z, records the states, then
    /// fades black in and loads the scene only when alpha reaches 1; the sceneLoaded handler then
    /// fades the black back out.
    /// </summary>
    public void ChangeStateWithFadeBlack(string newstate, string nextstate="")
    {
        AppManager.SetToCameraPosition(this.transform, 0, 0, 1);
        mPreviousState = mCurrentState;
        mCurrentState = newstate;
        mNextState = nextstate;

        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        StartCoroutine(FadeBlackOnProcess(() =>
            {
                SceneManager.LoadScene(mCurrentState);
            }));
    }

    /// <summary>
    /// The state fields change at once, but the capture completes only at the end of the frame. The
    /// callback then shows the frame in FadeTexture and loads the scene, and the sceneLoaded
    /// handler fades that still image out over the new scene.
    /// </summary>
    public void ChangeStateWithFadeScreen(string newstate, string nextstate="")
    {
        mPreviousState = mCurrentState;
        mCurrentState = newstate;
        mNextState = nextstate;

        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        TakeScreenshotWithReadPixel(result =>
            {
                this.FadeTexture.gameObject.SetActive(true);
                this.FadeTexture.sprite = createSprite(result);
                fadeTexture = result;

                SceneManager.LoadScene(mCurrentState);
            }, 1);
    }

	/// <summary>
	/// Shows the black overlay fully opaque with no fade; a later scene load fades it out through
	/// OnSceneWasLoaded.
	/// </summary>
	public void EnableBlackTexture()
	{
        this.BlackTexture.gameObject.SetActive(true);

        Color color = this.BlackTexture.color;
        color.a = 1;
        this.BlackTexture.color = color;
	}
	#endregion

	/// <summary>
	/// Raises alpha by the smoothed frame time each frame, so the fade takes about one second of
	/// frames, and the action runs only once alpha reaches 1.
	/// </summary>
	private IEnumerator FadeBlackOnProcess(Action action)
	{
		this.BlackTexture.gameObject.SetActive (true);
		float alpha = 0f;
		while (alpha < 1f) {
			alpha += Time.smoothDeltaTime;
			Color blackColor = this.BlackTexture.color;
			blackColor.a = alpha;
			this.BlackTexture.color = blackColor;
			yield return null;
		}

		SafeCall (action);
	}

	/// <summary>
	/// Always starts from fully opaque, whatever the current alpha, and hides the object once alpha
	/// drops to zero or below.
	/// </summary>
	private IEnumerator FadeBlackOffProcess()
	{
		float alpha = 1f;
		while (alpha > 0f) {
			alpha -= Time.smoothDeltaTime;
			Color blackColor = this.BlackTexture.color;
			blackColor.a = alpha;
			this.BlackTexture.color = blackColor;
			yield return null;
		}
		this.BlackTexture.gameObject.SetActive (false);
	}

	/// <summary>
	/// After the fade, destroys both the sprite and its texture and resets the color to opaque
	/// white so the next screenshot starts fully visible.
	/// </summary>
	private IEnumerator FadeTextProcess()
	{
		float alpha = 1f;
		while (alpha > 0f) {
			alpha -= Time.smoothDeltaTime;
			Color whiteColor = this.FadeTexture.color;
			whiteColor.a = alpha;
			this.FadeTexture.color = whiteColor;
			yield return null;
		}
        Destroy(this.FadeTexture.sprite);
        this.FadeTexture.sprite = null;
        Destroy(fadeTexture);
        fadeTexture = null;

		this.FadeTexture.color = Color.white;
		this.FadeTexture.gameObject.SetActive(false);
	}

	/// <summary>
	/// Starts the same fade-out that a scene load would, for callers that show a fade image without
	/// changing scene.
	/// </summary>
	public void FadeTextureActive()
	{
		if (this.FadeTexture.gameObject.activeInHierarchy) {
            StartCoroutine(FadeTextProcess());
		}
	}

	#region capture screen shot

	public void TakeScreenshotWithRenderTexture(Action<Texture2D> finishAction, float multiplyResolution)
	{
		StartCoroutine (TakeScreenshotRenderTextureProcess (finishAction, multiplyResolution));
	}

	/// <summary>
	/// Renders the main camera into an offscreen target scaled by multiplyResolution, so the result
	/// can exceed the screen size: 1080x1920 with a factor of 2 gives 2160x3840. Only what the main
	/// camera draws is captured.
	/// </summary>
	private IEnumerator TakeScreenshotRenderTextureProcess(Action<Texture2D> action, float multiplyResolution)
	{
		yield return new WaitForEndOfFrame ();

		int width = (int)(Screen.width * multiplyResolution);
		int height = (int)(Screen.height * multiplyResolution);

		RenderTexture rt = new RenderTexture (width, height, 24);
		Camera.main.targetTexture = rt;
		Camera.main.Render ();

		// ReadPixels copies from the active RenderTexture, so rt must be made active before the
		// read.
		RenderTexture.active = rt;

		Texture2D texture = new Texture2D (width, height, TextureFormat.RGB24, false);
		texture.ReadPixels (new Rect (0, 0, width, height), 0,0);
		texture.anisoLevel = 9;
		texture.filterMode = FilterMode.Point;
		texture.wrapMode = TextureWrapMode.Clamp;
		texture.Apply ();

		// The camera target and the active texture are reset before rt is destroyed, so the camera
		// renders to the screen again.
		Camera.main.targetTexture = null;
		RenderTexture.active = null;

		GameObject.Destroy (rt);
		rt = null;

		SafeCall (action, texture);
	}

	public void TakeScreenshotRectWithRenderTexture(Action<Texture2D> finishAction, float multiplyResolution, Rect rect)
	{
		StartCoroutine (TakeScreenshotRectRenderTextureProcess (finishAction, multiplyResolution, rect));
	}

	/// <summary>
	/// Renders at the scaled size into an RGB565 target, which has less colour depth than the
	/// full-screen variant. It then copies only rect, given in that target's pixels, to the new
	/// texture's origin; rect must lie inside width by height.
	/// </summary>
	private IEnumerator TakeScreenshotRectRenderTextureProcess(Action<Texture2D> action, float multiplyResolution, Rect rect)
	{
		yield return new WaitForEndOfFrame ();

		int width = (int)(Screen.width * multiplyResolution);
		int height = (int)(Screen.height * multiplyResolution);

		RenderTexture rt = new RenderTexture (width, height, 24, RenderTextureFormat.RGB565);
		RenderTexture.active = rt;
		Camera.main.targetTexture = rt;
		Camera.main.Render ();

		Texture2D texture = new Texture2D ((int)rect.width, (int)(rect.height), TextureFormat.RGB24, false);
		texture.ReadPixels (rect, 0,0);
		texture.Apply ();
		Debug.Log ("CAPTURE TEXTURE SIZE: "+texture.width + "  "+ texture.height);
		GameObject.Destroy (rt);
		rt = null;
		Camera.main.targetTexture = null;
		RenderTexture.active = null;

		SafeCall (action, texture);
	}

	public void TakeScreenshotWithReadPixel(Action<Texture2D> finishAction, float multiplyResolution = 1f)
	{
		StartCoroutine (TakeScreenshotReadPixelProcess (finishAction, multiplyResolution));
	}

	/// <summary>
	/// Waits for the end of the frame so the frame is fully drawn before ReadPixels copies from the
	/// screen. A factor below 1 reads a smaller area from the lower-left corner instead of scaling
	/// the image.
	/// </summary>
	private IEnumerator TakeScreenshotReadPixelProcess(Action<Texture2D> action, float multiplyResolution)
	{
		yield return new WaitForEndOfFrame ();

		int width = (int)(Screen.width * multiplyResolution);
		int height = (int)(Screen.height * multiplyResolution);

		Texture2D texture = new Texture2D (width, height, TextureFormat.RGB24, false);
		texture.ReadPixels (new Rect (0, 0, width, height), 0,0);
		texture.Apply ();
		Debug.Log ("CAPTURE TEXTURE SIZE: "+texture.width + "   "+ texture.height);
		SafeCall (action, texture);
	}

	public void TakeScreenshotRectWithReadPixel(Action<Texture2D> finishAction, float multiplyResolution, Rect rect)
	{
		StartCoroutine (TakeScreenshotRectReadPixelProcess (finishAction, multiplyResolution, rect));
	}

	/// <summary>
	/// rect is read in screen pixels, as getTextureRect or getTextureRectOverlay produce, and
	/// copied to the new texture's origin.
	/// </summary>
	private IEnumerator TakeScreenshotRectReadPixelProcess(Action<Texture2D> action, float multiplyResolution, Rect rect)
	{
		Debug.Log ("TakeScreenshotRectReadPixelProcess");
		yield return new WaitForEndOfFrame ();

		Texture2D texture = new Texture2D ((int)rect.width, (int)(rect.height), TextureFormat.RGB24, false);
		texture.ReadPixels (rect, 0,0);
		texture.Apply ();
		Debug.Log ("CAPTURE TEXTURE SIZE: "+texture.width + "   "+ texture.height);
		SafeCall (action, texture);
	}

	public void SaveFile(Texture2D texture, string path, Action action)
	{
		StartCoroutine (SaveProcess (texture, path, action));
	}

	/// <summary>
	/// File.WriteAllBytes blocks until the PNG is written, so the wait loop normally ends at once,
	/// and a further half second passes before action runs. An exception from encoding or writing
	/// ends the coroutine without calling action.
	/// </summary>
	private IEnumerator SaveProcess(Texture2D texture, string fullpath, Action action)
	{
		File.WriteAllBytes (fullpath, texture.EncodeToPNG());
		while (!File.Exists (fullpath)) {
			yield return null;
		}
		yield return new WaitForSeconds (0.5f);
		SafeCall (action);
	}

	#endregion

	public Vector3 GetMouseWorldPosition(Camera camera)
	{
		return camera.ScreenToWorldPoint(Input.mousePosition);
	}

	/// <summary>
	/// Flips y because screen coordinates start at the bottom-left while GUI coordinates start at
	/// the top-left: y 100 on a 1080-high screen becomes 980.
	/// </summary>
	public static Vector2 WorldToGUIPoint( Vector3 position ) {
		Vector2 guiPosition = Camera.main.WorldToScreenPoint( position );
		guiPosition.y = Screen.height - guiPosition.y;
		return guiPosition;
	}

	/// <summary>
	/// Non-null while a shake runs, so ShakeCamera calls that overlap it are dropped rather than
	/// stacked.
	/// </summary>
	private Coroutine ShakeCameraCoroutine;

	/// <summary>
	/// Shakes the camera's parent transform when it has one, otherwise the camera itself.
	/// </summary>
	public void ShakeCamera(Camera camera)
	{
		if (ShakeCameraCoroutine == null)
		{
			ShakeCameraCoroutine = StartCoroutine(ShakeCamera(camera.transform.parent != null ? camera.transform.parent : camera.transform, 0.3f));
		}
	}

	/// <summary>
	/// Waits until the simulation camera stops moving, so the rest position captured next is final,
	/// and needs the SimulationInstanceBehaviour instance to exist. It then jitters in x and y
	/// around that position with an amplitude that starts at 0.3 and shrinks by the frame time each
	/// step. The wait between steps is amplitude/10, 0.03 s at first.
	/// </summary>
	private IEnumerator ShakeCamera(Transform camera, float ShakeAmount)
	{
		while (MonoSingleton<SimulationInstanceBehaviour>.Instance.isCameraMoving)
		{
			yield return null;
		}

		var currentCamPos = camera.localPosition;

		while(ShakeAmount > 0)
		{
			Vector3 newCamPos = Random.insideUnitSphere * ShakeAmount;
			newCamPos.z = 0;

			camera.localPosition = newCamPos + currentCamPos;

			ShakeAmount -= Time.smoothDeltaTime;

			yield return new WaitForSeconds(ShakeAmount / 10f);
		}
		// Restores the captured position and clears the handle so the next shake can start.
		camera.localPosition = currentCamPos;
		ShakeCameraCoroutine = null;
	}

	public static void SetToCameraPosition(Transform transform, float offsetx=0, float offsety=0, float offsetz=0)
	{
		Vector3 camerapos = Camera.main.transform.position;
		camerapos.x += offsetx;
		camerapos.z += offsetz;
		camerapos.y += offsety;
		transform.position = camerapos;
	}

    /// <summary>
    /// Wraps the whole texture with a centred pivot; the sprite refers to the texture, which is why
    /// FadeTextProcess destroys the two separately.
    /// </summary>
    public static Sprite createSprite(Texture2D texture) {
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.one / 2);
    }

    /// <summary>
    /// Copies the sprite's pixels from its region of the source texture into a new texture the size
    /// of sprite.rect; the source texture must be readable for GetPixels.
    /// </summary>
    public static Texture2D createTexture(Sprite sprite)
    {
        Texture2D texture = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height);
        Color[] pixels = sprite.texture.GetPixels((int)sprite.textureRect.x, (int)sprite.textureRect.y,
            (int)sprite.textureRect.width, (int)sprite.textureRect.height);
        
        texture.SetPixels(pixels);
        texture.Apply();
        return texture;
    }

    /// <summary>
    /// Projects three marker transforms to screen pixels and uses the origin marker as the corner,
    /// with its distances to the right and top markers as width and height, so the markers should
    /// form an axis-aligned right angle. Example: screen points (100,200), (400,200) and (100,500)
    /// give the rect (100,200,300,300).
    /// </summary>
    public static Rect getTextureRect(Transform Original, Transform Right, Transform Top, float multiplyResolution=1, bool checkMetal=true)
	{
		Vector2 original = Camera.main.WorldToScreenPoint(Original.position) * multiplyResolution;
		Vector2 right = Camera.main.WorldToScreenPoint (Right.position) * multiplyResolution;
		Vector2 top = Camera.main.WorldToScreenPoint (Top.position) * multiplyResolution;

		float width = Vector2.Distance(original, right);
		float height = Vector2.Distance (original, top);
		Rect worldRect = new Rect (original, new Vector2 (width, height));	
		return worldRect;
	}

	/// <summary>
	/// Takes the markers' world positions directly as pixels, which holds for objects under a
	/// Screen Space - Overlay canvas. On Metal or Direct3D with checkMetal set, y is measured from
	/// the top: at factor 1 on a 1080-high screen, origin y 100 with height 300 becomes
	/// 1080-100-300 = 680.
	/// </summary>
	public static Rect getTextureRectOverlay(Transform Original, Transform Right, Transform Top, float multiplyResolution=1, bool checkMetal=true)
	{
		Vector2 original = Original.position * multiplyResolution;
		Vector2 right = Right.position * multiplyResolution;
		Vector2 top = Top.position * multiplyResolution;

		float width = Vector2.Distance(original, right);
		float height = Vector2.Distance (original, top);
		Rect worldRect = new Rect (original, new Vector2 (width, height));	
		if (SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.Metal ||
			SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.Direct3D11 ||
			SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.Direct3D12 ||
			SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.Direct3D9)
		{
			if (checkMetal)
			{
				original.y = Screen.height * multiplyResolution - original.y - height;
				worldRect.position = original;
			}
		}
		return worldRect;
	}

	/// <summary>
	/// Rect values are floored for the read and truncated for the new size, which agree for
	/// non-negative values; the rect must lie inside a readable source texture.
	/// </summary>
	public static Texture2D getTexturePortion(Texture2D texture, Rect rect)
	{
		Texture2D newTex = new Texture2D ((int)rect.width, (int)rect.height);
		newTex.SetPixels (texture.GetPixels (Mathf.FloorToInt(rect.x), Mathf.FloorToInt(rect.y), Mathf.FloorToInt(rect.width), Mathf.FloorToInt(rect.height)));
		newTex.anisoLevel = 9;
		newTex.filterMode = FilterMode.Point;
		newTex.wrapMode = TextureWrapMode.Clamp;
		newTex.Apply ();

		return newTex;
	}

	#region Helper

	/// <summary>
	/// The coroutines here call their optional callbacks through this, so passing null lets the
	/// work finish silently.
	/// </summary>
	public static void SafeCall(Action action)
	{
		if (action != null) {
			action ();
		}
	}

	public static void SafeCall<T>(Action<T> action, T t)
	{
		if (action != null) {
			action (t);
		}
	}

	/// <summary>
	/// Adds to an existing count or inserts a new one, so repeated keys accumulate: adding 3 and
	/// then 2 under one key leaves 5.
	/// </summary>
	public static void SafeAddDictionary(ref Dictionary<string, int> dic, string key, int val)
	{
		if (dic.ContainsKey (key)) {
			dic [key] += val;
		} else {
			dic.Add(key, val);
		}
	}

    public static void SafeAddDictionary(ref DictionaryOfStringAndInt dic, string key, int val)
    {
        if (dic.ContainsKey(key))
        {
            dic[key] += val;
        }
        else
        {
            dic.Add(key, val);
        }
    }

	/// <summary>
	/// A missing key gives default(T), which is null for references and 0 for numbers, so a stored
	/// default cannot be told apart from an absent key.
	/// </summary>
	public static T SafeGetValueDictionary<T>(Dictionary<string, T> dic, string key)
	{
		if (dic.ContainsKey(key))
		{
			return dic [key];
		}
		return default (T);
	}
		
	/// <summary>
	/// Returns null past the last child; index must be non-negative.
	/// </summary>
	public static Transform SafeGetChild(Transform parent, int index)
	{
		if (index >= parent.childCount)
		{
			return null;
		}
		return parent.GetChild (index);
	}

	/// <summary>
	/// Walks down up to four levels, stopping at the first negative index after the first one, and
	/// returns null if any index is past its level's child count. Example: (root, 2, 0) returns the
	/// first child of root's third child.
	/// </summary>
	public static Transform SafeGetChild(Transform parent, int indexchild, int indexgrandchild = -1, int indexgrandv2child = -1, int indexgrandv3child = -1)
	{
		if (indexchild >= parent.childCount)
		{
			return null;
		}
		Transform child = parent.GetChild (indexchild);
		if (indexgrandchild < 0)
		{
			return child;
		}
		return SafeGetChild (child, indexgrandchild, indexgrandv2child, indexgrandv3child);
	}

	/// <summary>
	/// Same walk as SafeGetChild, returning T from the deepest child reached, or default(T) when an
	/// index is out of range.
	/// </summary>
	public static T SafeGetChildComponent<T>(Transform parent, int indexchild, int indexgrandchild = -1, int indexgrandv2child = -1, int indexgrandv3child = -1)
	{
		if (indexchild >= parent.childCount)
		{
			return default (T);
		}
		Transform child = parent.GetChild (indexchild);
		if (indexgrandchild < 0)
		{
			return child.GetComponent<T> ();
		}
		return SafeGetChildComponent<T> (child, indexgrandchild, indexgrandv2child, indexgrandv3child);
	}

	/// <summary>
	/// Applies the indices in order, and a negative one ends the walk there, with T taken from the
	/// last child reached; an empty path returns T from parent itself.
	/// </summary>
	public static T SafeGetChildComponent<T>(Transform parent, params int[] path)
	{
		foreach (int index in path)
		{
			if (index < 0)
			{
				break;
			}
			if (index >= parent.childCount)
			{
				return default (T);
			}
			parent = parent.GetChild (index);
		}
		return parent.GetComponent<T> ();
	}

	public static void SafeSetText(Text text, string value)
	{
		if (text != null)
		{
			text.text = value;
		}
	}

	public static void SafeSetTextMesh(TextMesh text, string value)
	{
		if (text != null)
		{
			text.text = value;
		}
	}

	/// <summary>
	/// Returns the smaller ratio so the object fits inside the source while keeping its aspect:
	/// fitting 400x300 into 1920x1080 gives min(4.8, 3.6) = 3.6. A zero object dimension makes its
	/// ratio infinite for a positive source size.
	/// </summary>
	public static float GetFitScale(float sourcex, float sourcey, float objx, float objy)
	{
		return Math.Min(sourcex/objx, sourcey/objy);
	}

	/// <summary>
	/// Returns null when nothing exists at the Resources path; a loaded asset that is not a
	/// GameObject also ends as null through the as cast.
	/// </summary>
	public static GameObject SafeInstantiate(string resourcepath)
	{
		UnityEngine.Object obj = Resources.Load (resourcepath);
		if (obj == null)
		{
			return null;
		}
		GameObject go = GameObject.Instantiate (obj) as GameObject;
		return go;
	}

	public static T SafeInstantiate<T>(string resourcepath)
	{
		UnityEngine.Object obj = Resources.Load (resourcepath);
		if (obj == null)
		{
			return default (T);
		}
		GameObject go = GameObject.Instantiate (obj) as GameObject;
		return go.GetComponent<T> ();
	}

	/// <summary>
	/// Without a position, the dialog goes to the main camera's position moved one unit forward on
	/// z.
	/// </summary>
	public static void SetDefaultDialogPosition(GameObject dialog, Vector3? pos = null)
	{
		Vector3 newpos = Vector3.zero;
		if (!pos.HasValue) {
			newpos = Camera.main.transform.position;
			newpos.z += 1f;
		} else {
			newpos = pos.Value;
		}
		dialog.transform.position = newpos;
	}

	/// <summary>
	/// Instantiates and positions the prefab, gives the optional action to the first Dialog among
	/// its children, and returns the first T in the hierarchy, or default(T) when the prefab is
	/// missing.
	/// </summary>
	public static T ShowDialog<T>(string resourcepath, Vector3? pos = null, Action action = null)
	{
		GameObject obj = SafeInstantiate (resourcepath);
		if (obj == null)
		{
			return default (T);
		}
		SetDefaultDialogPosition (obj, pos);
		//add call back.
		Dialog dialog = obj.GetComponentInChildren<Dialog>();
		if (action != null && dialog != null)
		{
			dialog.setAction(action);
		}
		return obj.GetComponentInChildren<T>();
	}

	public static void ShowDialog(string resourcepath, Vector3? pos = null, Action action = null)
	{
		GameObject obj = SafeInstantiate (resourcepath);
		if (obj == null)
		{
			return;
		}
		SetDefaultDialogPosition (obj, pos);
		//add call back.
		Dialog dialog = obj.GetComponentInChildren<Dialog>();
		if (action != null && dialog != null)
		{
			dialog.setAction(action);
		}
	}

	/// <summary>
	/// An empty oktxt falls back to the localized OK text. The -9999 value keeps the prefab's
	/// sorting order, while the sorting layer name is always applied, and the Canvas must be on the
	/// dialog's parent.
	/// </summary>
	public static void ShowAlert(string title, string desc, Action ok = null, Action close = null, string oktxt = "", int sortingLayer = -9999, string SortName = "overlay")
	{
		if (oktxt == string.Empty)
		{
			oktxt = GameText.Instance.TEXT_DIALOG_OK;
		}
		DialogAlert dialog = AppManager.ShowDialog<DialogAlert>("prefabs/simulation/DialogAlert");
		dialog.Show (title, desc, ok, close, oktxt);
		if (sortingLayer != -9999)
		{
			dialog.transform.parent.transform.GetComponent<Canvas> ().sortingOrder = sortingLayer;
		}
		dialog.transform.parent.transform.GetComponent<Canvas> ().sortingLayerName = SortName;
	}

	/// <summary>
	/// The dialog object is deactivated before Show is called, so whether it becomes visible
	/// depends on Show.
	/// </summary>
	public static void ShowForceUpdate(string title, string desc, string type, Action ok = null, Action close = null)
	{
		DialogForceUpdate dialog = AppManager.ShowDialog<DialogForceUpdate> ("prefabs/simulation/DialogForceUpdate");
		dialog.gameObject.SetActive (false);
		dialog.Show (title, desc, type, ok, close);
	}

	/// <summary>
	/// Empty button labels fall back to the localized Yes and No texts; the sorting order and layer
	/// are always applied, 0 and "overlay" by default.
	/// </summary>
	public static Dialog ShowYesNo(string title, string desc, Action yes = null, Action no = null, Action close = null, string yestxt = "", string notxt  = "", int sortingOrder = 0, string layerName = "overlay")
	{
		if (yestxt == string.Empty)
		{
			yestxt = GameText.Instance.TEXT_DIALOG_YES;
		}
		if (notxt == string.Empty)
		{
			notxt = GameText.Instance.TEXT_DIALOG_NO;
		}
		DialogYesNo dialog = AppManager.ShowDialog<DialogYesNo>("prefabs/simulation/DialogYesNo");
		dialog.Show (title, desc, yes, no, close, yestxt, notxt);
        dialog.ChangeSortingOrder(sortingOrder);
        dialog.ChangeSortingName(layerName);
        return dialog;
	}

    /// <summary>
    /// Same as ShowYesNo but with the smaller prefab, and the prefab's own sorting is left
    /// unchanged.
    /// </summary>
    public static Dialog ShowYesNoSmall(string title, string desc, Action yes = null, Action no = null, Action close = null, string yestxt = "", string notxt = "")
    {
        if (yestxt == string.Empty)
        {
            yestxt = GameText.Instance.TEXT_DIALOG_YES;
        }
        if (notxt == string.Empty)
        {
            notxt = GameText.Instance.TEXT_DIALOG_NO;
        }
        DialogYesNo dialog = AppManager.ShowDialog<DialogYesNo>("prefabs/simulation/DialogYesNoSmall");
        dialog.Show(title, desc, yes, no, close, yestxt, notxt);
        return dialog;
    }

    /// <summary>
    /// Skips only when the active dialog's type is exactly DialogRating, so rating dialogs do not
    /// stack; any other open dialog does not block it.
    /// </summary>
    public static void ShowRating()
    {
        if (mCurrentActiveDialog != null)
        {
            if (mCurrentActiveDialog.GetType() == typeof(DialogRating))
            {
                return;
            }
        }
        ShowDialog("prefabs/simulation/DialogRating");
    }

    /// <summary>
    /// Does nothing when the image URL or the offer text is empty; otherwise downloads and shows
    /// the offer asynchronously.
    /// </summary>
    public void ShowDDNAEngageDialog(string dialogURL, string decisionPoint, string offerString, bool isShowInMatch3, bool isOneTimeOffer)
    {
        if (string.IsNullOrEmpty(dialogURL) || string.IsNullOrEmpty(offerString))
        {
            return;
        }
        StartCoroutine(CreateDDNAEngageDialog(dialogURL, decisionPoint, offerString, isShowInMatch3, isOneTimeOffer));
    }

    /// <summary>
    /// In the two simulation scenes, waits for the tutorial to finish before downloading the image.
    /// Afterwards it waits until no dialog is open and no simulation tutorial runs, and a failed
    /// download ends it silently.
    /// </summary>
    IEnumerator CreateDDNAEngageDialog(string url, string decisionPoint, string offerString, bool isShowInMatch3, bool isOneTimeOffer)
    {
        if (SceneManager.GetActiveScene().name == "State_Simulation" || SceneManager.GetActiveScene().name == "State_Simulation_II")
        {
            while (TutorialManager.Instance.IsTutorialRuning)
            {
                yield return null;
            }
        }

        WWW www = new WWW(url);
        yield return www;
        while (mCurrentActiveDialog != null || ((SceneManager.GetActiveScene().name == "State_Simulation" || SceneManager.GetActiveScene().name == "State_Simulation_II") && TutorialManager.Instance.IsTutorialRuning))
        {
            yield return null;
        }
        if (www.error == null)
        {
            // A repeating offer is also stored in GameConsts.TimeOffer. A match-3 offer is only
            // cached in GameConsts with IsOfferInMatch3Cached set; any other offer is shown here
            // after half a second, once dialogs and tutorials clear.
            DDNAOffer offer = new DDNAOffer();
            offer.DecisionPoint = decisionPoint;
            offer.Image = www.texture;
            offer.OfferString = offerString;
            offer.IsBought = false;
            if (!isOneTimeOffer)
            {
                GameConsts.TimeOffer = offer;
            }          
            if (isShowInMatch3)
            {
                GameConsts.CachedOffer = offer;
                GameConsts.IsOfferInMatch3Cached = true;
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
                while ((SceneManager.GetActiveScene().name == "State_Simulation" || SceneManager.GetActiveScene().name == "State_Simulation_II") 
                    && TutorialManager.Instance.IsTutorialRuning || mCurrentActiveDialog != null)
                {
                    yield return null;
                }
                // Shows the simulation UI, parents the dialog's root to the main camera, and
                // reveals the offer button, all through the SimulationInstanceBehaviour instance.
                MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false);
                var dialog = AppManager.ShowDialog<DialogDDNAOffer>("prefabs/simulation/DialogDDNAOffer");
                dialog.transform.parent.SetParent(Camera.main.transform);
                dialog.SetDialogData(offer, true);
                MonoSingleton<SimulationInstanceBehaviour>.Instance.offerButton.SetActive(true);
            }
        }
    }

	#endregion

	#region Simulation

	/// <summary>
	/// A positive time delays the call by that many seconds of scaled time; zero or a negative time
	/// runs it at once in the calling frame.
	/// </summary>
	public void SafeRunAction(Action action, float time = 0)
	{
		if (time > 0)
		{
			StartCoroutine (RunActionProcess (action, time));
		} else
		{
			SafeCall (action);
		}
	}

	private IEnumerator RunActionProcess(Action action, float time)
	{
		yield return new WaitForSeconds (time);
		SafeCall (action);
	}
	#endregion

	/// <summary>
	/// Calls the Android activity's moveTaskToBack instead of quitting, so the app moves to the
	/// background; it relies on Android's player class.
	/// </summary>
	public void CustomApplicationQuit()
	{
		using (var unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			var currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call<bool>("moveTaskToBack", true);
		}
	}

	/// <summary>
	/// Records each network's reward once: "FB" and "TW" each set their own PlayerPrefs flag the
	/// first time, and other values or repeat calls change nothing.
	/// </summary>
	public void ShowRewardAlert(string param)
	{
        if (param == "FB" && PlayerPrefs.GetInt("record_free_stuff_fbABC", 0) == 0)
        {
            PlayerPrefs.SetInt("record_free_stuff_fbABC", 1);
            PlayerPrefs.Save();
        } else if (param == "TW" && PlayerPrefs.GetInt("record_free_stuff_twABC", 0) == 0) 
        {
            PlayerPrefs.SetInt("record_free_stuff_twABC", 1);
            PlayerPrefs.Save();
        }
	}

    const string record_free_stuff_fb = "record_free_stuff_fb";
    const string record_free_stuff_tw = "record_free_stuff_tw";

    /// <summary>
    /// Adds 500 coins and saves before refreshing the coin display and showing the simulation UI.
    /// </summary>
    private void OnReceiveSuccess()
    {
        PlayerDataManager.Instance.Current.coin += 500;
        PlayerDataManager.Instance.Save();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.updateCoin (true);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI (true);
    }

	/// <summary>
	/// Does nothing before player data exists or before the basic tutorial is finished. On pause it
	/// saves and backs up player data and, when push is allowed, schedules notifications. On resume
	/// it resets the analytics start time and clears the badge and the pending and shown
	/// notifications.
	/// </summary>
	public void OnApplicationPause(bool pause)
	{
		if (PlayerDataManager.Instance.Current == null || !PlayerDataManager.Instance.Current.IsFinishBasicTutorial)
		{
			return;
		}
		if (pause)
        {
            Singleton<AnalyticManager>.Instance.SetSessionAcount("None", "None");

            PlayerDataManager.Instance.Save ();
            PlayerDataManager.Instance.BackupSaveFile();
            Singleton<FirebaseManager> .Instance.SavePlayerDataGetsocial();
            if (GameSetting.Instance.AllowPush)
            {
                // Takes the largest hungry time over the current space's gardens: results 3000,
                // 7200 and 0 give 7200. When none is above 0, or the space is neither listed
                // value, 14400 is sent.
                long maxTimeHungry = 0;
                switch (currentSpace)
                {
                    case NameOfSpace.WooferDelta:
                        {
                            for (int i = 0; i < PlayerDataManager.Instance.Current.gardens.Count; i++)
                            {
                                var gardenhungry = PlayerDataManager.Instance.Current.gardens[i].GetTimeToPushNotificationForHunryCats();
                                if (gardenhungry > maxTimeHungry)
                                {
                                    maxTimeHungry = gardenhungry;
                                }
                            }
                        }
                        break;
                    case NameOfSpace.BarkleyBay:
                        {
                            for (int i = 0; i < PlayerDataManager.Instance.Current.gardens_II.Count; i++)
                            {
                                var gardenhungry = PlayerDataManager.Instance.Current.gardens_II[i].GetTimeToPushNotificationForHunryCats();
                                if (gardenhungry > maxTimeHungry)
                                {
                                    maxTimeHungry = gardenhungry;
                                }
                            }
                        }
                        break;
                }
                if (maxTimeHungry > 0)
                {
                    LocalNotification.SendHungryNotification(maxTimeHungry);
                }
                else
                {
                    LocalNotification.SendHungryNotification(14400);
                }
                // The delay is the stored TimePushDaily value plus 86400 minus the current local
                // second count: a stored 1000 with the current count at 50000 gives 37400. It
                // turns negative once more than 86400 have passed, and with nothing stored it is
                // 86400.
                int waittime = PlayerPrefs.GetInt("TimePushDaily");
                int delta = 0;
                if (waittime > 0)
                {
                    delta = waittime + 86400 - GameUtils.getCurrentTimeSecondLocalTime();
                } else
                {
                    delta = 86400;
                }
                // The daily reward reminder is scheduled only while currentWeek is 12 or less.
                if (PlayerDataManager.Instance.Current.currentWeek <= 12)
                {
                    LocalNotification.SendDailyRewardActive(delta);
                }
                // Each life below 5 adds 1800: 3 lives give (5-3)*1800 = 3600, and 5 or more lives
                // schedule no refill notification.
                int deltalife = (5-PlayerDataManager.Instance.Current.life) * 1800;
                if (deltalife > 0)
                {
                    LocalNotification.SendRefillNotification(deltalife);
                }

            }
		}
		else
		{
            Singleton<AnalyticManager>.Instance.startTime = GameUtils.getCurrentTimeSecond();

			AndroidBadger.SetBadgeNumber (0);
			LocalNotification.CancelPush ();
			LocalNotification.ClearNotification ();
		}
	}

	public void OnFetchICloudDataSucces(string param)
	{
		PlayerData data = JsonUtility.FromJson<PlayerData> (param);
	}
}
