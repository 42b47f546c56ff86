using System;
using System.Collections;
using UnityEngine;

// A dog in a garden: walks about (DogStateMachine), goes to food when it is not full, begs when hungry,
// talks, wears clothes on its Spine art, and opens the dressing room when tapped.
public class DogBehaviour : MonoBehaviour
{
    /// <summary>
    /// Speeds are in units per second, as StepMove scales them by deltaTime.
    /// </summary>
    public const float WALK_SPEED = 2f;
    public const float RUN_SPEED = 5f;
    /// <summary>
    /// Seconds between food searches, and the delay before the first one.
    /// </summary>
    private const float FIND_FOOD_INTERVAL = 5f;
    // Dogs stay on the screen of their garden (the view is about 7 units wide).
    private static readonly Vector2 WANDER_HALF_SIZE = new Vector2(3f, 2.5f);
    private static readonly Vector3 WANDER_OFFSET = new Vector3(0f, -3f, 0f);
    private static readonly Vector3 TALK_OFFSET = new Vector3(0f, 3f, 0f);

    public DogProperties dogProperties;
    public SpineAnimationBehaviour spineBehaviour;
    public DogAttachClothHelper dogWearingHelper;
    public DogState dogState;
    public bool canTouch = true;

    private DogStateMachine stateMachine;
    private bool isMoving;
    private Vector3 moveTarget;
    private float moveSpeed;
    private float stopDistance;
    private Action onArrive;
    private Transform chaseTarget;
    private FishBowlBehavior targetFood;
    private GameObject talkBubble;
    private EffectPool.effectsIndex talkBubbleIndex;
    private bool talkFollow;
    private float talkTime;

    public bool IsMoving
    {
        get { return isMoving; }
    }

    void Awake()
    {
        if (spineBehaviour == null)
        {
            spineBehaviour = GetComponentInChildren<SpineAnimationBehaviour>();
        }
        if (dogWearingHelper == null)
        {
            dogWearingHelper = GetComponentInChildren<DogAttachClothHelper>();
        }
        // GetStateMachine is lazy, so a call made before Awake also gets the same machine.
        GetStateMachine();
    }

    public DogStateMachine GetStateMachine()
    {
        if (stateMachine == null)
        {
            stateMachine = new DogStateMachine(this);
        }
        return stateMachine;
    }

    // The data is set at once; the art is set up on the next frame, once the Spine renderer is ready.
    public void LoadCatDataDelay(DogProperties prop)
    {
        dogProperties = prop;
        StartCoroutine(_LoadCatData());
    }

    IEnumerator _LoadCatData()
    {
        // One frame passes before the art is set up.
        yield return null;
        spineBehaviour.Init();
        spineBehaviour.setSkin(dogProperties.skin.ToString(), false);
        ReloadClothes();
        // A reload keeps the current state; only a dog without one starts standing.
        if (GetStateMachine().CurrentState == null)
        {
            stateMachine.ChangeState<DogStandState>();
        }
        // Cancelled first, so loading again does not stack a second repeating search.
        CancelInvoke("FindFood");
        InvokeRepeating("FindFood", FIND_FOOD_INTERVAL, FIND_FOOD_INTERVAL);
    }

    void Update()
    {
        float deltaTime = Time.deltaTime;
        if (isMoving)
        {
            // The move steps before the state machine, so an arrival callback's state change is
            // updated in the same frame.
            StepMove(deltaTime);
        }
        GetStateMachine().Update(deltaTime);
        if (talkBubble != null)
        {
            if (talkFollow)
            {
                talkBubble.transform.position = transform.position + TALK_OFFSET;
            }
            // The bubble counts down whether or not it follows the dog.
            talkTime -= deltaTime;
            if (talkTime <= 0f)
            {
                HideTalkText();
            }
        }
    }

    void OnDisable()
    {
        // A disabled dog gives its bubble back to the pool.
        HideTalkText();
    }

