using Core.ErrorHandling;
using UnityEngine;

namespace QUATELOR.Common.BaseMVVM
{
  /// <summary>
  /// Base class for views connected to a ViewModel and owning ViewComponents.
  /// </summary>
  /// <typeparam name="TViewModel">View model</typeparam>
  /// <typeparam name="TParams">Params used for view model Activate and Setup functions</typeparam>
  public abstract class ViewBase<TViewModel, TParams> : MonoBehaviour, IViewBase, IViewComponentMaster
        where TViewModel : ViewModelBase<TParams>, new()
        where TParams : ViewParamsBase
  {
    /// <summary>
    /// This array is filled on the first Initialize and reused by Activate, Deactivate and
    /// Deinitialize, so calling those before Initialize finds no components.
    /// </summary>
    private ViewComponentBase[] _viewComponents;

    /// <summary>
    /// If the View is initialized (for example when loaded into the scene or deinitialized).
    /// <para>Should be checked while deciding if it need to reinitialize the View.</para>
    /// </summary>
    public bool IsInitialized { get; private set; }

    /// <summary>
    /// If the View is active and processing data, reacting to user input, etc.
    /// <para>Can be used while deciding if it is necessary to activate the View again.</para>
    /// </summary>
    public bool IsActive { get; private set; }

    /// <summary>
    /// The ViewModel instance connected to the View.
    /// </summary>
    protected TViewModel ViewModel { get; private set; }

    /// <summary>
    /// The previously used ViewParams in the ViewModel.
    /// </summary>
    protected TParams ViewParams => this.ViewModel?.ViewParams;

    /// <summary>
    /// Initialize View and the default ViewModel associated with the View.
    /// </summary>
    public void Initialize() => this.Initialize(new TViewModel());

    /// <summary>
    /// Initialize View and provided ViewModel.
    /// </summary>
    /// <param name="viewModel">ViewModel to connect to the View</param>
    public void Initialize(TViewModel viewModel)
    {
      // A second Initialize is ignored, including one that passes a different view model; the
      // first view model stays connected.
      if (this.IsInitialized)
        return;

      this.ViewModel = viewModel;
      this.ViewModel.Initialize();

      // The flag is set before the components are gathered and OnInitialized runs last, so an
      // override sees the view and its components initialized and may activate the view.
      this.IsInitialized = true;

      // Only components on this same GameObject are found, not on children. Components added after
      // this point never receive lifecycle calls.
      this._viewComponents = this.GetComponents<ViewComponentBase>();

      foreach (var viewComponent in _viewComponents)
        viewComponent.Initialize(this);

      this.OnInitialized();
    }

    /// <summary>
    /// Deinitialize View and associated ViewModel.
    /// </summary>
    public void Deinitialize()
    {
      if (!this.IsInitialized)
        return;

      // The flag is cleared first, so a repeated or reentrant Deinitialize returns at once.
      // Deactivate checks only IsActive and still runs normally.
      this.IsInitialized = false;

      this.Deactivate();

      this.OnDeinitialized();

      foreach (var viewComponent in this._viewComponents)
        viewComponent.Deinitialize();

      this.ViewModel.Deinitialize();
      // Clearing the view model makes ViewParams null until the next Initialize supplies a view
      // model.
      this.ViewModel = null;
    }

    private bool ActivateInternal()
    {
      // Returns false when already active, so Activate skips OnActivated but still applies params
      // and reactivates the components.
      if (this.IsActive) return false;

      this.IsActive = true;
      // Unsubscribing before subscribing keeps handlers from being registered twice if an override
      // subscribed outside the lifecycle.
      Unsubscribe();
      Subscribe();

      return true;
    }

    /// <summary>
    /// Activate the View.
    /// </summary>
    /// <param name="viewModelParams">ViewModel params</param>
    /// <param name="instantly">Animate Activation or not</param>
    public void Activate(TParams viewModelParams = null, bool instantly = false)
    {
      if (!this.IsInitialized)
      {
        GameError.Silent(GameErrorType.ErrActivate, $@"Error! Trying to activate an instance of {this.GetType()} before initialization took place!");
        return;
      }

      // The view model is activated before the view's own flags change, so OnActivated and OnSetup
      // read the params already stored in the view model.
      this.ViewModel.Activate(viewModelParams);

      if (this.ActivateInternal())
      {
        this.OnActivated(instantly);
      }

      // OnSetup is always passed true here, marking a setup that came from activation, and runs
      // only when params were given, even if the view was already active.
      if (viewModelParams != null)
      {
        this.OnSetup(true);
      }

      // Components are reactivated on every Activate call; a component that is already active
      // deactivates itself instantly first.
      foreach (var viewComponent in _viewComponents)
        viewComponent.Activate(instantly);
    }

    protected void Setup(TParams viewModelParams, bool immediately)
    {
      // Null params are ignored entirely: neither the view model nor OnSetup is called.
      if (viewModelParams == null)
        return;

      this.ViewModel.Setup(viewModelParams);
      this.OnSetup(immediately);
    }

    /// <summary>
    /// Deactivate the View and remove active (but not initialized) connections.
    /// </summary>
    /// <param name="instantly">Animate deactivation or not</param>
    public void Deactivate(bool instantly = false)
    {
      if (!this.IsActive) return;

      // Unsubscribe runs before the view model is deactivated, so view handlers stop before the
      // view model's sources go away.
      this.Unsubscribe();
      this.ViewModel.Deactivate();
      this.IsActive = false;
      this.OnDeactivated(instantly);

      // Components are deactivated last, after OnDeactivated, in the order GetComponents returned
      // them.
      foreach (var viewComponent in this._viewComponents)
        viewComponent.Deactivate(instantly);
    }

    /// <summary>
    /// Called after the Initialize function after all other stuff happened.
    /// <para>Use if you want to do something right after the initialization happened.</para>
    /// </summary>
    protected virtual void OnInitialized() { }

    /// <summary>
    /// Called at the end of the Activate stage.
    /// <para>Use if you need to do some processing on the activation stage after everything happened.</para>
    /// </summary>
    /// <param name="instantly">Animate Activation or not</param>
    protected virtual void OnActivated(bool instantly) { }

    /// <summary>
    /// Called every time Activate is called with params or Setup is called.
    /// </summary>
    /// <param name="instantSetup">OnSetup called from Activation stage</param>
    protected virtual void OnSetup(bool instantSetup) { }

    /// <summary>
    /// Called at the end of the Deactivate stage.
    /// <para>Use if you need to do some processing on the deactivation stage after everything happened.</para>
    /// </summary>
    /// <param name="instantly">Animate deactivation or not</param>
    protected virtual void OnDeactivated(bool instantly) { }

    /// <summary>
    /// Called in the Deinitialize function after deactivation and before the ViewComponents and ViewModel are deinitialized.
    /// <para>Use if you want to do something before the deinitialization happened.</para>
    /// </summary>
    protected virtual void OnDeinitialized() { }

    /// <summary>
    /// Called on the activation stage, before OnActivated.
    /// <para>Use if you need to initialize EventSystem handlers here (do not forget to Unsubscribe if you Subscribed).</para>
    /// </summary>
    protected virtual void Subscribe() { }

    /// <summary>
    /// Called at the start of the Deactivate function, before any other functions.
    /// <para>Use if you need to remove EventSystem handlers here.</para>
    /// </summary>
    protected virtual void Unsubscribe() { }
  }

  /// <summary>
  /// Base view class without ViewParams params
  /// </summary>
  /// <typeparam name="TViewModel">View model</typeparam>
  public abstract class ViewBase<TViewModel> : ViewBase<TViewModel, ViewParamsBase>
      where TViewModel : ViewModelBase<ViewParamsBase>, new() { }
}
