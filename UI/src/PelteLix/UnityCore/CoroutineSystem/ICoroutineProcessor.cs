/*
 * Drives a coroutine through Update calls, can Stop it, and raises OnComplete passing itself.
 */
using System;

namespace PelteLix.UnityCore.CoroutineSystem
{
    public interface ICoroutineProcessor
    {
        bool IsCompleted { get; }

        event Action<ICoroutineProcessor> OnComplete;

        void Update();

        void Stop();
    }
}