    #region Moving
    private void Go(Vector3 worldTarget, float speed, float distance, Action arrive, DogAnimation anim)
    {
        // Go clears the chase and the food target. Callers that need them set them after Go, as
        // ChaseAnother and GoEat do.
        chaseTarget = null;
        targetFood = null;
        // The dog keeps its own z.
        moveTarget = new Vector3(worldTarget.x, worldTarget.y, transform.position.z);
        moveSpeed = speed;
        stopDistance = distance;
        onArrive = arrive;
        isMoving = true;
        Face(moveTarget.x - transform.position.x);
        PlayAnim(anim, true);
    }

    private void StepMove(float deltaTime)
    {
        if (chaseTarget != null)
        {
            moveTarget = new Vector3(chaseTarget.position.x, chaseTarget.position.y, transform.position.z);
            Face(moveTarget.x - transform.position.x);
        }
        transform.position = Vector3.MoveTowards(transform.position, moveTarget, moveSpeed * deltaTime);
        // Arrival is within stopDistance plus 0.01. With a stop distance of 1 the dog stops within
        // 1.01 of the target.
        if ((moveTarget - transform.position).magnitude > stopDistance + 0.01f)
        {
            return;
        }
        isMoving = false;
        chaseTarget = null;
        PlayAnim(DogAnimation.Idle, true);
        Action arrive = onArrive;
        // Cleared before the call, so a callback that starts a new move keeps its own onArrive.
        onArrive = null;
        if (arrive != null)
        {
            arrive();
        }
    }

    public void StopMoving()
    {
        isMoving = false;
        chaseTarget = null;
        // The animation is left as it is.
        onArrive = null;
    }

    private void Face(float dx)
    {
        // A nearly vertical move keeps the current facing.
        if (Mathf.Abs(dx) < 0.01f)
        {
            return;
        }
        Vector3 scale = transform.localScale;
        // Only the sign of the x scale changes; its size is kept.
        scale.x = Mathf.Abs(scale.x) * (dx < 0 ? -1f : 1f);
        transform.localScale = scale;
    }

    private Vector3 GardenCenter
    {
        get { return (transform.parent != null ? transform.parent.position : Vector3.zero) + WANDER_OFFSET; }
    }

    public Vector3 RandomPointInGarden()
    {
        return RandomPointAround(GardenCenter);
    }

    private static Vector3 RandomPointAround(Vector3 center)
    {
        return center + new Vector3(UnityEngine.Random.Range(-WANDER_HALF_SIZE.x, WANDER_HALF_SIZE.x), UnityEngine.Random.Range(-WANDER_HALF_SIZE.y, WANDER_HALF_SIZE.y), 0f);
    }

    public void SetRandomPosition(Vector3 gardenPosition)
    {
        // gardenPosition is the holder's position; the same offset as GardenCenter applies.
        Vector3 pos = RandomPointAround(gardenPosition + WANDER_OFFSET);
        transform.position = new Vector3(pos.x, pos.y, transform.position.z);
    }

    // Walks to a position in the garden (local to the dog holder).
    public void MoveTo(Vector3 localPosition)
    {
        Vector3 origin = transform.parent != null ? transform.parent.position : Vector3.zero;
        Go(origin + localPosition, WALK_SPEED, 0f, null, DogAnimation.Walk);
    }

    public void WalkTo(Vector3 worldPosition)
    {
        Go(worldPosition, WALK_SPEED, 0f, null, DogAnimation.Walk);
    }

    // Runs to a world position and stops stopDistance before it, then calls arrive.
    public void RunTo(Vector3 worldPosition, Action arrive, float stopDistance, float speed)
    {
        Go(worldPosition, speed, stopDistance, arrive, DogAnimation.Run);
    }

