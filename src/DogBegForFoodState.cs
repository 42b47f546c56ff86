// The hungry dog sits and begs; it runs to food as soon as there is some in its garden.
// After a while it gives up and wanders (it keeps begging during the basic tutorial).
public class DogBegForFoodState : DogStateBase
{
    private const float BEG_TIME = 8f;
    private float nextLook;

    public override DogState State
    {
        get { return DogState.BegForFood; }
    }

    public override void Enter()
    {
        dog.StopMoving();
        dog.PlayAnim(DogAnimation.Beg, true);
        dog.ShowEffect(EffectPool.effectsIndex.beg, BEG_TIME, new UnityEngine.Vector3(0f, 3f, 0f));
        Singleton<SoundController>.Instance.playSound(GameConsts.DEFAULT_SOUND_SIMULATION_CAT_NOTICE, false);
    }

    public override void Update(float deltaTime)
    {
        if (dog.IsMoving)
        {
            return;
        }
        base.Update(deltaTime);
        if (time >= nextLook)
        {
            nextLook = time + 1f;
            FishBowlBehavior food = dog.FindFoodInGarden();
            if (food != null)
            {
                dog.GoEat(food);
                return;
            }
        }
        if (time >= BEG_TIME && !Singleton<TutorialManager>.Instance.IsInBasicTutorial)
        {
            dog.GetStateMachine().ChangeState<DogWanderState>();
        }
    }
}
