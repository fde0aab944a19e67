namespace QUATELOR.Widgets.Deprecated.NTabs
{
    /// <summary>
    /// The tab widget one tab option is bound to.
    /// </summary>
    public class NTabProvider
    {
        public NAnimatedTab Tab { get; set; }
    }
}
