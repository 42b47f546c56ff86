// The dog bounces on a trampoline a few seconds, then stands.
public class DogTrampolineState : DogStateBase
{
    private const float JUMP_TIME = 5f;

    public override DogState State
    {
        get { return DogState.Trampoline; }
    }

    public override void Enter()
    {
        dog.StopMoving();
        dog.PlayAnim(DogAnimation.Trampoline, true);
        // The dust shows for 1 second, while the bounce animation loops for the full 5.
        dog.ShowEffect(EffectPool.effectsIndex.springDust, 1f, UnityEngine.Vector3.zero);
        dog.TalkEffect("Spring");
        Singleton<SoundController>.Instance.playSound(GameConsts.DEFAULT_SOUND_SIMULATION_TRAMPOLINE, false);
    }

    public override void Update(float deltaTime)
    {
        // Time accumulates in the base Update; after 5 seconds the dog goes to DogStandState,
        // which idles 2 to 5 seconds and then wanders.
        base.Update(deltaTime);
        if (time >= JUMP_TIME)
        {
            dog.GetStateMachine().ChangeState<DogStandState>();
        }
    }
}
