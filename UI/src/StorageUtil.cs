using UnityEngine;

public class StorageUtil
{
    private const int ExceptionStorageSize = 100;
    public static long GetTotalStorageMB()
    {
#if UNITY_EDITOR
        return 1024; // 1Gb
#else
        if (Application.platform == RuntimePlatform.Android)
        {
            return AndroidStorage.TotalStorageMB();
        }
        return 1024; // 1Gb
#endif
    }

    public static long GetAvailableStorageMB()
    {
#if UNITY_EDITOR
        return 1024; // 1Gb
#else
        if (Application.platform == RuntimePlatform.Android)
        {
            return AndroidStorage.AvailableStorageMB();
        }
        return 1024; // 1Gb

#endif
    }
}
