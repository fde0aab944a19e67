/// <summary>
/// On each reconnect, runs ReloadValues before the base Reconnect.
/// </summary>
public class HeaderEventsMonitor : Client.Monitors.GameEventsMonitor {
    public override void Reconnect() {
        ReloadValues();
        base.Reconnect();
    }
}
