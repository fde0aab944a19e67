/*
 * Defines a routine as an IEnumerator that also reports start and finish, can be broken off and
 * yields an exit value, plus an executor that starts it and stops it.
 */
using System.Collections;

namespace AtlasCooker.Core.Routines
{
    /// <summary>
    /// Takes no arguments, unlike the generic System.Predicate&lt;T&gt;.
    /// </summary>
    public delegate bool Predicate();

    public interface IRoutine : IEnumerator
    {
        bool IsStarted { get; }

        bool IsFinished { get; }

        void Break();

        object ExitValue { get; }
    }

    public interface IRoutineExecutor
    {
        IRoutine StartRoutine(IEnumerator routine);

        IRoutine StartRoutine(IRoutine cr);

        void StopRoutine(IRoutine cr);
    }
}
