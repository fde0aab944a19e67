/*
 * A flags enum in which Enqueue falls to 3, equal to LocalFirst | RemoteFirst, and Normal falls to
 * 4.
 */
namespace SA.Shared.Logic.Commands.Common
{
    [System.Flags]
    public enum CommandExecutionType
    {
        LocalFirst  = 1,
        RemoteFirst = 2,
        Enqueue,
        Normal,
    }
}
