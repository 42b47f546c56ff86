using System.Collections;
using UnityEngine;

/// <summary>
/// Shown by the camera region when a photo is taken: counts the photo for the daily
/// "share a picture" mission, then hides itself so the next photo triggers again.
/// </summary>
public class TriggerMissionCamera : MonoBehaviour
{
    void OnEnable()
    {
        EventDispatcher.Instance.PostEvent(EventID.OnSharePic);
        StartCoroutine(HideNextFrame());
    }

    private IEnumerator HideNextFrame()
    {
        yield return null;
        gameObject.SetActive(false);
    }
}
