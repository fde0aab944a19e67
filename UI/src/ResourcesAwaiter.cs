/*
 * Serves asset requests one at a time from a process-wide singleton. GetResource wraps the asset
 * name and callback in a Waiter and pushes it onto a stack. The WaitResource coroutine, started in
 * the constructor, pops one waiter per pass once ResourceStorage is initialized and lets it load.
 * When the asset arrives, OnLoadedHandler hands the resource to the caller and clears
 * _currentWaiter so the next waiter can start. A reconnect stops the current and every queued
 * waiter, then restarts the coroutine with an empty stack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AtlasCooker.Core;
using Core;
using PelteLix.UnityCore.CoroutineSystem;
using SA.Common.Resources;
using SA.Resources;
using SA.Shared.Logic.Transferable;
using UnityEngine;

public class ResourcesAwaiter
{
	private static ResourcesAwaiter _instance;
	private ICoroutineProcessorPausable _coroutineProcessor;
	/// <summary>
	/// Being a stack, the newest request is served first: pushing A and then B loads B before A.
	/// </summary>
	private Stack<IResourceWaiter> _stack = new Stack<IResourceWaiter>();
	private IResourceWaiter _currentWaiter;
	
	private ResourcesAwaiter()
	{
		_coroutineProcessor = MainApplication.Instance.CoroutineManager.StartCoroutine(this, WaitResource());
		MainApplication.Instance.UpdateAfterReconnectEvent.Subscribe(OnReconnectHandler);
	}

	public static ResourcesAwaiter Instance { get { return _instance ?? (_instance = new ResourcesAwaiter()); } }

	private bool IsWaiting { get { return _currentWaiter != null; } }

	/// <summary>
	/// The returned handle lets the caller Stop the request; a stopped waiter is dropped when
	/// popped, or is cleared by the coroutine if it is already loading.
	/// </summary>
	public IResourceWaiter GetResource<T>(string assetName, Action<IResource<T>> externalCallback, GameObject callbackOwner) where T : UnityEngine.Object
	{
		var waiter = new Waiter<T>(assetName, externalCallback, callbackOwner);
		_stack.Push(waiter);
		return waiter;
	}

	private void OnReconnectHandler(StartSessionData session)
	{
		_coroutineProcessor?.Stop();
		_currentWaiter?.Stop();
		_stack.ForEach(w =>
		{
			w.Stop();
			return;
		});
		_stack.Clear();
		_currentWaiter = null;
		_coroutineProcessor = MainApplication.Instance.CoroutineManager.StartCoroutine(this, WaitResource());
	}

	private void TryGetResource()
	{
		// Precondition: WaitResource only calls this when the stack is non-empty and no waiter is
		// in progress.
		_currentWaiter = _stack.Pop();
		if (_currentWaiter.IsStopped)
		{
			_currentWaiter = null;
			return;
		}
		_currentWaiter.Get(OnLoadedHandler);
	}

	private void OnLoadedHandler()
	{
		_currentWaiter.ReturnResource();
		_currentWaiter = null;
	}

	private IEnumerator WaitResource()
	{
		while (true)
		{
			yield return null;
			if (!IsWaiting && _stack.Count > 0 && ResourceStorage.IsInitialized)
			{
				TryGetResource();
				// continue skips the stopped check in the pass that just started a waiter.
				continue;
			}
			// Covers a waiter stopped by its caller while its asset is still loading, so it no
			// longer blocks the queue.
			if (IsWaiting && _currentWaiter.IsStopped)
			{
				_currentWaiter.Stop();
				_currentWaiter = null;
			}
		}
	}

	public interface IResourceWaiter
	{
		bool IsStopped { get; }
		void Get(Action assetLoaded);
		void ReturnResource();
		void Stop();
	}

	private class Waiter<T> : IResourceWaiter where T : UnityEngine.Object
	{
		private Action<IResource<T>> _externalCallback;
		private Action _resourceLoadedCallback;
		private IResource<T> _currentResource;
		private GameObject _callbackOwner;
		private string _name;

		public Waiter(string name, Action<IResource<T>> externalCallback, GameObject callbackOwner)
		{
			_name = name;
			_callbackOwner = callbackOwner;
			_externalCallback = externalCallback;
		}

		public bool IsStopped { get; private set; }

		public void Get(Action resourceLoadedCallback)
		{
			_resourceLoadedCallback = resourceLoadedCallback;
			_currentResource = ResourceStorage.Instance.Get<T>(_name);
			// With no resource from the storage the loaded callback fires at once, and
			// ReturnResource then only stops the waiter.
			if (_currentResource == null)
			{
				_resourceLoadedCallback?.Invoke();
				return;
			}
			_currentResource.GetAsset(OnAssetLoaded);
		}

		public void ReturnResource()
		{
			if (_currentResource == null)
			{
				Stop();
				return;
			}
			if (_currentResource.Asset == null)
			{
				Debug.Log($"<color=lime><b>[RESOURCE AWAITER]</b></color> <color=red>Loaded resource {_currentResource.ResourceName} has NO loaded asset! Something wrong!</color>");
			}
			// Unity's GameObject comparison treats a destroyed owner as null, so with a destroyed
			// owner, or a callback with no Target such as a static method, the resource is
			// disposed instead of delivered.
			if(_externalCallback?.Target != null && _callbackOwner != null)	
				_externalCallback?.Invoke(_currentResource);
			else
				(_currentResource as IDisposable)?.Dispose();
			Stop();
		}

		public void Stop()
		{
			IsStopped = true;
			// Clearing the loaded callback means an asset that arrives after Stop does not call
			// OnLoadedHandler, whose _currentWaiter may by then be another waiter.
			_resourceLoadedCallback = null;
			_externalCallback = null;
			_callbackOwner = null;
			_name = null;
		}

		private void OnAssetLoaded(T assetSprite)
		{
			_resourceLoadedCallback?.Invoke();
			_resourceLoadedCallback = null;
		}
	}
}
