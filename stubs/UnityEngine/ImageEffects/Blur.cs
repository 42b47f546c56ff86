// Stand-in for UnityStandardAssets.ImageEffects.Blur (a camera image effect): a behaviour that is switched on and off; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class PostEffectsBase : MonoBehaviour { }

    public class Blur : PostEffectsBase { }
}
