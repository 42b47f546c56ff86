/*
 * Runs one timed firework show from a pooled object. Enabling it takes three particle systems from
 * the global pool, plays the appear animation and starts Shooter, which plays a random idle
 * animation per shot while timeShoot counts down. The Spine event "firework", bound in Awake,
 * calls Shoot to fire one of the held systems. When the count reaches zero, Shooter plays the
 * disappear animation, then returns the particles and finally the shooter itself to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireworkShooter : MonoBehaviour
{
    protected FireworkType firework;
    public SpineAnimationBehaviour fireworkShooter;
    public enum FireworkType
    {
        Normal,
        Image,
        Firework_C
    }
    [HeaderAttribute("Fire work")]
    [SerializeField, RangeAttribute(0, 20)]
    float TimeToShoot = 20;

    float TimeDistanceShoot = 1f;
    [SerializeField]
    float TimeMin = 0.3f;
    [SerializeField]
    float TimeMax = 1f;

    int _numberOfParticles;

    public AudioClip[] soundPlay;
    public AudioSource sound;

    protected List<ParticleSystem> FireworkSystem;
    protected float timeShoot;

    void Awake()
    {
        fireworkShooter.Init();
        FireworkSystem = new List<ParticleSystem>();

        fireworkShooter.setEventAction("firework", Shoot);
    }

    void OnEnable()
    {
        timeShoot = TimeToShoot;
        // The integer Random.Range excludes its upper bound, so this picks one of the three
        // FireworkType values.
        firework = (FireworkType)(Random.Range(0, 3));
        fireworkShooter.setAnim("Firework_Appear", false, 0);
        // Systems are added in A, B, C order, and Shooter returns indices 0, 1, 2 to those same
        // pools, so this order must stay.
        FireworkSystem.Add(Singleton<GlobalObjectPool>.Instance.getFromPool(GlobalObjectPool.objectsIndex.firework_A, false).GetComponent<ParticleSystem>());
        FireworkSystem.Add(Singleton<GlobalObjectPool>.Instance.getFromPool(GlobalObjectPool.objectsIndex.firework_B, false).GetComponent<ParticleSystem>());
        FireworkSystem.Add(Singleton<GlobalObjectPool>.Instance.getFromPool(GlobalObjectPool.objectsIndex.firework_C, false).GetComponent<ParticleSystem>());
        StartCoroutine(Shooter());
    }

    public void Init( int numberShooter )
    {
        // When the object was inactive, SetActive triggers OnEnable, which reads this count;
        // Init(5) gives five shots.
        TimeToShoot = numberShooter;
        this.gameObject.SetActive(true);
    }
    protected IEnumerator Shooter()
    {
        // The fade covers every remaining shot at the current interval plus its 0.2 s wait, plus 2
        // s: with 20 shots and an interval of 1, (1 + 0.2) * 20 + 2 = 26 s.
        MonoSingleton<SimulationInstanceBehaviour>.Instance.EnableFadeNight(
            (TimeDistanceShoot + 0.2f) * timeShoot + 2f
            );

        yield return new WaitForSeconds(0.2f);
        while ( timeShoot > 0 )
        {
            TimeDistanceShoot = Random.Range(TimeMin, TimeMax);
            // Speed is the inverse of the interval so the idle animation fits it; an interval of
            // 0.5 plays at double speed.
            fireworkShooter.setTimeScaleAnimation(1f / TimeDistanceShoot);
            int random = Random.Range(1, 4);
            switch (random)
            {
                case 1:
                    if ( fireworkShooter )
                        fireworkShooter.setAnim("Firework_Idle_1", false, 0);
                    break;
                case 2:
                    if ( fireworkShooter)
                        fireworkShooter.setAnim("Firework_Idle_2", false, 0);
                    break;
                case 3:
                    if ( fireworkShooter )
                        fireworkShooter.setAnim("Firework_Idle_3", false, 0);
                    break;
            }
            timeShoot--;
            if (FireworkSystem.Count > 0)
            {
                
                yield return new WaitForSeconds(0.2f);
                yield return new WaitForSeconds(TimeDistanceShoot);
            }
        }
        yield return null;
        if (fireworkShooter)
        {
            fireworkShooter.setTimeScaleAnimation(1f);

            fireworkShooter.setAnim("Firework_Disappear", false, 0);
        }
        // This waits for the disappear animation and particles before returning the systems, then
        // one more second before pooling the shooter.
        yield return new WaitForSeconds(3f);
        Singleton<GlobalObjectPool>.Instance.returnToPool(FireworkSystem[0].gameObject, GlobalObjectPool.objectsIndex.firework_A);
        Singleton<GlobalObjectPool>.Instance.returnToPool(FireworkSystem[1].gameObject, GlobalObjectPool.objectsIndex.firework_B);
        Singleton<GlobalObjectPool>.Instance.returnToPool(FireworkSystem[2].gameObject, GlobalObjectPool.objectsIndex.firework_C);

        FireworkSystem.Clear();
        yield return new WaitForSeconds(1f);
        Singleton<GlobalObjectPool>.Instance.returnToPool(this.transform.gameObject, GlobalObjectPool.objectsIndex.fireworkShooter);
    }
    protected void Shoot( )
    {
        try
        {
            // Random.Range(0, Count) yields 0 to Count - 1; Unity exceptions raised while firing
            // are swallowed, so that shot is skipped.
            ParticleSystem fire = FireworkSystem[Random.Range(0, FireworkSystem.Count)];
            fire.transform.position = transform.position + Vector3.up * 2;
            fire.Play();
            if(GameSetting.Instance.SoundEnable)
                sound.PlayOneShot(soundPlay[Random.Range(0, soundPlay.Length)]);
        }
        catch (UnityEngine.UnityException)
        { }
    }
}
