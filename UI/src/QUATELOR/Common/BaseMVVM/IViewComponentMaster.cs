namespace QUATELOR.Common.BaseMVVM
{
    /// <summary>
    /// A view that owns ViewComponents; each component receives its master on Initialize and casts it to the
    /// master interface it needs.
    /// </summary>
    public interface IViewComponentMaster
    {
    }
}
