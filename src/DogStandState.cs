using UnityEngine;

// The dog stands idle a few seconds (not counting a walk it was told to make), then wanders.
public class DogStandState : DogStateBase
{
    private float standTime;

    public override DogState State
    {
        get { return DogState.Stand; }
    }

    public override void Enter()
    {
        dog.StopMoving();
        dog.PlayAnim(DogAnimation.Idle, true);
        standTime = Random.Range(2f, 5f);
    }

    public override void Update(float deltaTime)
    {
        if (dog.IsMoving)
        {
            return;
        }
        base.Update(deltaTime);
        if (time >= standTime)
        {
            dog.GetStateMachine().ChangeState<DogWanderState>();
        }
    }
}
