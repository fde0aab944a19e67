/*
 * Resource storage that builds a new LocalResource for each Get call, keyed only by asset name;
 * every bundle operation throws NotSupportedException, so callers using this storage must not
 * load, unload or size bundles.
 */
using System;
using SA.Resources;
using UnityEngine;

namespace SA.Initialization {
public class LocalResourceStorage : Common.Resources.IResourceStorage
{
	public SA.Common.Resources.IResource<T> Get<T>(string assetName) where T : UnityEngine.Object  {
		return new SA.Resources.LocalResource<T>(assetName);
	}

	public void LoadBundle(string bundleName, Action<string> bundleLoaded, Action<string, float> bundleLoadingProgress) {
		throw new NotSupportedException();
	}

	public void LoadBundle(string bundleName, Action<string> bundleLoaded) {
		throw new NotSupportedException();
	}

	public void UnLoadBundle(string bundleName) {
		throw new NotSupportedException();
	}

	public long GetBundleSize(string bundleName) {
		throw new NotSupportedException();
	}
}
}
