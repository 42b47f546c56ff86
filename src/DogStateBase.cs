// One state of a garden dog's state machine (DogStateMachine): entered, updated each frame, left.
public abstract class DogStateBase
{
    public DogBehaviour dog;
    protected float time;

    public abstract DogState State { get; }

    public virtual void Enter()
    {
    }

    public virtual void Update(float deltaTime)
    {
        time += deltaTime;
    }

    public virtual void Exit()
    {
    }
}
