/*
 * Hands out typed resources by asset name, and loads, unloads and sizes asset bundles. LoadBundle
 * reports completion, and progress as a float, through callbacks that take the bundle name.
 */
using System;
using UnityEngine;

namespace SA.Common.Resources
{
    public interface IResourceStorage
    {
        IResource<T> Get<T>(string assetName) where T : UnityEngine.Object;
        
        void LoadBundle(string bundleName, Action<string> bundleLoaded, Action<string, float> bundleLoadingProgress);
        
        void UnLoadBundle(string bundleName);
        
        long GetBundleSize(string bundleName);
    }
}
