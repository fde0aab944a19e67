/*
 * Wraps a named, disposable resource. The generic form adds an asset of a UnityEngine.Object type,
 * read directly or delivered through a callback.
 */
using System;
using UnityEngine;

namespace SA.Common.Resources
{
    public interface IResource : IDisposable
    {
        string ResourceName { get; }
    }
    
    public interface IResource<T> : IResource where T : UnityEngine.Object
    {
        void GetAsset(Action<T> onLoaded);

        T Asset { get; }
    }
}
