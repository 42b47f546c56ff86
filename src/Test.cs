using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;


public class Test : MonoBehaviour
{
    public SkeletonGraphic spine;
    // Start is called before the first frame update
    void Start()
    {
        // Plays coin_reach once 2 seconds after start, then loops coin_idle.
        Invoke("Ahihi", 2);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void Ahihi()
    {
        spine.AnimationState.SetAnimation(0, "coin_reach", false);
        spine.AnimationState.AddAnimation(0, "coin_idle", true, 0);
    }
}
