using QUATELOR.Screens;

namespace QUATELOR.Common.BaseMVVM
{
  /// <summary>
  /// Used for creating screen views.
  /// For standalone widget views use <see cref="StandaloneWidgetViewBase{TViewModel,TParams}"/>.
  /// </summary>
  /// <typeparam name="TViewModel">View model</typeparam>
  /// <typeparam name="TParams">Params used for view model Activate, Setup and Deactivate functions</typeparam>
  public abstract class ScreenViewBase<TViewModel, TParams> : ViewBase<TViewModel, TParams>, IScreenViewBase<TParams>
        where TViewModel : ViewModelBase<TParams>, new()
        where TParams : AbstractScreenParameters
  {
    private QUATELORScreen _screen;
    /// <summary>
    /// The component is looked up once, on first use, and then cached; if the screen object lacks
    /// an QUATELORScreen, every call repeats the lookup and Back fails.
    /// </summary>
    private QUATELORScreen Screen => this._screen ?? (this._screen = this.GetComponent<QUATELORScreen>());

    protected void Back() => Screen.Back();

    /// <summary>
    /// The interface members are implemented explicitly, so callers holding the interface reach the
    /// same lifecycle as the public methods, with the same guards.
    /// </summary>
    void IScreenViewBase<TParams>.Activate(TParams parameters, bool immediately) => Activate(parameters, immediately);

    void IScreenViewBase<TParams>.Deactivate(bool immediately) => Deactivate(immediately);

    void IScreenViewBase<TParams>.Initialize() => Initialize();

    void IScreenViewBase<TParams>.Deinitialize() => Deinitialize();
  }
}
