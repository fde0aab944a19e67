/*
 * Caches avatar textures by URL, with each distinct URL downloaded once. GetAvatar either answers
 * from a finished entry, queues the callback on a pending one, or creates an entry and starts
 * LoadAvatar as a coroutine. When the download finishes, LoadAvatar fills every entry with that
 * URL and calls its queued callbacks. After each request, CheckMaxCount keeps the cache at 40
 * entries or fewer by evicting the least requested entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Core;
using UnityEngine;

[Serializable]
public class AvatarLoader
{
    private static readonly int maxTexturesInCache = 40;

    private List<AvatarData> facebookAvatars = new List<AvatarData>();

    public void GetAvatar(string url, Action<Texture2D> callback)
    {
        AvatarData data = null;
        // The loop does not break, so if several entries share the URL, the last one found is
        // used.
        foreach (var item in facebookAvatars)
        {
            if (item.url == url)
            {
                data = item;
            }
        }
        if (data != null)
        {
            if (data.isDone)
            {
                callback(data.texture);
            }
            else
            {
                data.callbacks.Add(callback);

            }
            // Only repeat requests are counted, so a new entry starts at zero.
            data.countRequest++;
        }
        else
        {
            data = new AvatarData {
                url = url,
                processor = MainApplication.Instance.CoroutineManager.StartCoroutine(this, LoadAvatar(url), null)
            };
            data.callbacks.Add(callback);
            facebookAvatars.Add(data);
        }      
        // Runs after the new entry is added, so that entry, with a count of zero, can be the one
        // evicted.
        CheckMaxCount();
    }

    private void CheckMaxCount()
    {
        // The count can rise by at most one per call, so removing a single entry is enough. With
        // 41 entries, the one with the lowest countRequest is destroyed, leaving 40. List.Sort is
        // not stable, so which of several tied entries goes first is not fixed.
        if (facebookAvatars.Count > maxTexturesInCache)
        {
            facebookAvatars.Sort((a, b) => a.countRequest.CompareTo(b.countRequest));
            facebookAvatars[0].Destroy();
            facebookAvatars.RemoveAt(0);
        }
    }

    IEnumerator LoadAvatar(string url)
    {
        WWW www = new WWW(url);
        // Polls once per frame until the request finishes.
        while (!www.isDone)
        {
            yield return null;
        }
        if (!string.IsNullOrEmpty(www.error))
        {
            // Walks backwards so that RemoveAt does not shift unvisited items. Queued callbacks
            // for a failed URL are dropped without being called.
            for (int i = facebookAvatars.Count - 1; i >= 0 ; i--)
            {
                if (facebookAvatars[i].url == url)
                {
                    facebookAvatars.RemoveAt(i);
                }
            }
            yield break;
        }
        Texture2D cachedTexture = www.texture;
        cachedTexture.name = url;
        foreach (var item in facebookAvatars)
        {
            if (item.url == url)
            {
                item.isDone = true;
                item.texture = cachedTexture;
                // Cleared so that a later Destroy does not try to stop a coroutine that has
                // already ended.
                item.processor = null;
                foreach (var callback in item.callbacks)
                {
                    callback(cachedTexture);
                }
                item.callbacks.Clear();
            }
        }
        www.Dispose();
    }
}
