/*
 * Generic pool of IPoolable components created from a Resources path. The Get coroutine loads and
 * instantiates one object only when none is free, and First returns the first unused entry or
 * default. Release calls Release on every entry. Clear also unsubscribes each entry, destroys its
 * GameObject, or the object itself when it is not a Component, and empties the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public sealed class Pool<T> where T : IPoolable
{
    private List<T> _poolableObjects;
    private ResourceRequest _asyncRequest;

    public Pool()
    {
        _poolableObjects = new List<T>();
    }

    public void Release()
    {
        _poolableObjects.ForEach(poolable => { poolable.Release(); });
    }

    public void Clear()
    {
        Release();

        for (int i = 0; i < _poolableObjects.Count; i++)
        {
            _poolableObjects[i].StateChanged -= OnStateChanged;
            Component component = _poolableObjects[i] as Component;
            Object.Destroy(component != null ? component.gameObject : _poolableObjects[i] as Object);
        }

        _poolableObjects.Clear();
    }

    public T First()
    {
        return _poolableObjects.FirstOrDefault(poolable => !poolable.IsUsed);
    }


    public IEnumerator Get(string path)
    {
        if (First() != null)
        {
            yield break;
        }

        _asyncRequest = Resources.LoadAsync(path);
        // Yielding the ResourceRequest suspends the coroutine until the asynchronous load
        // completes.
        yield return _asyncRequest;
        Instantiate(_asyncRequest.asset);
    }


    private void Instantiate(UnityEngine.Object source)
    {
        // The loaded asset is expected to be a GameObject prefab carrying a T component.
        GameObject go = Object.Instantiate(source) as GameObject;
        T poolable = go.GetComponent<T>();
        // Released at once so the new object counts as free for First.
        poolable.Release();

        poolable.StateChanged += OnStateChanged;

        _poolableObjects.Add(poolable);
    }

    private void OnStateChanged()
    {
    }
}
