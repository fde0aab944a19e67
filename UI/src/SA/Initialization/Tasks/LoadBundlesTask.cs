/*
 * Starts loading a fixed pair of asset bundles through ResourceStorage and tracks each bundle's
 * size and load progress by name. Enter marks the task Succeded right after the loads are started,
 * without waiting for BundlesLoaded. Stop unloads whichever bundles are still listed in _toLoad.
 */
using System.Collections.Generic;
using Core.SceneLoader.TaskManager;
using SA.Resources;
using UnityEngine;

namespace SA.Initialization.Tasks
{
	public class LoadBundlesTask : BaseConnectTaskWithResult
	{
		private readonly List<Common.Resources.IResource<GameObject>> _sharedResources
			= new List<Common.Resources.IResource<GameObject>>();

		private readonly List<string> _toLoad = new List<string>();
		private long _totalSize;
		private readonly Dictionary<string, long> _bundlesSize = new Dictionary<string, long>();
		private readonly Dictionary<string, float> _bundlesProgress = new Dictionary<string, float>();
		private string _loadingTextLocale;

		public override void Enter()
		{
			Debug.Log("start loading initial bundles");
			_toLoad.Add("item_icons");
			_toLoad.Add("tnmt_art");

			LoadCommon();
			Result = TaskExecuteResultType.Succeded;
		}

		private void LoadCommon()
		{
			_totalSize = 0;
			// All sizes are read before any load starts, so _totalSize already holds the sum for
			// both bundles when loading begins.
			foreach (var pack in _toLoad)
			{
				_bundlesSize[pack] = ResourceStorage.Instance.GetBundleSize(pack);
				_bundlesProgress[pack] = 0f;
				_totalSize += _bundlesSize[pack];
			}

			foreach (var pack in _toLoad)
			{
				ResourceStorage.Instance.LoadBundle(pack, BundlesLoaded, OnBunbleLoadingProgressChanged);
			}
		}

		private void BundlesLoaded(string s)
		{
			_bundlesProgress[s] = 1f;
			// Each finished bundle leaves _toLoad, so Stop only unloads names that have not yet
			// reported completion.
			_toLoad.Remove(s);
			if (_toLoad.Count != 0) return;
			Debug.LogWarning("Initial bundles loading done");
		}

		private void OnBunbleLoadingProgressChanged(string name, float progress)
		{
			_bundlesProgress[name] = progress;
		}


		public void Stop()
		{
			foreach (var toLoad in _toLoad)
			{
				ResourceStorage.Instance.UnLoadBundle(toLoad);
			}
		}
	}
}
