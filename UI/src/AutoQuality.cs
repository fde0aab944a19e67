using UnityEngine;

/// <summary>
/// Picks the quality level for the device: every check (memory, graphics memory, processor
/// count) gives the highest level the device meets, and the lowest of them is used.
/// </summary>
public class AutoQuality : MonoBehaviour
{
    /// <summary>
    /// Minimum system memory (MB) for each quality level, from the lowest level up.
    /// </summary>
    [SerializeField] private int[] _systemMemoryMb = { 0, 1024, 2048, 3072, 4096, 6144 };

    /// <summary>
    /// Minimum graphics memory (MB) for each quality level.
    /// </summary>
    [SerializeField] private int[] _graphicsMemoryMb = { 0, 256, 512, 1024, 2048, 3072 };

    /// <summary>
    /// Minimum processor count for each quality level.
    /// </summary>
    [SerializeField] private int[] _processorCount = { 0, 2, 4, 4, 6, 8 };

    public int SelectedLevel { get; private set; }

    public void runAll()
    {
        var levels = QualitySettings.names.Length;
        var level = levels - 1;
        level = Mathf.Min(level, HighestMet(_systemMemoryMb, SystemInfo.systemMemorySize));
        level = Mathf.Min(level, HighestMet(_graphicsMemoryMb, SystemInfo.graphicsMemorySize));
        level = Mathf.Min(level, HighestMet(_processorCount, SystemInfo.processorCount));
        SelectedLevel = Mathf.Max(0, level);
        QualitySettings.SetQualityLevel(SelectedLevel, true);
    }

    private static int HighestMet(int[] thresholds, int value)
    {
        var level = 0;
        for (var i = 0; i < thresholds.Length; i++)
        {
            if (value >= thresholds[i])
            {
                level = i;
            }
        }

        return level;
    }
}
