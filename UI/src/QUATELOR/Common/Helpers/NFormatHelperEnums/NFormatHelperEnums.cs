/*
 * Groups the number and time formatting option enums inside a static class, so callers name them
 * as NFormatHelperEnums.ValueFormatLong and so on.
 */
namespace QUATELOR.Common.Helpers
{
    public static class NFormatHelperEnums
    {
    /// <summary>
    /// Members run 0 to 4 from Any to T, in order.
    /// </summary>
    public enum NumberShorting
    {
        Any,
        K,
        M,
        B,
        T,
    }

    /// <summary>
    /// Values do not follow declaration order: DefaultWithSign is 10 and DivideWithCommas is 1,
    /// while 4 and 9 are unused.
    /// </summary>
    public enum ValueFormatDouble
    {
        Default,
        DefaultWithSign = 10,
        DivideWithCommas = 1,
        Reduct,
        Percent,
        ReductM = 5,
        ReductB,
        ReductT,
        ReductResources,
        VolumeUnit = 11,
        PercentWithSign,
    }

    /// <summary>
    /// Matches ValueFormatDouble only up to ReductT. ReductResources is 13 here but 8 there, and 8
    /// here is Power, so an integer cast between the two enums changes meaning.
    /// </summary>
    public enum ValueFormatLong
    {
        Default,
        DefaultWithSign       = 10,
        DivideWithCommas = 1,
        Reduct,
        Percent,
        ReductM = 5,
        ReductB,
        ReductT,
        PercentWithSign = 12,
        Power = 8,
        Full = 11,
        ReductResources = 13,
    }
    
    /// <summary>
    /// Values run 0 to 7 in order, with Max last.
    /// </summary>
    public enum ValueFormatTime
    {
        Default,
        Process,
        ProcessWithZeroDays,
        UpToSeconds,
        UpToMinutes,
        UpToHours,
        UpToDays,
        Max
    }
    }
}
