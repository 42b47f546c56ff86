// The dog stops where it is and does nothing by itself until told otherwise (tutorial, paused garden).
public class DogPauseState : DogStateBase
{
    public override DogState State
    {
        get { return DogState.Pause; }
    }

    public override void Enter()
    {
        dog.StopMoving();
    }
}
