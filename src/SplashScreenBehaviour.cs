/*
 * Shows the splash loading bar, waits until the player either restores cloud save data or starts
 * fresh, then loads the simulation scene for the saved space. IsWaitingForRestore holds back the
 * load coroutine. The cloud callbacks registered in Awake, the NewGame and Restore buttons and
 * InitCloud set or clear it and toggle the restore prompt. A PlayerPrefs flag records that a
 * restore or a finished tutorial has settled this, so later launches skip the prompt.
 */
using System.Collections;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AndroidSync;

public class SplashScreenBehaviour : MonoBehaviour {
    public Transform Loading;
    public Transform RestoreDialog;
    public Transform RestoreTransform;
    /// <summary>
    /// Starts true so load waits until some path clears it.
    /// </summary>
    protected bool IsWaitingForRestore = true;
    /// <summary>
    /// Stored as 1 or 0 in PlayerPrefs and defaults to false.
    /// </summary>
    protected bool WasRestored {
        get {
            return (PlayerPrefs.GetInt ("CloudRestore", 0) == 1);
        }
        set {
            if (value) {
                PlayerPrefs.SetInt ("CloudRestore", 1);
            } else {
                PlayerPrefs.SetInt ("CloudRestore", 0);
            }
        }
    }

    void Awake (){
        RegisterAction ();
    }

	// Use this for initialization
	void Start () {
        StartCoroutine(load());
        InitCloud ();
    }

    protected void RegisterAction (){
        // The first callback applies the loaded cloud data and releases the loader; the second
        // reopens the restore prompt. Both act only while the splash scene is active.
        AndroidSync.AndroidService.RegisterActionLoading (delegate () {
            if (SceneManager.GetActiveScene ().name == "State_Splash") {
                RestoreTransform.gameObject.SetActive (false);
                IsWaitingForRestore = false;
                PlayerDataManager.Instance.LoadFromData (AndroidSync.AndroidService.dataSave);
                WasRestored = true;
            }
        }, delegate () {
            if (SceneManager.GetActiveScene ().name == "State_Splash") {
                RestoreTransform.gameObject.SetActive (true);
                RestoreDialog.gameObject.SetActive (true);
                IsWaitingForRestore = true;
            }
        });
    }

    public void NewGame (){
        IsWaitingForRestore = false;
        RestoreTransform.gameObject.SetActive (false);
    }

    /// <summary>
    /// When not logged in, it logs in first and loads on success, and it reruns InitCloud on
    /// failure. The dialog hides at once, and the result arrives through the callbacks registered
    /// in Awake.
    /// </summary>
    public void Restore (){
        if (AndroidService.IsLogin ()) {
            AndroidService.LoadGame ();
        } else {
            AndroidService.Login (delegate () {
                if (AndroidService.IsLogin ()) {
                    AndroidService.LoadGame ();
                }
            }, InitCloud);
        }
        RestoreDialog.gameObject.SetActive (false);
    }

    /// <summary>
    /// Skips the prompt if a restore already happened. A local player who finished the basic
    /// tutorial is marked restored and skips it, one who has not sees the panel, and with no player
    /// data both the dialog and the panel appear.
    /// </summary>
    protected void InitCloud (){
        IsWaitingForRestore = true;
        if (WasRestored) {
            RestoreTransform.gameObject.SetActive (false);
            IsWaitingForRestore = false;
        } else if (PlayerDataManager.Instance != null && PlayerDataManager.Instance.Current != null) {
            if (!PlayerDataManager.Instance.Current.IsFinishBasicTutorial) {
                RestoreTransform.gameObject.SetActive (true);
            } else {
                WasRestored = true;
                RestoreTransform.gameObject.SetActive (false);
                IsWaitingForRestore = false;
            }
        } else {
            RestoreDialog.gameObject.SetActive (true);
            RestoreTransform.gameObject.SetActive (true);
        }
    }

    /// <summary>
    /// The bar starts empty and its x scale then follows load progress from 0 to 1.
    /// </summary>
    private IEnumerator load()
    {
        Vector3 scale = Loading.localScale;
        scale.x = 0F;
        Loading.localScale = scale;
        yield return new WaitForSeconds(.1F);
        while (IsWaitingForRestore) {
            yield return null;
        }
        TutorialManager.Instance.Init();
        RestoreTransform.gameObject.SetActive (false);
        string sceneLoad = "State_Simulation";
        // BarkleyBay loads the second simulation scene; every other value, WooferDelta included,
        // loads the first.
        if (PlayerDataManager.Instance.Current.currentSpaceLoading == NameOfSpace.BarkleyBay.ToString()) {
            sceneLoad = "State_Simulation_II";
        } else if (PlayerDataManager.Instance.Current.currentSpaceLoading == NameOfSpace.WooferDelta.ToString()) {
            sceneLoad = "State_Simulation";
        }
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneLoad);
        async.allowSceneActivation = true;
        while (async.isDone != true)
        {
            scale.x = async.progress;
            Loading.localScale = scale;
            yield return null;
        }
    }
}
