namespace Client.Wrappers
{
    /// <summary>
    /// The game client's report-info wrapper; it takes part in the wrappers' init, update and
    /// uninit and adds nothing to the base.
    /// </summary>
    public class ClientReportInfoUpdater : ClientBase
    {
    }
}
