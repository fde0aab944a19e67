/*
 * A task parent stores and pops arguments by string id, checks whether a task of a given type has
 * finished, and exposes its own parent.
 */
using System;

namespace Core.SceneLoader.TaskManager
{
    public interface ITaskParent
    {
        void PushArgument(string id, object argument);

        /// <summary>
        /// T must be a reference type.
        /// </summary>
        T PopArgument<T>(string id) where T : class;

        bool IsSpecificTaskFinished(Type type);

        ITaskParent Parent { get; }
    }
}
