using UnityEngine;

/// <summary>
/// Asks the camera for the real-time blur while enabled. The camera drops its receivers when it
/// rebuilds its textures, so an enabled receiver registers again after each rebuild.
/// </summary>
public class CameraRenderBlurReceiver : MonoBehaviour
{
    private void OnEnable()
    {
        CameraRenderBehavior camera = CameraRenderBehavior.Instance;
        if (camera == null)
        {
            return;
        }

        camera.OnMaterialsRefresh += Register;
        Register();
    }

    private void OnDisable()
    {
        CameraRenderBehavior camera = CameraRenderBehavior.Instance;
        if (camera == null)
        {
            return;
        }

        camera.OnMaterialsRefresh -= Register;
        camera.RemoveBlurReceiver(this);
    }

    private void Register()
    {
        CameraRenderBehavior camera = CameraRenderBehavior.Instance;
        if (!camera.BlurReceivers.Contains(this))
        {
            camera.AddBlurReceiver(this);
        }
    }
}
