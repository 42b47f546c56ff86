/*
 * Destroys the spawned flash object once its animation reports that it has ended.
 */
using UnityEngine;

public class CameraFlash : MonoBehaviour
{
    public void EndOfFlashAnimation()
    {
        Destroy(gameObject);
    }
}
