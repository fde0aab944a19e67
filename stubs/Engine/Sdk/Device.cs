// Stand-in for the Android storage plugin (AndroidStorage) that StorageUtil calls on Android devices.
// The host has no Android device: it answers with the size of the drive that holds the application's data.
using System.IO;

public static class AndroidStorage
{
    public static long TotalStorageMB()
    {
        DriveInfo drive = DataDrive();
        return drive != null ? drive.TotalSize / (1024 * 1024) : 0;
    }

    public static long AvailableStorageMB()
    {
        DriveInfo drive = DataDrive();
        return drive != null ? drive.AvailableFreeSpace / (1024 * 1024) : 0;
    }

    private static DriveInfo DataDrive()
    {
        try
        {
            string root = Path.GetPathRoot(Path.GetFullPath(UnityEngine.Application.persistentDataPath));
            return string.IsNullOrEmpty(root) ? null : new DriveInfo(root);
        }
        catch (System.Exception)
        {
            return null;
        }
    }
}
