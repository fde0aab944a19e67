/// <summary>
/// A widget that holds the camera's blurred UI snapshot; the scene camera resets only after the
/// last holder releases it.
/// </summary>
public interface IBlurSnapshotUtilizer
{
}
