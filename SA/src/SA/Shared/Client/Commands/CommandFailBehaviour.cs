/*
 * Lists how a failed command is handled, with implicit values in declaration order from
 * ReloadOnAny as 0 to Wait as 21; inserting a member shifts every later value wherever the numbers
 * are stored or sent.
 */
namespace SA.Shared.Client.Commands
{
    public enum CommandFailBehaviour
    {
        ReloadOnAny,
        CancelOnFirstSideError,
        IgnoreAny,
        AbortQueue,
        FailContinuous,
        FailDependent,
        Inform,
        Instant,
        Invoke,
        LockAndWarning,
        MOVE_TO_PREVIOUS,
        NotRetry,
        Postpone,
        PurgeAllCommands,
        RaiseError,
        Retry,
        RollbackAndNotify,
        RollbackChanges,
        ShowError,
        ShowModalAndLog,
        StopCurrentCommand,
        Wait,
    }
}
