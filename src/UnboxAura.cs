using UnityEngine;

public class UnboxAura : MonoBehaviour
{
    public Vector3 rotateSpeed;

    // Update is called once per frame
    void Update()
    {
        // rotateSpeed is degrees per second per axis, scaled by frame time.
        transform.Rotate(rotateSpeed * Time.smoothDeltaTime);
    }
}
