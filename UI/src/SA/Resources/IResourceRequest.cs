/*
 * Describes a resource request by name and type, with callbacks for a loaded object or a failed
 * load.
 */
using System;
using UnityEngine;

namespace SA.Resources
{
    public interface IResourceRequest
    {
        string ResourceName { get; }
        void ResourceLoaded(UnityEngine.Object resource);
        Type ResourceType { get; }
        
        void LoadingFailed();
    }
}
