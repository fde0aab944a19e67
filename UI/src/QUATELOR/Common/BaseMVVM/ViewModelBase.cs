using Client.ModelsProviders;
using Core.ErrorHandling;
using UnityEngine;

namespace QUATELOR.Common.BaseMVVM
{
  /// <summary>
  /// The ViewModel which can be connected to <see cref="QUATELOR.Common.BaseMVVM.ViewBase{TViewModel,TParams}"/> inheritors.
  /// <para>If you want to use ViewModel, make sure to connect it to some View, because otherwise it's kind of useless.</para>
  /// </summary>
  /// <typeparam name="TParams">Params of corresponding View functions</typeparam>
  public abstract class ViewModelBase<TParams> where TParams : ViewParamsBase
  {
    /// <summary>
    /// The previously used ViewParams.
    /// </summary>
    public TParams ViewParams { get; private set; }

    /// <summary>
    /// These flags are protected fields, so derived view models can change them directly and bypass
    /// the guards below.
    /// </summary>
    protected bool IsInitialized = false;
    protected bool IsActive = false;

    /// <summary>
    /// Initialize the ViewModel.
    /// </summary>
    public void Initialize()
    {
      if (this.IsInitialized)
        return;

      this.IsInitialized = true;

      this.OnInitialized();
    }

    private bool ActivateInternal()
    {
      if (this.IsActive) return false;

      // Sources are activated before the flag is set and before subscribing, so Subscribe and
      // OnActivated can rely on live sources.
      this.ActivateSources();

      this.IsActive = true;
      Unsubscribe();
      Subscribe();

      return true;
    }

    /// <summary>
    /// Activate ViewModel.
    /// </summary>
    /// <param name="viewModelParams">ViewModel params</param>
    public void Activate(TParams viewModelParams = null)
    {
      if (!this.IsInitialized)
      {
        GameError.Silent(GameErrorType.ErrActivate, $@"Error! Trying to activate an instance of {this.GetType()} before initialization took place!");
        return;
      }

      // Null params keep the previously stored params, so reactivating without params reuses the
      // last ones.
      if (viewModelParams != null)
        this.ViewParams = viewModelParams;

      if (this.ActivateInternal())
      {
        this.OnActivated();
      }

      // Setup always follows activation. With params, OnSetup runs every time, even when the model
      // was already active; with null it does nothing.
      this.Setup(viewModelParams);
    }

    /// <summary>
    /// Setup ViewModel with ViewModel params.
    /// </summary>
    /// <param name="viewModelParams">ViewModel params</param>
    public void Setup(TParams viewModelParams)
    {
      if (viewModelParams == null)
        return;

      // Every non-null Setup replaces the stored params before OnSetup runs, so OnSetup always
      // reads the newest params.
      this.ViewParams = viewModelParams;
      this.OnSetup();
    }

    /// <summary>
    /// Deactivate ViewModel.
    /// </summary>
    public void Deactivate()
    {
      if (!this.IsActive)
        return;

      // Sources are deactivated before handlers are removed, so handlers can still fire while the
      // sources shut down.
      this.DeactivateSources();
      this.IsActive = false;
      this.Unsubscribe();

      this.OnDeactivated();
    }

    /// <summary>
    /// Deinitialize ViewModel.
    /// </summary>
    public void Deinitialize()
    {
      if (!this.IsInitialized)
        return;

      // Deinitialize does not deactivate; the owning view calls Deactivate first. A direct caller
      // must do the same or the sources stay active.
      this.IsInitialized = false;

      this.OnDeinitialized();
    }

    /// <summary>
    /// Called after the Initialize function after all other stuff happened.
    /// <para>Use if you want to do something right after the initialization happened.</para>
    /// </summary>
    protected virtual void OnInitialized() { }

    /// <summary>
    /// Called at the start of the Activate function, before any other functions on the activation stage.
    /// </summary>
    protected virtual void ActivateSources() { }

    /// <summary>
    /// Called at the start of the Deactivate function, before any other functions on the deactivation stage.
    /// </summary>
    protected virtual void DeactivateSources() { }

    /// <summary>
    /// Called after the ActivateSources function after all other stuff happened on activation stage.
    /// </summary>
    protected virtual void OnActivated() { }

    /// <summary>
    /// Called after every non-null Setup, including the one inside Activate, after ViewParams has
    /// been replaced.
    /// </summary>
    protected virtual void OnSetup() { }

    /// <summary>
    /// Called after the DeactivateSources function after all other stuff happened on deactivation stage.
    /// </summary>
    protected virtual void OnDeactivated() { }

    /// <summary>
    /// Called at the end of the Deinitialize function.
    /// <para>Use if you want to do something right after the deinitialization happened.</para>
    /// </summary>
    protected virtual void OnDeinitialized() { }

    /// <summary>
    /// Called on the activation stage after ActivateSources and before OnActivated.
    /// <para>Use if you need to initialize EventSystem handlers here (do not forget to Unsubscribe if you Subscribed).</para>
    /// </summary>
    protected virtual void Subscribe() { }

    /// <summary>
    /// Called on the deactivation stage after DeactivateSources and before OnDeactivated.
    /// <para>Use if you need to remove EventSystem handlers here.</para>
    /// </summary>
    protected virtual void Unsubscribe() { }
  }

  /// <summary>
  /// Base subscriptionViewModel class with SourceModelProvider
  /// </summary>
  /// <typeparam name="TParams">Params of corresponding View functions</typeparam>
  /// <typeparam name="TSourceModelProvider">Provider of the source models</typeparam>
  public abstract class ViewModelBase<TParams, TSourceModelProvider> : ViewModelBase<TParams> where TParams : ViewParamsBase where TSourceModelProvider : ISourceModelProvider, new()
  {
    protected TSourceModelProvider Model;

    protected ViewModelBase()
    {
      // The provider is created once per view-model instance and kept across deactivation and
      // reactivation.
      this.Model = new TSourceModelProvider();
    }

    /// <summary>
    /// Sealed so that the provider's activation is always tied to the view model's activation.
    /// </summary>
    sealed protected override void ActivateSources()
    {
      this.Model.Activate();
    }

    sealed protected override void DeactivateSources()
    {
      this.Model.Deactivate();
    }
  }

  /// <summary>
  /// Base subscriptionViewModel class without any params
  /// </summary>
  public abstract class ViewModelBase : ViewModelBase<ViewParamsBase> { }
}
