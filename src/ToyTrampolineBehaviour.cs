/// <summary>
/// Applied to a dog, switches it to DogTrampolineState, uses one unit, discards the drag copy and
/// posts OnPlaySpringBoard.
/// </summary>
public class ToyTrampolineBehaviour : EffectItemBehaviour
{
    protected override void AddEffect(DogBehaviour meow)
    {
        meow.GetStateMachine().ChangeState<DogTrampolineState>();
        substractQuatity(1);
        endDragOnPanel();
		
		MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowGettingToys();

		EventDispatcher.Instance.PostEvent (EventID.OnPlaySpringBoard);
    }
}
