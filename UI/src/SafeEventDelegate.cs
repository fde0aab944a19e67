/// <summary>
/// Adds no behavior; it only forwards the callback to the EventDelegate constructor.
/// </summary>
public class SafeEventDelegate : EventDelegate
{
    public SafeEventDelegate(EventDelegate.Callback call) : base(call)
    {
    }
}