    // Runs after the other dog, which runs away; once caught both play, then wander (or stay paused).
    public void ChaseAnother(DogBehaviour other, bool stayPaused)
    {
        // The other dog runs at 3.5 units per second against the chaser's 5, so it gets caught.
        other.RunTo(other.RandomPointInGarden(), null, 0f, RUN_SPEED * 0.7f);
        RunTo(other.transform.position, () =>
        {
            PlayAnim(DogAnimation.Happy, false);
            other.PlayAnim(DogAnimation.Happy, false);
            if (stayPaused)
            {
                stateMachine.ChangeState<DogPauseState>();
                other.GetStateMachine().ChangeState<DogPauseState>();
            }
            else
            {
                stateMachine.ChangeState<DogWanderState>();
                other.GetStateMachine().ChangeState<DogWanderState>();
            }
        }, 1f, RUN_SPEED);
        // Set after RunTo, because Go clears chaseTarget.
        chaseTarget = other.transform;
    }

    public void Pause()
    {
        GetStateMachine().ChangeState<DogPauseState>();
    }
    #endregion

    #region Food
    private void FindFood()
    {
        if (dogProperties == null || MonoSingleton<SimulationInstanceBehaviour>.Instance == null)
        {
            return;
        }
        // The dog is free only when wandering, or when standing and not moving.
        bool free = stateMachine.IsInState<DogWanderState>() || (stateMachine.IsInState<DogStandState>() && !isMoving);
        if (!free || targetFood != null)
        {
            return;
        }
        // Digestion is brought up to now before the fullness check.
        dogProperties.Digest(GameUtils.getCurrentTimeSecond());
        if (dogProperties.stomach >= DogProperties.MAX_STOMACH)
        {
            return;
        }
        FishBowlBehavior food = FindFoodInGarden();
        if (food != null)
        {
            GoEat(food);
        }
        else if (dogProperties.IsHungry)
        {
            stateMachine.ChangeState<DogBegForFoodState>();
        }
    }

    // Stops looking for food by itself.
    public void removeFindAction()
    {
        CancelInvoke("FindFood");
    }

    public FishBowlBehavior FindFoodInGarden()
    {
        GardenBehaviour garden = GetComponentInParent<GardenBehaviour>();
        if (garden == null)
        {
            return null;
        }
        FishBowlBehavior nearest = null;
        float best = float.MaxValue;
        foreach (FishBowlBehavior food in garden.GetComponentsInChildren<FishBowlBehavior>())
        {
            // Bowls without data or with no food are passed over.
            if (food.prop == null || food.prop.NumOfFood <= 0)
            {
                continue;
            }
            float distance = (food.transform.position - transform.position).magnitude;
            // Strict <, so on equal distance the first bowl found stays.
            if (distance < best)
            {
                best = distance;
                nearest = food;
            }
        }
        return nearest;
    }

    public void GoEat(FishBowlBehavior food)
    {
        RunTo(food.transform.position, () => stateMachine.ChangeState<DogEatState>(), 1f, RUN_SPEED);
        // Set after RunTo, because Go clears it. While it is set, FindFood does not start another
        // search.
        targetFood = food;
    }

    // Called by DogEatState when the meal is over: takes what the stomach holds from the food.
    public void FinishEating()
    {
        int now = GameUtils.getCurrentTimeSecond();
        dogProperties.Digest(now);
        if (targetFood != null && targetFood.prop != null && targetFood.prop.NumOfFood > 0)
        {
            // Capped by the room left. With room for 3 and 10 in the bowl, 3 are eaten and 7 stay.
            int eaten = Mathf.Min(targetFood.prop.NumOfFood, DogProperties.MAX_STOMACH - dogProperties.stomach);
            targetFood.prop.NumOfFood -= eaten;
            dogProperties.Feed(eaten, now);
            // One meal in three.
            if (UnityEngine.Random.Range(0, 3) == 0)
            {
                // A duration of -1: this effect is never returned to the pool by the dog.
                ShowEffect(EffectPool.effectsIndex.Dogshit, -1f, Vector3.zero);
            }
        }
        // Cleared even when nothing was eaten, so FindFood can search again.
        targetFood = null;
        PlayerDataManager.Instance.Save();
        Singleton<TutorialManager>.Instance.PostTutorialEvent(TutorialStep.SayThankMaster);
        stateMachine.ChangeState<DogStandState>();
    }
    #endregion

