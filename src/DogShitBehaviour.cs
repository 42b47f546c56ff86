/*
 * Makes a tappable object that pays one coin when collected. Awake picks a random skin, and
 * OnEnable clears the collected flag and loops the idle animation, so an instance returned to
 * EffectPool starts fresh.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using DG.Tweening;

public class DogShitBehaviour : MonoBehaviour {
    private bool isCollected;

    [SerializeField]
    SkeletonAnimation SkeAnimation;
    [SerializeField]
    string[] skinName;

    [SerializeField]
    SpineAnimationBehaviour SpineAnimation;

    [Header("Animation")]
    [SerializeField]
    string IdleAnimation = "idle";
    [SerializeField]
    string CollectAnimation = "Collect";

    /// <summary>
    /// Skin choice happens once per instance, so a pooled object keeps its skin across reuse.
    /// </summary>
    void Awake() {
        SpineAnimation.Init ();
        SkeAnimation.skeleton.SetSkin (skinName [Random.Range (0, skinName.Length)]);
    }

    void OnEnable() {
        isCollected = false;
        SpineAnimation.setAnim (IdleAnimation, true);
    }

    void OnDisable() {
        // Does nothing when no simulation singleton exists.
        if (MonoSingleton<SimulationInstanceBehaviour>.Instance == null) {
            return;
        }
        if (isCollected) {
            RemoveCompletedAction ();
        }
    }

    /// <summary>
    /// Only the first mouse-up counts: it plays the collect animation once and subscribes
    /// OnCompleted to its completion event.
    /// </summary>
    void OnMouseUp() {
        if (MonoSingleton<SimulationInstanceBehaviour>.Instance == null) {
            return;
        }
        if (!isCollected) {
            SpineAnimation.setAnim (CollectAnimation, false);
            RegisterCompletedAction ();
            isCollected = true;
        }
    }

    void RegisterCompletedAction() {
        SpineAnimation.onCompleteAnim += OnCompleted;
    }

    /// <summary>
    /// Called from OnDisable after a collect so a reused instance does not keep the old handler and
    /// pay out twice.
    /// </summary>
    void RemoveCompletedAction() {
        SpineAnimation.onCompleteAnim -= OnCompleted;
    }

    /// <summary>
    /// Adds a coin, plays a sound and the coin-fly effect, refreshes the coin and diamond display,
    /// then hands the object back to the pool.
    /// </summary>
    void OnCompleted() {
        PlayerDataManager.Instance.Current.coin++;
		Singleton<SoundController>.Instance.playSound (65, false);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowCoinFlyEffect (transform.position, 1, 1.0f, "top", 10);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateCoinAndDiamond (true);

        MonoSingleton<EffectPool>.Instance.returnToPool (gameObject, EffectPool.effectsIndex.Dogshit);

    }
}
