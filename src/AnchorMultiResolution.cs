using UnityEngine;

/// <summary>
/// Keeps a world object at the same place of the screen whatever its resolution:
/// anchor is a point of the screen (0..1 of width and height), offset is in world units.
/// </summary>
public class AnchorMultiResolution : MonoBehaviour
{
    public Vector2 anchor = new Vector2(0.5f, 0f);
    public Vector3 offset = Vector3.zero;

    public void setAnchor()
    {
        Camera cam = Camera.main;
        if (cam == null)
        {
            return;
        }
        Vector3 position = cam.ScreenToWorldPoint(new Vector3(Screen.width * anchor.x, Screen.height * anchor.y, 0f)) + offset;
        position.z = transform.position.z;
        transform.position = position;
    }
}
