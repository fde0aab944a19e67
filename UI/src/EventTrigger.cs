/*
 * Simple callback lists for zero to four arguments. Subscribe appends, and duplicates are kept, so
 * a callback added twice runs twice. Del removes one matching entry, and Publish calls the
 * callbacks in the order they were added, skipping null ones.
 */
using System;
using System.Collections.Generic;

public class EventTrigger
{
	private readonly List<Action> _callbacks = new List<Action>();

	/// <summary>
	/// Null is accepted here, and Publish skips it.
	/// </summary>
	public void Subscribe(Action callback)
	{
		_callbacks.Add(callback);
	}

	/// <summary>
	/// Removes only the first equal delegate and does nothing when the callback is absent.
	/// </summary>
	public void Del(Action callback)
	{
		_callbacks.Remove(callback);
	}

	public void Publish()
	{
		// Count is read again on each pass, so a callback added during Publish runs in the same
		// pass. A removal during Publish shifts the indexes and can skip the next callback.
		for (int i = 0; i < _callbacks.Count; i++)
		{
			var action = _callbacks[i];
			if (action != null)
			{
				action();
			}
		}
	}

	/// <summary>
	/// Calling this during Publish ends the loop after the current callback, because Count drops to
	/// zero.
	/// </summary>
	public void Clear()
	{
		_callbacks.Clear();
	}
}

/// <summary>
/// Same behaviour as the plain trigger, passing one value to each callback.
/// </summary>
public class EventTrigger<T1>
{
    readonly List<Action<T1>> _callbacks = new List<Action<T1>>();

    public void Subscribe(Action<T1> callback)
    {
        _callbacks.Add(callback);
    }

    public void Del(Action<T1> callback)
    {
        _callbacks.Remove(callback);
    }

    public void Publish(T1 eventData)
    {
	    for (int i = 0; i < _callbacks.Count; i++)
	    {
		    Action<T1> action = _callbacks[i];
		    if (action != null)
		    {
			    action(eventData);
		    }
	    }
    }

    public void Clear()
    {
        _callbacks.Clear();
    }
}

/// <summary>
/// Same behaviour as the plain trigger, passing two values to each callback.
/// </summary>
public class EventTrigger<T1, T2>
{
    readonly List<Action<T1, T2>> _callbacks = new List<Action<T1, T2>>();

    public void Subscribe(Action<T1, T2> callback)
    {
        _callbacks.Add(callback);
    }

    public void Del(Action<T1, T2> callback)
    {
        _callbacks.Remove(callback);
    }

    public void Publish(T1 eventDataT1, T2 eventDataT2)
    {
        for (int i = 0; i < _callbacks.Count; i++)
        {
            Action<T1, T2> action = _callbacks[i];
            if (action != null)
            {
                action(eventDataT1, eventDataT2);
            }
        }
    }

    public void Clear()
    {
        _callbacks.Clear();
    }
}

/// <summary>
/// Same behaviour as the plain trigger, passing three values to each callback.
/// </summary>
public class EventTrigger<T1, T2, T3>
{
    readonly List<Action<T1, T2, T3>> _callbacks = new List<Action<T1, T2, T3>>();

    public void Subscribe(Action<T1, T2, T3> callback)
    {
        _callbacks.Add(callback);
    }

    public void Del(Action<T1, T2, T3> callback)
    {
        _callbacks.Remove(callback);
    }

    public void Publish(T1 eventDataT1, T2 eventDataT2, T3 eventDataT3)
    {
        for (int i = 0; i < _callbacks.Count; i++)
        {
            Action<T1, T2, T3> action = _callbacks[i];
            if (action != null)
            {
                action(eventDataT1, eventDataT2, eventDataT3);
            }
        }
    }

    public void Clear()
    {
        _callbacks.Clear();
    }
}

/// <summary>
/// Same behaviour as the plain trigger, passing four values to each callback.
/// </summary>
public class EventTrigger<T1, T2, T3, T4>
{
    readonly List<Action<T1, T2, T3, T4>> _callbacks = new List<Action<T1, T2, T3, T4>>();

    public void Subscribe(Action<T1, T2, T3, T4> callback)
    {
        _callbacks.Add(callback);
    }

    public void Del(Action<T1, T2, T3, T4> callback)
    {
        _callbacks.Remove(callback);
    }

    public void Publish(T1 eventDataT1, T2 eventDataT2, T3 eventDataT3, T4 eventDataT4)
    {
        for (int i = 0; i < _callbacks.Count; i++)
        {
            Action<T1, T2, T3, T4> action = _callbacks[i];
            if (action != null)
            {
                action(eventDataT1, eventDataT2, eventDataT3, eventDataT4);
            }
        }
    }

    public void Clear()
    {
        _callbacks.Clear();
    }
}
