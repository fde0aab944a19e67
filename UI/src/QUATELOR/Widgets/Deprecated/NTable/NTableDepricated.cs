namespace QUATELOR.Widgets.Deprecated
{
    /// <summary>
    /// The old table widget, kept for the prefabs that still use it; it lays out like a UITable.
    /// </summary>
    public class NTableDepricated : UITable
    {
    }
}
