/*
 * Waits a number of scaled game-time seconds inside a coroutine, counting from the first poll of
 * keepWaiting rather than from construction.
 */
using UnityEngine;

namespace PelteLix.UnityCore.CoroutineSystem
{
    /// <summary>
    /// Waits the given game-time seconds inside a coroutine of the CoroutineManager.
    /// </summary>
    public sealed class CoroutineSystemWaitForSeconds : CustomYieldInstruction
    {
        private readonly float _seconds;
        /// <summary>
        /// -1 means the end time is not yet set; for example, 2 seconds first polled at time 10
        /// sets the end to 12.
        /// </summary>
        private float _end = -1f;

        public CoroutineSystemWaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }

        public override bool keepWaiting
        {
            get
            {
                if (_end < 0f)
                {
                    _end = Time.time + _seconds;
                }

                return Time.time < _end;
            }
        }
    }
}
