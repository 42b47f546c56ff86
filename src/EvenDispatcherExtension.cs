/// <summary>
/// Shortcuts to the event bus.
/// </summary>
public static class EvenDispatcherExtension
{
    public static void PostEvent(this EventDispatcher dispatcher, EventID eventID, object param = null)
    {
        if (dispatcher != null)
        {
            dispatcher.PostEvent(eventID, param);
        }
    }
}
