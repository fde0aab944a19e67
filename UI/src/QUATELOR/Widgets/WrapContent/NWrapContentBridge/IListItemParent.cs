namespace QUATELOR.Widgets.WrapContent.NWrapContentBridge
{
    /// <summary>
    /// The owner of a wrapped list, handed to every list item on Activate; items cast it to the owner they expect.
    /// </summary>
    public interface IListItemParent
    {
    }
}
