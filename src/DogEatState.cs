// The dog eats at the food it ran to; when done it fills its stomach from it (DogBehaviour.FinishEating).
public class DogEatState : DogStateBase
{
    private const float EAT_TIME = 4f;

    public override DogState State
    {
        get { return DogState.Eating; }
    }

    public override void Enter()
    {
        dog.StopMoving();
        dog.PlayAnim(DogAnimation.Eat, true);
        dog.ShowEffect(EffectPool.effectsIndex.eat, EAT_TIME, UnityEngine.Vector3.zero);
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (time >= EAT_TIME)
        {
            dog.FinishEating();
        }
    }
}
