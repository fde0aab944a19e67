/*
 * Holds one avatar cache entry for AvatarLoader: the URL, the callbacks still waiting for the
 * texture, the loaded texture, a request counter, a done flag and the coroutine doing the
 * download. AvatarLoader creates each entry, marks it done once the download succeeds, and calls
 * Destroy when it evicts the entry.
 */
using System;
using System.Collections.Generic;
using PelteLix.UnityCore.CoroutineSystem;
using UnityEngine;

[Serializable]
public class AvatarData : IComparable<AvatarData>
{
    public string                        url       = string.Empty;
    /// <summary>
    /// Filled only while isDone is false; after a successful load the callbacks are called once and
    /// the list is cleared.
    /// </summary>
    public List<Action<Texture2D>>       callbacks = new List<Action<Texture2D>>();
    public Texture2D                     texture;
    public int                           countRequest;
    public bool                          isDone;
    public ICoroutineProcessor           processor;

    /// <summary>
    /// Orders by descending request count, so after Sort the most requested entry sits at index 0.
    /// </summary>
    public int CompareTo(AvatarData target)
    {
        return target.countRequest.CompareTo(this.countRequest);
    }

    /// <summary>
    /// Stops the download if it is still tracked, then destroys the texture, which is still null if
    /// loading never finished.
    /// </summary>
    public void Destroy()
    {
        if (processor != null) {
            processor.Stop();
        }
        UnityEngine.Object.Destroy(texture);
    }
}
