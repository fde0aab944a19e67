using System;
using UnityEngine;

/// <summary>
/// The base of the pooled visual effects (FXStorage): Use takes the effect out of its pool and
/// shows it, Release hides it and gives it back; Play and Stop run the effect itself.
/// </summary>
public abstract class VisualEffect : MonoBehaviour, IVisualEffect, IPoolable
{
    public event Action StateChanged;

    public VisualEffect Context
    {
        get { return this; }
    }

    public VisualEffectType Type { get; set; }

    public bool IsUsed { get; set; }

    public virtual void Play()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }

    public virtual void Stop()
    {
    }

    public void Use()
    {
        IsUsed = true;
        gameObject.SetActive(true);
        RaiseStateChanged();
    }

    public void Release()
    {
        Stop();
        IsUsed = false;
        gameObject.SetActive(false);
        RaiseStateChanged();
    }

    private void RaiseStateChanged()
    {
        var handler = StateChanged;
        if (handler != null)
        {
            handler();
        }
    }
}
