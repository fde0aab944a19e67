/*
 * Supplies a frame delta time and an OnUpdate event for coroutine processing.
 */
using System;

namespace PelteLix.UnityCore.CoroutineSystem
{
    public interface ITimeProvider
    {
        float deltaTime { get; }

        event Action OnUpdate;
    }
}
