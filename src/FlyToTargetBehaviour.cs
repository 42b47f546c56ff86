/*
 * Flies a pooled effect sprite, such as a coin or a diamond, along a curve to a target and returns
 * it to its pool when it arrives. SetFly or SetFlyTo builds the curve from the current position to
 * targetPosition and switches to the Fly state. Update then advances timecount each frame, and
 * UpdateFly samples the curve, turns the sprite along its path and moves it. When timecount
 * reaches 1, onFlyDone runs once, the object goes back to the pool chosen by typeEffect, and the
 * state resets.
 */
using System;
using UnityEngine;

public enum TypeEffect
{
    Coin,
    Diamonds,
    Fish,
    Xp,
    DogCharm,
    ClothCharm,
}
public class FlyToTargetBehaviour : MonoBehaviour
{
    #region enum
    private enum State
    {
        Ready,
        Fly
    }

    #endregion

    #region field
    [SerializeField]
    private TrailRenderer trailChil;
    protected SpriteRenderer spriteCreated;
    [SerializeField]
    private Sprite[] RandomSprite;
    public Vector3 targetPosition;

    /// <summary>
    /// With multipleSpeed 1, timecount gains 1.5 per second, so a flight takes about 0.67 s;
    /// multipleSpeed scales this rate.
    /// </summary>
    private float speed = 1.5f;
    public float multipleSpeed = 1;

    private State state;

    private float timecount;
    private CurvePath curvePath;

    public Action onFlyDone;

    public TypeEffect typeEffect;

    #endregion

    #region built in method
    void Awake()
    {
        curvePath = new CurvePath();
        state = State.Ready;
        spriteCreated = GetComponentInChildren<SpriteRenderer>();
    }

    void Update()
    {
        if (state == State.Fly)
            UpdateFly();
    }

    void OnEnable()
    {
        // Each enable picks a random sprite if any are assigned; spriteCreated is already set
        // because Awake runs before OnEnable.
        if ( RandomSprite.Length > 0 )
        {
            spriteCreated.sprite = RandomSprite[UnityEngine.Random.Range(0, RandomSprite.Length)];
        }
    }
    #endregion

    #region public method
    private void UpdateFly()
    {
        timecount += Time.smoothDeltaTime * speed * multipleSpeed;
        Vector3 newPosition = curvePath.CalculateBezierPoint(timecount);

        Vector3 direction = newPosition - transform.position;
        // Atan2 gives the angle from the x axis; subtracting 90 degrees turns the sprite's local
        // up axis toward the direction of travel.
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        transform.localRotation = Quaternion.Euler(0, 0, angle - 90);

        if (timecount >= 1)
        {
            // The callback is cleared after one call, so it cannot fire again when the object is
            // reused.
            if ( onFlyDone != null )
            {
                onFlyDone();
                onFlyDone = null;
            }
            try
            {
                switch (typeEffect)
                {
                    case TypeEffect.Coin:
                        if (MonoSingleton<SimulationInstanceBehaviour>.Instance)
                        {
                            MonoSingleton<SimulationInstanceBehaviour>.Instance.DiamondUpdate.Stop();
                            MonoSingleton<SimulationInstanceBehaviour>.Instance.CoinUpdate.Play();
                        }
                        Singleton<GlobalObjectPool>.Instance.returnToPool(gameObject, GlobalObjectPool.objectsIndex.coinFly);
                        break;
                    case TypeEffect.Diamonds:
                        if (MonoSingleton<SimulationInstanceBehaviour>.Instance)
                        {
                            MonoSingleton<SimulationInstanceBehaviour>.Instance.DiamondUpdate.Stop();
                            MonoSingleton<SimulationInstanceBehaviour>.Instance.DiamondUpdate.Play();
                        }

                        Singleton<GlobalObjectPool>.Instance.returnToPool(gameObject, GlobalObjectPool.objectsIndex.diamondFly);
                        break;
                    case TypeEffect.Fish:
                        Singleton<GlobalObjectPool>.Instance.returnToPool(gameObject, GlobalObjectPool.objectsIndex.fish);
                        break;
                    case TypeEffect.Xp:
                        Singleton<GlobalObjectPool>.Instance.returnToPool(gameObject, GlobalObjectPool.objectsIndex.xp);
                        break;
                    case TypeEffect.DogCharm:
                        Singleton<GlobalObjectPool>.Instance.returnToPool(gameObject, GlobalObjectPool.objectsIndex.dogCharm);
                        break;

                    case TypeEffect.ClothCharm:
                        Singleton<GlobalObjectPool>.Instance.returnToPool(gameObject, GlobalObjectPool.objectsIndex.clothCharm);
                        break;
                }
                timecount = 0;
                state = State.Ready;
                trailChil.enabled = false;
                Singleton<SoundController>.Instance.playSound(65);
            }
            catch
            {
                // Any failure while returning the object to the pool destroys it instead.
                Destroy(gameObject);
            }
        }
        transform.position = newPosition;
    }
    /// <summary>
    /// Setting timecount to 10 makes the next Update take the arrival branch at once.
    /// </summary>
    public void SetCompleteFly()
    {
        state = State.Fly;
        timecount = 10;
        trailChil.enabled = true;
    }
    public void SetFly()
    {
        // targetPosition must be set before this call; SetFlyTo sets it and then calls this
        // method.
        curvePath.setPoint2(this.transform.position, targetPosition);
        state = State.Fly;
        timecount = 0;
        trailChil.enabled = true;
    }
       
    public void SetFlyTo(Vector3 target)
    {
        targetPosition = target;
        SetFly();
    }

    public void SortLayer()
    {
        spriteCreated.sortingLayerName = "top";
        spriteCreated.sortingOrder = 0;
        trailChil.sortingLayerName = "top";
        trailChil.sortingOrder = 0;
    }
    #endregion
}
