using UI.NStandalones;

namespace QUATELOR.Common.BaseMVVM
{
  /// <summary>
  /// Used for creating standalone widget views.
  /// For screen views use <see cref="ScreenViewBase{T,TParams}"/>.
  /// </summary>
  /// <typeparam name="TViewModel">View model</typeparam>
  /// <typeparam name="TParams">Params used for view model Activate, Setup and Deactivate functions</typeparam>
  public abstract class StandaloneWidgetViewBase<TViewModel, TParams> : ViewBase<TViewModel, TParams>, IStandaloneWidgetViewBase<TParams>
        where TViewModel : ViewModelBase<TParams>, new()
        where TParams : StandaloneWidgetParams
  {
    /// <summary>
    /// The explicit interface members forward to the ViewBase lifecycle, so the initialize and
    /// active guards apply the same way through the interface.
    /// </summary>
    void IStandaloneWidgetViewBase<TParams>.Activate(TParams parameters, bool immediately) => Activate(parameters, immediately);

    void IStandaloneWidgetViewBase<TParams>.Deactivate(bool immediately) => Deactivate(immediately);

    void IStandaloneWidgetViewBase<TParams>.Initialize() => Initialize();

    void IStandaloneWidgetViewBase<TParams>.Deinitialize() => Deinitialize();
  }
}
