/*
 * Serves visual-effect requests one at a time: PlayFX records a request, TryGetFx passes it to
 * FXStorage only when none is pending, and OnFxReceived parents the effect under the root, runs
 * the caller's init action, plays it and then starts the next request.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SA.Shared.Logic.Utilities;

public sealed class FXManager
{
    private FXStorage _storage;
    private Transform _root;
    /// <summary>
    /// A stack, so the newest waiting request goes next: if B and C arrive while A is loading, C is
    /// served before B.
    /// </summary>
    private Stack<FXRequest> _requests;
    /// <summary>
    /// Non-null while a request is waiting for its effect.
    /// </summary>
    private FXRequest _currentRequest;

    public FXManager(string path, Transform root)
    {
        _storage = new FXStorage(path);
        _requests = new Stack<FXRequest>();
        _root = root;
    }

    public void PlayFX(VisualEffectType type, Action<IVisualEffect> externalInitAction)
    {
        _requests.Push(new FXRequest { Type = type, ExternalEffectInitAction = externalInitAction });
        TryGetFx();
    }

    public void Release()
    {
        _storage.Release();
    }

    public void Clear()
    {
        _storage.Clear();
    }

    private void TryGetFx()
    {
        if (_requests.Count == 0 || _currentRequest != null) return;

        _currentRequest = _requests.Pop();
        _storage.RequestFX(_currentRequest.Type, OnFxReceived);
    }

    private void OnFxReceived(IVisualEffect effect)
    {
        SetRoot(effect);
        _currentRequest.ExternalEffectInitAction.SafeInvoke(effect);
        _currentRequest = null;
        effect.Play();

        if (_requests.Count == 0) return;
        TryGetFx();
    }

    private void SetRoot(IVisualEffect effect)
    {
        effect.Context.transform.parent = _root;
    }
}

internal class FXRequest
{
    public VisualEffectType Type { get; set; }
    public Action<IVisualEffect> ExternalEffectInitAction;
}
