namespace QUATELOR.Common.NMasking
{
    /// <summary>
    /// How nine-slice masks scale. HardCutToCenter leaves the image untouched. Point and Bilinear choose
    /// the filtering used.
    /// </summary>
    public enum NineSliceScalingMode
    {
        HardCutToCenter,
        RescaleAndCopyCorners,
        Point,
        Bilinear
    }
}
