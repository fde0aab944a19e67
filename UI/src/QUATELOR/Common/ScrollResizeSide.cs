namespace QUATELOR.Common
{
    /// <summary>
    /// The side of the panel a <see cref="NScrollResizer"/> moves when the scroll view is resized horizontally.
    /// </summary>
    public enum HorizontalScrollResizeSide
    {
        NONE,
        LEFT,
        RIGHT
    }

    /// <summary>
    /// The side of the panel a <see cref="NScrollResizer"/> moves when the scroll view is resized vertically.
    /// </summary>
    public enum VerticalScrollResizeSide
    {
        NONE,
        TOP,
        BOTTOM
    }
}
