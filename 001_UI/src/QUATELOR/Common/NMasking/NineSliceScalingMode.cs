namespace QUATELOR.Common.NMasking
{
    /// <summary>
    /// How nine-slice masks scale. NoScale leaves the image untouched. Point and Bilinear choose
    /// the filtering used.
    /// </summary>
    public enum NineSliceScalingMode
    {
        NoScale,
        RescaleAndCopyCorners,
        Point,
        Bilinear
    }
}
