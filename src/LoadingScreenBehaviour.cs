/*
 * Loading screen that holds the next scene until a minimum time has passed and a screenshot is
 * taken. Awake chooses between a rotating tutorial image and a random background with a running
 * animal. Start fills the animation and begins an asynchronous load of AppManager's next state
 * with activation held back. After one second the screenshot callback releases activation, and
 * OnDestroy hands the screenshot to AppManager's fade.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System.Collections;

using UnityEngine.UI;
using DG.Tweening;
using Spine;
using System;
using Spine.Unity;

public class LoadingScreenBehaviour : MonoBehaviour
{
    /// <summary>
    /// Minimum seconds the loading screen stays up before the screenshot is taken.
    /// </summary>
    float mintime = 1f;

    AsyncOperation async;
    Texture2D screenshot;

    public GameObject loadingAnim;
    public GameObject loadingImagesTutorial;
    public GameObject[] backgroundArr;
    public GameObject meow;
    public GameObject[] imagesTutorial;

    /// <summary>
    /// Static flag that has to be set before this screen is created; one tutorial showing clears
    /// it, so the next loading screen shows the animation.
    /// </summary>
    public static bool canShowImagesTut = false;
    bool isLoadAnim;

    void Awake()
    {
        int timePlayed = PlayerDataManager.Instance.Current.timesLoadMatchThreeGame;
        // A tutorial image shows only on even load counts, with images queued and the flag set.
        if (timePlayed % 2 == 0 && PlayerDataManager.Instance.Current.imagesTutorial.Count > 0 && canShowImagesTut)
        {
            loadingImagesTutorial.SetActive(true);
            loadingAnim.SetActive(false);
            isLoadAnim = false;
            canShowImagesTut = false;
            // Shows the first queued image and moves it to the back, so a queue of 2, 0, 1 shows
            // image 2 and becomes 0, 1, 2.
            int index = PlayerDataManager.Instance.Current.imagesTutorial[0];
            imagesTutorial[index].SetActive(true);
            PlayerDataManager.Instance.Current.imagesTutorial.RemoveAt(0);
            PlayerDataManager.Instance.Current.imagesTutorial.Add(index);
        }
        else
        {
            loadingImagesTutorial.SetActive(false);
            loadingAnim.SetActive(true);
            isLoadAnim = true;

            // Random.Range with int bounds excludes the upper bound, so any background can be
            // picked.
            GameObject bg = backgroundArr[UnityEngine.Random.Range(0, backgroundArr.Length)];
            bg.SetActive(true);
            bg.transform.localPosition = Vector3.zero;

        }
        transform.localScale *= GameModel.Instance.GlobalScale;
    }

    void OnDestroy()
    {
        MonoSingleton<AppManager>.Instance.EnableFadeTexture(screenshot);
    }

    private void SetupMeow(string skin, Transform parentTransform)
    {
        //remove old meow
        for (int i = parentTransform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(parentTransform.GetChild(i).gameObject, true);
        }
        //load new meow
        GameObject left = Instantiate(Resources.Load("prefabs/ai/meowrenderer/" + skin)) as GameObject;
        left.transform.SetParent(parentTransform);
        left.transform.localScale = Vector3.one;
        left.transform.localPosition = Vector3.zero;
    }
    void Start()
    {

        if (isLoadAnim)
        {
            string[] dogSkind = GameModel.Instance.allDogs;
            string[] catRunAnim = GameModel.Instance.CatRunAnim;

            //setup dog
            SetupMeow(dogSkind[UnityEngine.Random.Range(0, dogSkind.Length)], meow.transform);
            //setup cat
            meow.GetComponentInChildren<SkeletonAnimation>().SetAnimation(catRunAnim[UnityEngine.Random.Range(0, catRunAnim.Length)], true);
        }


        Singleton<SoundController>.Instance.playBackgroundMusic(71, false, false);
        StartCoroutine(load());
    }

    IEnumerator load()
    {
        async = SceneManager.LoadSceneAsync(MonoSingleton<AppManager>.Instance.mNextState);
        // Holding activation lets the scene load in the background while this screen stays
        // visible.
        async.allowSceneActivation = false;
        yield return new WaitForSeconds(mintime);

        MonoSingleton<AppManager>.Instance.TakeScreenshotWithReadPixel(result =>
            {
                // Activation is released only from the screenshot callback, so the switch happens
                // after the image for the fade is captured; the texture is kept for OnDestroy.
                async.allowSceneActivation = true;
                screenshot = result;
            }, 1f);

    }

}
