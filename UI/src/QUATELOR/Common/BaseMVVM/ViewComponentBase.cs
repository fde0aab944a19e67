using Core.ErrorHandling;
using UnityEngine;

namespace QUATELOR.Common.BaseMVVM
{
  /// <summary>
  /// Used for ViewComponents of <see cref="ViewBase{TViewModel,TParams}"/> and inheritors.
  /// </summary>
  /// <typeparam name="IView">Type of the View the component is attached to</typeparam>
  public abstract class ViewComponentBase<IView> : ViewComponentBase where IView : IViewComponentMaster
  {
    protected IView View;

    /// <summary>
    /// Sealed so that every component stores its view through this cast, which checks the master
    /// type on initialization.
    /// </summary>
    protected sealed override void SetView(IViewComponentMaster view)
    {
      try
      {
        this.View = (IView)view;
      }
      catch (System.Exception e)
      {
        // A master of the wrong type fails here with both type names. A null master casts without
        // error, leaving View null.
        throw new System.Exception($@"ViewComponent initialization exception! Expected {typeof(IView)} but got {view.GetType()}", e);
      }
    }
  }

  /// <summary>
  /// Used for ViewComponents of <see cref="ViewBase{TViewModel,TParams}"/> and inheritors.
  /// </summary>
  public abstract class ViewComponentBase : MonoBehaviour
  {
    /// <summary>
    /// If the ViewComponent is initialized (for example when loaded into the scene or deinitialized).
    /// <para>Should be checked while deciding if it need to reinitialize the ViewComponent.</para>
    /// </summary>
    public bool IsInitialized { get; private set; }

    /// <summary>
    /// If the ViewComponent is active and processing data, reacting to user input, etc.
    /// <para>Can be used while deciding if it is necessary to activate the ViewComponent again.</para>
    /// </summary>
    public bool IsActive { get; private set; }

    public void Initialize(IViewComponentMaster viewComponentMaster)
    {
      if (this.IsInitialized)
        return;

      // The view is assigned before the flag and OnInitialized, so OnInitialized can use View. If
      // the cast throws, the component stays uninitialized.
      this.SetView(viewComponentMaster);

      this.IsInitialized = true;

      this.OnInitialized();
    }

    public void Activate(bool instantly)
    {
      if (!this.IsInitialized)
      {
        GameError.Silent(GameErrorType.ErrActivate, $@"Error! Trying to activate an instance of {this.GetType()} before initialization took place!");
        return;
      }

      // Unlike the view, a repeated Activate restarts the component: it deactivates instantly,
      // then runs the whole activation again, including OnActivated.
      if (this.IsActive)
      {
        Deactivate(true);
      }

      this.IsActive = true;
      this.Unsubscribe();
      this.Subscribe();

      this.OnActivated(instantly);
    }

    public void Deactivate(bool instantly)
    {
      if (!this.IsActive)
        return;

      // The flag is cleared before the handlers and OnDeactivated run, so a nested Deactivate call
      // returns early.
      this.IsActive = false;
      this.Unsubscribe();
      this.OnDeactivated(instantly);
    }

    public void Deinitialize()
    {
      if (!this.IsInitialized)
        return;

      // Deinitialize does not deactivate the component; the owning view deactivates its components
      // before calling this.
      this.IsInitialized = false;
      this.OnDeinitialized();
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
    protected virtual void OnActivated(bool immediately) { }

    /// <summary>
    /// Called at the end of the Deactivate stage.
    /// <para>Use if you need to do some processing on the deactivation stage after everything happened.</para>
    /// </summary>
    protected virtual void OnDeactivated(bool immediately) { }

    /// <summary>
    /// Called at the end of the Deinitialize function.
    /// <para>Use if you want to do something when the deinitialization happened.</para>
    /// </summary>
    protected virtual void OnDeinitialized() { }

    /// <summary>
    /// Called on the activation stage, before OnActivated.
    /// <para>Use if you need to initialize EventSystem handlers here (do not forget to Unsubscribe if you Subscribed).</para>
    /// </summary>
    protected virtual void Subscribe() { }

    /// <summary>
    /// Called on the deactivation stage, before OnDeactivated.
    /// <para>Use if you need to remove EventSystem handlers here.</para>
    /// </summary>
    protected virtual void Unsubscribe() { }

    /// <summary>
    /// The default does nothing, so a component derived straight from the non-generic base never
    /// stores its master.
    /// </summary>
    protected virtual void SetView(IViewComponentMaster view) { }
  }
}
