using UnityEngine;

// The dog walks to a random spot of its garden, rests a moment, and goes on.
public class DogWanderState : DogStateBase
{
    private float restTime;

    public override DogState State
    {
        get { return DogState.Wander; }
    }

    public override void Update(float deltaTime)
    {
        if (dog.IsMoving)
        {
            return;
        }
        restTime -= deltaTime;
        if (restTime <= 0f)
        {
            dog.WalkTo(dog.RandomPointInGarden());
            restTime = Random.Range(1f, 4f);
        }
    }
}
