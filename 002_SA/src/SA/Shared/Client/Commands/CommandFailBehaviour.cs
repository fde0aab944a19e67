namespace SA.Shared.Client.Commands
{
    public enum CommandFailBehaviour
    {
        /// <summary>
        /// ReloadOnAny is 0, so an unset value selects it rather than IgnoreAny.
        /// </summary>
        ReloadOnAny,
        CancelOnFirstSideError,
        IgnoreAny
    }
}
