/*
 * Keeps a stack of pending RequestLoaders and a list of active ones, driven each frame by a
 * NetworkAsist GameObject that the first Instance access creates. Update drops active loaders
 * whose Done reports true. It then moves at most one pending loader into the active list per
 * frame, newest first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Object = UnityEngine.Object;

namespace SA.Network
{
	internal class AsyncMgr
	{
		private volatile static AsyncMgr _curMgr;
		private volatile Stack<RequestLoader> _stack = new Stack<RequestLoader>();
		private List<RequestLoader> _activeLoaders = new List<RequestLoader>();
		private RequestLoader _currentLoader;
		private const int MaxLoaders = 5;

		private AsyncMgr()
		{

		}

		public static AsyncMgr Instance {
			get
			{
				if (_curMgr == null)
				{
					_curMgr = new AsyncMgr();
					// Created only together with a new manager; when it is destroyed, its
					// OnDestroy clears _curMgr, so the next Instance access builds both again.
					GameObject obj = new GameObject(typeof(NetworkAsist).Name);
					obj.AddComponent<NetworkAsist>();
					if (Application.isPlaying)
						Object.DontDestroyOnLoad(obj);
				}
				return _curMgr;
			}
		}

		public static void Dispose()
		{
			_curMgr = null;
		}

		public int BundleToLoadCount => _stack.Count;

		public void Update()
		{
			if (_activeLoaders.Count > 0)
				_activeLoaders.RemoveAll(r => r.Done());

			if (_stack.Count > 0 && _activeLoaders.Count <= MaxLoaders)
			{
				RequestLoader curLoader = _stack.Pop();
				_activeLoaders.Add(curLoader);
			}
		}

		public void AddLoading(RequestLoader loader)
		{
			_stack.Push(loader);
		}
	}

	[ExecuteInEditMode]
	internal class NetworkAsist : MonoBehaviour
	{
		public void Update()
		{
			AsyncMgr.Instance.Update();
		}

		void OnDestroy()
		{
			AsyncMgr.Dispose();
		}
	}
}
