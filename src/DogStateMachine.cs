// A garden dog's state machine: holds the current state, switches states and updates it every frame.
public class DogStateMachine
{
    private readonly DogBehaviour dog;

    public DogStateBase CurrentState { get; private set; }

    public DogStateMachine(DogBehaviour owner)
    {
        dog = owner;
    }

    public bool IsInState<T>() where T : DogStateBase
    {
        return CurrentState is T;
    }

    public void ChangeState<T>() where T : DogStateBase, new()
    {
        if (CurrentState != null)
        {
            CurrentState.Exit();
        }
        CurrentState = new T();
        CurrentState.dog = dog;
        dog.dogState = CurrentState.State;
        CurrentState.Enter();
    }

    public void Update(float deltaTime)
    {
        if (CurrentState != null)
        {
            CurrentState.Update(deltaTime);
        }
    }
}
