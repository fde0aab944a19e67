namespace QUATELOR.Common.BaseMVVM
{
    /// <summary>
    /// The standalone widget view lifecycle as the MVVM standalone widgets drive it; see
    /// <see cref="StandaloneWidgetViewBase{TViewModel,TParams}"/>.
    /// </summary>
    public interface IStandaloneWidgetViewBase<TParams>
    {
        void Initialize();
        void Deinitialize();
        void Activate(TParams parameters, bool immediately);
        void Deactivate(bool immediately);
    }
}
