/// <summary>
/// Four managers for a warp beacon list item, covering warp state and main state, each with an
/// Instant variant. Every Instant enum repeats its base enum's members in the same order.
/// </summary>
public static class VSM_TwcWarpBeaconListItemContent
{
    public enum Managers
    {
        VSM_TwcWarpBeaconListItemContentWarpState,
        VSM_TwcWarpBeaconListItemContentMainState,

        VSM_TwcWarpBeaconListItemContentWarpStateInstant,
        VSM_TwcWarpBeaconListItemContentMainStateInstant

    }

    /// <summary>
    /// Normal is 0, PremiumLocked 1 and PremiumUnlocked 2 in both main-state enums, so casting a
    /// value between them keeps the same member.
    /// </summary>
    public enum VSM_TwcWarpBeaconListItemContentMainState
    {
        Normal,
        PremiumLocked,
        PremiumUnlocked
    }

    public enum VSM_TwcWarpBeaconListItemContentMainStateInstant
    {
        Normal,
        PremiumLocked,
        PremiumUnlocked
    }

    public enum VSM_TwcWarpBeaconListItemContentWarpState
    {
        /// <summary>
        /// NotWarped is 0, PartiallyWarped 1 and FullyWarped 2 in both warp-state enums, matching
        /// member for member.
        /// </summary>
        NotWarped,
        PartiallyWarped,
        FullyWarped
    }

    public enum VSM_TwcWarpBeaconListItemContentWarpStateInstant
    {
        NotWarped,
        PartiallyWarped,
        FullyWarped
    }
}

/// <summary>
/// A cell variant with only a main state and its Instant twin, both using the same three values, 0
/// to 2.
/// </summary>
public static class VSM_TwcWarpBeaconListItemCell
{
    public enum Managers
    {
        VSM_TwcWarpBeaconListItemCellMainState,

        VSM_TwcWarpBeaconListItemCellMainStateInstant,
    }

    public enum VSM_TwcWarpBeaconListItemCellMainState
    {
        Normal,
        PremiumLocked,
        PremiumUnlocked
    }

    public enum VSM_TwcWarpBeaconListItemCellMainStateInstant
    {
        Normal,
        PremiumLocked,
        PremiumUnlocked
    }
}
