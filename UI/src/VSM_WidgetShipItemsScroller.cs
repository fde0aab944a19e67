/// <summary>
/// One manager choosing the default workshop scroll size or the single-selector size.
/// </summary>
public static class VSM_WidgetShipItemsScroller
{
    public enum Managers
    {
        WorkshopScrollViewSize
    }

    public enum WorkshopScrollViewSize
    {
        Default,
        WithSingleSelector
    }
}
