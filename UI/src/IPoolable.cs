/*
 * Interface for pooled objects: Use and Release, a settable IsUsed flag, and a StateChanged event.
 */
using System;

public interface IPoolable
{
    event Action StateChanged;
    void Use();
    void Release();
    bool IsUsed { get; set; }
}
