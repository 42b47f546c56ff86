/*
 * Exposes the photo frame's parts so the camera behaviour can size captures and activate the
 * mission trigger object for each photo.
 */
using UnityEngine;

public class CameraRegion : MonoBehaviour
{
    public GameObject Cursor;

    public RectTransform Camera;
    public Transform Original;
    public Transform Right;
    public Transform Top;
    public TriggerMissionCamera TriggerMessage;

    public void DoTriggerMission()
    {
        TriggerMessage.gameObject.SetActive(true);
    }
}
