/*
 * Declares a single parameterless Process method for game exceptions.
 */
using UnityEngine.Scripting;

namespace Core.ErrorHandling
{
    public interface IGameException
    {
        void Process();
    }
}
