/*
 * Keeps one pool of visual effects per effect type, created on the first request for that type,
 * and fetches effects through coroutines run by the application's coroutine manager. Each
 * coroutine waits on the pool, takes its first effect, sets its type, calls Use and hands it to
 * the callback. Release and Clear stop every pending coroutine, so those callbacks never run, and
 * then release or clear each pool.
 */
using AtlasCooker.Core;
using PelteLix.UnityCore.CoroutineSystem;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FXStorage
{
    private Dictionary<VisualEffectType, Pool<VisualEffect>> _storage;
    private string _sourcesPath;
    /// <summary>
    /// Every started coroutine is recorded here; entries are removed only by Release or Clear.
    /// </summary>
    private List<ICoroutineProcessor> _waitProcessors;

    public FXStorage(string sourcesPath)
    {
        _sourcesPath = sourcesPath;
        _storage = new Dictionary<VisualEffectType, Pool<VisualEffect>>();
        _waitProcessors = new List<ICoroutineProcessor>();
    }

    public void RequestFX(VisualEffectType type, Action<IVisualEffect> requestCallback)
    {
        var pool = GetPool(type);

        ICoroutineProcessorPausable processor = Core.MainApplication.Instance.CoroutineManager.StartCoroutine(this, WaitRequestComplete(pool, type, requestCallback), null);
        _waitProcessors.Add(processor);
    }

    public void Release()
    {
        _waitProcessors.ForEach(processor => {
            processor.Stop();
        });
        _waitProcessors.Clear();

        _storage.Values.ForEach(pool =>
        {
            pool.Release();
        });
    }

    public void Clear()
    {
        _waitProcessors.ForEach(processor => {
            processor.Stop();
        });
        _waitProcessors.Clear();

        _storage.Values.ForEach(pool =>
        {
            pool.Clear();
        });
    }

    private IEnumerator WaitRequestComplete(Pool<VisualEffect> pool, VisualEffectType type, Action<IVisualEffect> requestCallback)
    {
        // The asset key is the source path followed by the enum value's name.
        yield return pool.Get(_sourcesPath + type);

        VisualEffect fx = pool.First();

        fx.Type = type;
        fx.Use();
        requestCallback(fx);
    }

    private Pool<VisualEffect> GetPool(VisualEffectType type)
    {
        if (!_storage.ContainsKey(type))
            _storage.Add(type, new Pool<VisualEffect>());

        return _storage[type];
    }
}
