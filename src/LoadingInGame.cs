/*
 * Fades a canvas group in, starts a background track, and after mintime seconds fades it out, then
 * deactivates this object and turns off GameInstanceBehaviour's black element.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LoadingInGame : MonoBehaviour
{
    [SerializeField]
    CanvasGroup canvasGroup;

    float mintime = 1f;

    public void ShowLoadingAnimIngame()
    {
        canvasGroup.DOFade(1, 0.4f);
        Singleton<SoundController>.Instance.playBackgroundMusic(71, false, false);
        StartCoroutine(load());
    }

    IEnumerator load()
    {
        yield return new WaitForSeconds(mintime);
        canvasGroup.DOFade(0, 0.4f).OnComplete(delegate ()
        {
            gameObject.SetActive(false);
            MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOff();
        });
    }
}
