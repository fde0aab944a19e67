/// <summary>
/// Five lowercase log type values; ToString on each returns the name exactly as written.
/// </summary>
public enum LogTypeEnum { item, ship, speedup, battle, twc }
