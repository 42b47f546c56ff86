/// <summary>
/// Empty BoardObject subclass that Gift22Behaviour derives from.
/// </summary>
public class GiftBehaviour : BoardObject
{
}
