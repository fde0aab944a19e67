/*
 * Coroutine states; NotStarted is 0 and so the default value.
 */
namespace PelteLix.UnityCore.CoroutineSystem
{
    public enum CoroutineState
    {
        NotStarted,
        InProgress,
        Paused,
        Completed
    }
}