    #region Clothes
    public void SetCloth(string type, string id)
    {
        dogWearingHelper.SetCloth(type, id);
    }

    public void DisableWing()
    {
        dogWearingHelper.ResetWings();
    }

    public void ReloadClothes()
    {
        foreach (DogClothSlot slot in Enum.GetValues(typeof(DogClothSlot)))
        {
            // The slot's enum name is the key of its cloth id.
            string id = dogProperties.GetClothId(slot.ToString());
            if (!string.IsNullOrEmpty(id))
            {
                SetCloth(slot.ToString(), id);
            }
            else if (slot == DogClothSlot.Wing)
            {
                // An empty wing slot turns the wings off instead of resetting a cloth.
                DisableWing();
            }
            else
            {
                dogWearingHelper.ResetCloth(slot.ToString());
            }
        }
    }

    // Puts a cloth from the inventory on the dog; the dog is pleased.
    public void Wear(string type, string id)
    {
        dogProperties.SetClothId(type, id);
        if (type == DogClothSlot.Wing.ToString())
        {
            // Any wings are reset before a new wing is put on.
            DisableWing();
        }
        SetCloth(type, id);
        GetStateMachine().ChangeState<DogStandState>();
        PlayAnim(DogAnimation.Happy, false);
        ShowEffect(EffectPool.effectsIndex.heartFly, 1.5f, TALK_OFFSET);
        // Without texts the line is null, and no bubble and no bark follow.
        ShowTalkText(RandomLine(Texts == null ? null : Texts.MEOW_CLOTH_SPEECH), false, 3f, true, true);
    }
    #endregion

    #region Talk and effects
    // Shows a speech bubble above the dog for duration seconds (left-side bubble when isLeft).
    public void ShowTalkText(string text, bool isLeft, float duration, bool followDog, bool bark)
    {
        // No text: no bark, and an earlier bubble stays.
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        // One bubble at a time; the old one goes back to the pool.
        HideTalkText();
        if (bark)
        {
            Singleton<SoundController>.Instance.playSound(GameConsts.DEFAULT_SOUND_SIMULATION_DOG_BARK, true);
        }
        EffectPool pool = MonoSingleton<EffectPool>.Instance;
        if (pool == null)
        {
            // Without a pool the bark has played but no bubble shows.
            return;
        }
        // The index is kept so HideTalkText returns the bubble to its matching pool.
        talkBubbleIndex = isLeft ? EffectPool.effectsIndex.talkTextLeft : EffectPool.effectsIndex.talkText;
        talkBubble = pool.getFromPool(talkBubbleIndex);
        talkBubble.transform.position = transform.position + TALK_OFFSET;
        talkFollow = followDog;
        talkTime = duration;
        TextMeshBehaviour wrapped = talkBubble.GetComponentInChildren<TextMeshBehaviour>();
        if (wrapped != null)
        {
            wrapped.setText(text);
        }
        else
        {
            TextMesh textMesh = talkBubble.GetComponentInChildren<TextMesh>();
            if (textMesh != null)
            {
                textMesh.text = text;
            }
        }
    }

    public void HideTalkText()
    {
        if (talkBubble != null && MonoSingleton<EffectPool>.Instance != null)
        {
            MonoSingleton<EffectPool>.Instance.returnToPool(talkBubble, talkBubbleIndex);
        }
        // Cleared even when the pool is gone.
        talkBubble = null;
    }

    public void TalkGreeting()
    {
        ShowTalkText(RandomLine(Texts == null ? null : Texts.MEOW_TAP_CHAT_BOX), false, 3f, true, true);
    }

    // Speech for an item used on the dog: GameText.MEOW_EFFECT_SPEECH[key] ("Dog", "Spring", ...).
    public void TalkEffect(string key)
    {
        string[] lines;
        if (Texts != null && Texts.MEOW_EFFECT_SPEECH != null && Texts.MEOW_EFFECT_SPEECH.TryGetValue(key, out lines))
        {
            ShowTalkText(RandomLine(lines), false, 3f, true, false);
        }
    }

