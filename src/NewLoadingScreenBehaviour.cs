using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The loading screen between the garden, the match-3 level and the friends' gardens.
/// LoadScene shows it, loads the scene in the background while its bar fills at speed
/// percent a second, switches scene when both are done, then hides it.
/// Kept across scenes (DontDestroyOnLoad).
/// </summary>
public class NewLoadingScreenBehaviour : Singleton<NewLoadingScreenBehaviour>
{
    public GameObject content;
    public Image progressBar;

    public bool isLoadingFinish = true;
    public float progress;
    public string loadingScene = string.Empty;

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
        Show(false);
    }

    public void LoadScene(string sceneName, int speed)
    {
        if (!isLoadingFinish)
        {
            return;
        }
        StartCoroutine(LoadProcess(sceneName, Mathf.Max(1, speed)));
    }

    private IEnumerator LoadProcess(string sceneName, int speed)
    {
        isLoadingFinish = false;
        loadingScene = sceneName;
        progress = 0f;
        Show(true);
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);
        async.allowSceneActivation = false;
        while (progress < 1f)
        {
            float loaded = async.progress >= 0.9f ? 1f : 0.9f;
            progress = Mathf.Min(progress + Time.deltaTime * speed / 100f, loaded);
            UpdateBar();
            yield return null;
        }
        async.allowSceneActivation = true;
        while (!async.isDone)
        {
            yield return null;
        }
        yield return null;
        Show(false);
        isLoadingFinish = true;
        if (sceneName == "State_Game" && Singleton<TutorialManager>.Instance.phase == TutorialPhase.Match3Phase1)
        {
            // The first tutorial level (Tutorial1) starts with its goal and guided swaps.
            Singleton<TutorialManager>.Instance.PostTutorialEvent(TutorialStep.ShowGoalTut);
        }
    }

    private void Show(bool visible)
    {
        if (content != null)
        {
            content.SetActive(visible);
        }
        UpdateBar();
    }

    private void UpdateBar()
    {
        if (progressBar != null)
        {
            progressBar.fillAmount = progress;
        }
    }
}
