/// <summary>
/// Shared base type for lockets; it adds nothing to BoardObject.
/// </summary>
public class LocketBehaviour : BoardObject
{

}
