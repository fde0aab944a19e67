/*
 * Adds Pause and Resume to the coroutine processor contract.
 */
namespace PelteLix.UnityCore.CoroutineSystem
{
    public interface ICoroutineProcessorPausable : ICoroutineProcessor
    {
        void Pause();

        void Resume();
    }
}
