// What a garden dog is doing; set by the state it is in (DogStateMachine).
public enum DogState
{
    Stand,
    Pause,
    Wander,
    BegForFood,
    Eating,
    Trampoline
}