    private static GameText Texts
    {
        get { return Singleton<GameText>.Instance; }
    }

    private static string RandomLine(string[] lines)
    {
        // Range's int maximum is exclusive, so every line from 0 to Length-1 can be picked.
        return lines == null || lines.Length == 0 ? null : lines[UnityEngine.Random.Range(0, lines.Length)];
    }

    // Takes an effect from the EffectPool at the dog; it goes back after duration seconds (never when negative).
    public GameObject ShowEffect(EffectPool.effectsIndex index, float duration, Vector3 offset)
    {
        EffectPool pool = MonoSingleton<EffectPool>.Instance;
        if (pool == null)
        {
            return null;
        }
        GameObject effect = pool.getFromPool(index);
        effect.transform.position = transform.position + offset;
        SpineAnimationBehaviour spine = effect.GetComponent<SpineAnimationBehaviour>();
        if (spine != null)
        {
            spine.Init();
        }
        // A negative duration leaves returning the effect to the caller.
        if (duration >= 0f)
        {
            StartCoroutine(_ReturnEffect(effect, index, duration));
        }
        return effect;
    }

    IEnumerator _ReturnEffect(GameObject effect, EffectPool.effectsIndex index, float duration)
    {
        yield return new WaitForSeconds(duration);
        // The Unity null test skips an effect that was destroyed meanwhile.
        if (effect != null && MonoSingleton<EffectPool>.Instance != null)
        {
            MonoSingleton<EffectPool>.Instance.returnToPool(effect, index);
        }
    }

    public void PlayAnim(DogAnimation anim, bool loop)
    {
        if (spineBehaviour == null)
        {
            return;
        }
        if (!spineBehaviour.isInited)
        {
            spineBehaviour.Init();
        }
        spineBehaviour.setAnim(anim.ToString(), loop);
    }
    #endregion

    // The dog of the current garden under a world position (an item dropped from the inventory), or null.
    public static DogBehaviour FindDogAt(Vector3 worldPosition)
    {
        SimulationInstanceBehaviour sim = MonoSingleton<SimulationInstanceBehaviour>.Instance;
        if (sim == null || sim.currentGarden == null || sim.currentGarden.dogList == null)
        {
            return null;
        }
        DogBehaviour found = null;
        // Only dogs within 2 units count. With <=, a later dog at the same distance wins.
        float best = 2f;
        foreach (DogBehaviour dog in sim.currentGarden.dogList)
        {
            // The body point is 1.5 above the dog's position; z is ignored.
            Vector3 body = dog.transform.position + new Vector3(0f, 1.5f, 0f) - worldPosition;
            float distance = new Vector3(body.x, body.y, 0f).magnitude;
            if (distance <= best)
            {
                best = distance;
                found = dog;
            }
        }
        return found;
    }

    // A tap on the dog: it notices you and its dressing room panel opens.
    void OnMouseUp()
    {
        if (!canTouch || dogProperties == null)
        {
            return;
        }
        // No tap reaction while an item is being dragged from the panel.
        if (PanelItemBehaviour.Instance != null && PanelItemBehaviour.Instance.currentDraggingObject != null)
        {
            return;
        }
        ShowEffect(EffectPool.effectsIndex.heartFly, 1.5f, TALK_OFFSET);
        Singleton<SoundController>.Instance.playSound(GameConsts.DEFAULT_SOUND_SIMULATION_DOG_BARK, true);
        // The heart and bark play even without a simulation; counting the tap and the panel need
        // one.
        if (MonoSingleton<SimulationInstanceBehaviour>.Instance == null)
        {
            return;
        }
        PlayerDataManager.Instance.Current.numOfTapOnCat++;
        if (stateMachine.IsInState<DogWanderState>())
        {
            stateMachine.ChangeState<DogStandState>();
        }
        Singleton<DressingRoomBehaviour>.Instance.ShowPanel(this);
    }
}
