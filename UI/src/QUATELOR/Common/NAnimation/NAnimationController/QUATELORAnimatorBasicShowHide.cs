/*
 * Wraps the state switcher and animation controller on the same object, adding either if missing,
 * to give a view Show and Hide calls with OnShown and OnHidden completion events. The components
 * are looked up once, in Init on the first OnEnable, and the view starts in the Hidden state. Show
 * and Hide each subscribe a one-shot handler to the switcher's OnTransitionFinished and then
 * request the target state. The handler unsubscribes itself and raises the event that matches the
 * state reached. When animated UI is turned off globally, every transition is instant.
 */
#region using

using QUATELOR.Common.Helpers;
using QUATELOR.Common.NAnimation.Animated;
using UnityEngine;

#endregion

namespace QUATELOR.Common.NAnimation.NAnimationController
{
	[RequireComponent ( typeof ( Animator ), typeof ( AnimatedAlpha ) )]
	public class QUATELORAnimatorBasicShowHide : MonoBehaviour
	{

		#region public types & variables

		public const float ScreenShowAnimationTime = 0.2f;

		public event QUATELORAnimatorBasicShowHideEvent OnShown;
		public event QUATELORAnimatorBasicShowHideEvent OnHidden;

		/// <summary>
		/// Once Init has run, this returns the controller's state name. Before that it returns the
		/// None tag's name, so callers polling it do not touch a controller that has not been
		/// fetched yet.
		/// </summary>
		public string CurrentState
		{
			get
			{
				return ( this._initialized ) ? this._viewAnimationController.CurrentState : QUATELORAnimationClipTagType.None.ToString();
			}
		}

		#endregion

		#region public methods

		public delegate void QUATELORAnimatorBasicShowHideEvent ();

		#endregion

		#region main

		private bool _initialized;
		private QUATELORAnimationBasicStateSwitcher _viewStateSwitcher;
		private QUATELORAnimationController _viewAnimationController;

		#endregion

		#region engine methods

		/// <summary>
		/// Runs once per component lifetime, because the flag survives disable and enable, so later
		/// OnEnable calls reuse the cached components. The switcher's start state and the
		/// controller's current state are both set to Hidden, so a fresh view reads Hidden until
		/// Show is called.
		/// </summary>
		private void Init ()
		{
			if ( this._initialized ) { return; }

			this._viewStateSwitcher = this.GetComponent<QUATELORAnimationBasicStateSwitcher>() ?? this.gameObject.AddComponent<QUATELORAnimationBasicStateSwitcher>();
			this._viewStateSwitcher.StartStateName = QUATELORAnimationClipTagType.Hidden.ToString();

			this._viewAnimationController = this.GetComponent<QUATELORAnimationController>() ?? this.gameObject.AddComponent<QUATELORAnimationController>();
			this._viewAnimationController.CurrentState = "Hidden";

			this._initialized = true;
		}

		/// <summary>
		/// Called from OnDestroy. It drops any pending transition subscription and clears the flag.
		/// </summary>
		private void Deinit ()
		{
			if ( !this._initialized ) { return; }

			this._viewStateSwitcher.OnTransitionFinished -= this.OnTransitionFinishedHandler;

			this._initialized = false;
		}

		#endregion

		#region event handlers

		public void Show ( bool instant = false )
		{
			// With AnimateUI off, every show is instant whatever argument is passed.
			instant = instant || !QUATELORHelper.AnimateUI;

			// A show proceeds directly from Hidden, Shown or Show. From any other state the view
			// is first snapped hidden with an instant Hide.
			if ( this._viewAnimationController.CurrentState == QUATELORAnimationClipTagType.Hidden.ToString() || this._viewAnimationController.CurrentState == QUATELORAnimationClipTagType.Shown.ToString() || this._viewAnimationController.CurrentState == QUATELORAnimationClipTagType.Show.ToString() )
			{
				// pass
			}
			else
			{
				this.Hide( true );
			}

			// Removing before adding keeps exactly one subscription, even when Show or Hide is
			// called again before a transition finishes.
			this._viewStateSwitcher.OnTransitionFinished -= this.OnTransitionFinishedHandler;
			this._viewStateSwitcher.OnTransitionFinished += this.OnTransitionFinishedHandler;
			this._viewStateSwitcher.SwitchStateTo( QUATELORAnimationClipTagType.Shown.ToString(), instant: instant );
		}

		private void OnShownHandler ()
		{
			if ( this.OnShown != null ) { this.OnShown(); }
		}

		public void Hide ( bool instant = false )
		{
			instant = instant || !QUATELORHelper.AnimateUI;

			this._viewStateSwitcher.OnTransitionFinished -= this.OnTransitionFinishedHandler;
			this._viewStateSwitcher.OnTransitionFinished += this.OnTransitionFinishedHandler;
			this._viewStateSwitcher.SwitchStateTo( QUATELORAnimationClipTagType.Hidden.ToString(), instant: instant );
		}

		private void OnHiddenHandler ()
		{
			if ( this.OnHidden != null ) { this.OnHidden(); }
		}

		/// <summary>
		/// Unsubscribes on the first finished transition. It raises OnShown or OnHidden only when
		/// the reached state is Shown or Hidden; any other state raises nothing.
		/// </summary>
		private void OnTransitionFinishedHandler ( string state )
		{
			this._viewStateSwitcher.OnTransitionFinished -= this.OnTransitionFinishedHandler;
			if ( state == QUATELORAnimationClipTagType.Shown.ToString() )
			{
				this.OnShownHandler();
			}
			else if ( state == QUATELORAnimationClipTagType.Hidden.ToString() )
			{
				this.OnHiddenHandler();
			}
		}

		/// <summary>
		/// Both methods return their argument unchanged.
		/// </summary>
		public QUATELORAnimationClipTagType Tag ( QUATELORAnimationClipTagType tag )
		{
			return tag;
		}

		public string TagCustom ( string tag )
		{
			return tag;
		}

		#endregion

		#region engine methods

		private void Awake ()
		{

		}

		/// <summary>
		/// Init happens here rather than in Awake, so Show and Hide need the component to have been
		/// enabled at least once.
		/// </summary>
		private void OnEnable ()
		{
			this.Init();
		}

		private void Start ()
		{

		}

		private void Update ()
		{

		}

		private void OnDestroy ()
		{
			this.Deinit();
		}

		#endregion

	}
}
