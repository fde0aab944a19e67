using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene fog of the base view. Init takes the fog the scene is set up with and turns it off;
/// Activate turns it back on for a camera (the base view's), Deactivate turns it off when no
/// camera needs it any more. A forced call switches the fog whatever the other cameras want.
/// </summary>
public static class MainFog
{
    private static readonly HashSet<Camera> Cameras = new HashSet<Camera>();
    private static bool _sceneFog;

    public static void Init()
    {
        _sceneFog = RenderSettings.fog;
        Cameras.Clear();
        RenderSettings.fog = false;
    }

    public static void Activate(Camera camera, bool force = false)
    {
        if (camera != null)
        {
            Cameras.Add(camera);
        }

        if (force || Cameras.Count > 0)
        {
            RenderSettings.fog = _sceneFog || force;
        }
    }

    public static void Deactivate(Camera camera, bool force = false)
    {
        if (camera != null)
        {
            Cameras.Remove(camera);
        }

        Cameras.RemoveWhere(c => c == null);
        if (force || Cameras.Count == 0)
        {
            RenderSettings.fog = false;
        }
    }
}
