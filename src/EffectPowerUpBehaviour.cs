/*
 * Effect that destroys its GameObject when freed, and is set up with an animation, a skin and a
 * scale multiplier.
 */
using UnityEngine;

public class EffectPowerUpBehaviour : EffectBehaviour {

    protected override void free()
    {
        Destroy(gameObject);
    }

    public void InitNew(string anim, string skin, float scalemultiply)
    {
        Init();
        transform.localScale *= scalemultiply;
        resetAnimation(false);
        setAnim(anim, false);
        setSkin(skin, false);
    }
}
