/*
 * Base MonoBehaviour for a UI screen that runs show and hide through coroutines and keeps
 * per-screen route button tables. Show stores the parameters, activates the object, lets
 * subclasses fill contents and rebuild routes, and raises OnShow; it then runs ShowCoroutine,
 * which waits on the ScreenAnimators and raises OnShown. Hide raises OnHide and runs
 * HideCoroutine, which deactivates the object and reports to QUATELORSystem. The two coroutines
 * share ShowRequest and HideRequest: each clears the other's flag, so the one started last wins
 * and the other skips its final state change.
 */
using System.Collections.Generic;
using System.Linq;
using Client.Monitors;
using Core;
using Core.Statistics;
using Core.Utilities.Other;
using DG.Tweening;
using QUATELOR.Common.NAnimation.NAnimationController;
using QUATELOR.Common.NTextureProcessing;
using QUATELOR.Navigation;
using SA.Shared.Logic.Utilities;
using UnityEngine;
using System.Collections;
using QUATELOR.Common.Helpers;


namespace QUATELOR.Screens
{
	public abstract class QUATELORScreen : GameEventsMonoBehaviourMonitor
	{
		public enum ScreenState
		{
			Showing,
			Shown,
			Hiding,
			Hidden
		}
		
		[System.Flags]
		public enum ShowType
		{
			None = 0,
			Open = 1,
			BackFromScreen = 2,
			BackFromSubscreen = 4,
			/// <summary>
			/// Combines both back flags, so a flags test against Back matches either kind of back.
			/// </summary>
			Back = BackFromScreen | BackFromSubscreen,
			BackFromScreenWithLastScreen = 8,
		}
		
		public AbstractScreenParameters ShowParameters { get; private set; }
		
		public abstract ScreenType ScreenType { get; }

		/// <summary>
		/// OnShow and OnRoutesCreated are events, while OnShown, OnHide, OnHidden and Refreshed are
		/// plain delegate fields that outside code can also assign or invoke.
		/// </summary>
		public event System.Action<QUATELORScreen> OnShow;
		public System.Action<QUATELORScreen> OnShown;
		public System.Action<QUATELORScreen> OnHide;
		public System.Action<QUATELORScreen> OnHidden;
		public event System.Action OnRoutesCreated;
		public System.Action Refreshed;

		public bool RoutesCreated { get; set; }

		[HideInInspector]
		public ScreenState State = ScreenState.Hidden;
		
		/// <summary>
		/// Reset on every Show; Back uses it as a latch.
		/// </summary>
		private bool _isBackTriggered = false;

		[SerializeField]
		public QUATELORAnimatorBasicShowHide[] ScreenAnimators;

		/// <summary>
		/// Each coroutine sets its own flag and clears the other; a coroutine whose flag is cleared
		/// stops waiting and skips its completion step.
		/// </summary>
		protected bool ShowRequest;
		protected bool HideRequest;

		public ScreenType LastScreenType { get; set; }

		/// <summary>
		/// Hide stores this, and it is invoked and then cleared at the end of HideCoroutine; a
		/// second Hide before that point overwrites it.
		/// </summary>
		private System.Action _afterHideAction;

		private readonly Dictionary<ButtonFunctionTypes, UIButton> _functionRouteButtons = new Dictionary<ButtonFunctionTypes, UIButton>();
		public Dictionary<ButtonFunctionTypes, UIButton> FunctionRouteButtons => _functionRouteButtons;

		private readonly Dictionary<ScreenWithExtraInfo, UIButton> _screenRouteButtons = new Dictionary<ScreenWithExtraInfo, UIButton>();
		public Dictionary<ScreenWithExtraInfo, UIButton> ScreenRouteButtons => _screenRouteButtons;

		public virtual void ScreenCreated()
		{
		}

		protected virtual void Awake()
		{
			// The texture and masking tables are notified whenever this screen starts hiding;
			// OnDestroy nulls OnHide, which removes these subscriptions.
			OnHide += RescaledTexturesTable.Instance.OnHideHandler;
			OnHide += MaskingMaterialsTable.Instance.OnHideHandler;

			ScreenAwake();
		}

		protected void Update()
		{
			ScreenUpdate();
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void OnDisable()
		{
		}

		protected void OnDestroy()
		{
			// Drops every handler so a destroyed screen keeps no subscriber referenced;
			// ScreenDestroy then runs through SafeInvokers.Safe.
			OnShow = null;
			OnShown = null;
			OnHide = null;
			OnHidden = null;
			OnRoutesCreated = null;
			Refreshed = null;

			Core.Utilities.Other.SafeInvokers.Safe(ScreenDestroy);
		}

		protected virtual void ScreenAwake()
		{
		}

		protected virtual void ActivateContents(AbstractScreenParameters parameters)
		{
		}

		protected virtual void ScreenShowStarted()
		{
			MainApplication.Instance.QUATELORScreenOnShow.Publish(this, ShowParameters);
			// Refreshes the scrollbars of each active child UIScrollView when a show starts.
			foreach (var scrollView in transform.GetComponentsInChildren<UIScrollView>())
			{
				scrollView.UpdateScrollbars(true);
			}
		}

		protected virtual void ScreenShowFinished()
		{
			MainApplication.Instance.QUATELORScreenOnShowEnd.Publish(this, ShowParameters);
		}

		protected virtual void ScreenUpdate()
		{
		}

		protected virtual void ScreenHideStarted()
		{
			MainApplication.Instance.QUATELORScreenOnHide.Publish(this);
		}

		protected virtual void ScreenHideFinished()
		{
		}

		protected virtual void ScreenDestroy()
		{
		}

		/// <summary>
		/// QUATELORScreenOnShow is published once a show, from ScreenShowStarted.
		/// </summary>
		public void Show(AbstractScreenParameters parameters)
		{
			Show(parameters, false, 0);
		}

		/// <summary>
		/// When sendToStatistics is true, the open is reported with the measured load time.
		/// showStartTimeS is a Time.time stamp taken by the caller, and 0 or less means no timing:
		/// a start of 10.2 with Time.time at 10.5 gives 0.3 s.
		/// </summary>
		public void Show(AbstractScreenParameters parameters, bool sendToStatistics, float showStartTimeS)
		{
			_isBackTriggered = false;
			ShowParameters = parameters;

			// The object is activated before ActivateContents so that subclass setup and the
			// coroutine run on an active object.
			gameObject.SetActive(true);

			ActivateContents(parameters);
			// Routes are rebuilt on every show, after the contents are activated.
			RefreshRouting();

			OnShow.NullCheckInvoke(this);

			float showLoadingTimeS = 0;
			if (showStartTimeS > 0)
			{
				var endLoadingTimeS = Time.time;
				showLoadingTimeS = endLoadingTimeS - showStartTimeS;
				uLogger.Log("Screen " + ScreenType + " opened in " + showLoadingTimeS + " seconds. Show type " + parameters.ShowType, uLogLevel.DEBUG);
			}

			if (sendToStatistics)
			{
				SendOpenEvent(ScreenType, showLoadingTimeS);
			}
			
			ScreenShowStarted();

			// An OnShow handler or ScreenShowStarted may deactivate the object, and a coroutine
			// can't start on an inactive object; in that case ShowCoroutine is skipped and State
			// stays as it was.
			if (gameObject.activeSelf)
				StartCoroutine(ShowCoroutine());
		}
		
		protected virtual void SendOpenEvent(ScreenType screenType, float showTime)
		{
			StatisticsHelper.SendUiAction(screenType, showTime);
		}

		public void Hide(bool isBackButtonPressed, System.Action afterHideAction = null)
		{
			// Hiding a screen that is already inactive does nothing: no events fire and
			// afterHideAction is never invoked.
			if (!gameObject.activeSelf)
				return;

			_afterHideAction = afterHideAction;

			OnHide?.Invoke(this);

			if (isBackButtonPressed)
				OnBackButtonPressed();

			ScreenHideStarted();

			StartCoroutine(HideCoroutine());

			// Routes are marked as gone as soon as the hide starts, not when HideCoroutine
			// finishes.
			RoutesCreated = false;
		}

		protected virtual IEnumerator ShowCoroutine()
		{
			ShowRequest = true;
			HideRequest = false;
			
			State = ScreenState.Showing;

			// With animators, every animator is started, and the loop polls each frame until all
			// of them report the Shown clip tag or a Hide clears ShowRequest. Without animators,
			// it waits for one end of frame.
			if (ScreenAnimators.Length > 0)
			{
				if (QUATELORHelper.AnimateUI)
				{
					yield return new WaitForEndOfFrame();
				}

				ScreenAnimators.ToList().ForEach(x => x.Show(false));

				while (ShowRequest && ScreenAnimators.Count(x => x.CurrentState != QUATELORAnimationClipTagType.Shown.ToString()) > 0)
				{
					yield return 0;
				}
			}
			else
			{
				yield return new WaitForEndOfFrame();
			}

			// When UI animation is off, the anchors of all active child UIRects are reset, except
			// when returning from a subscreen.
			if (!QUATELORHelper.AnimateUI && ShowParameters.ShowType != ShowType.BackFromSubscreen)
			{
				var screenRects = transform.GetComponentsInChildren<UIRect>();
				foreach (var rect in screenRects)
				{
					rect.ResetAndUpdateAnchors();
				}
			}

			// Only a show that no hide interrupted raises OnShown and reaches the Shown state.
			if (ShowRequest)
			{
				OnShown?.Invoke(this);
				State = ScreenState.Shown;
				ScreenShowFinished();
			}

			ShowRequest = false;
		}

		protected virtual IEnumerator HideCoroutine()
		{
			HideRequest = true;
			ShowRequest = false;

			// A hide that arrives while the screen is Showing waits one end of frame before
			// switching State to Hiding.
			if (State == ScreenState.Showing)
			{
				yield return new WaitForEndOfFrame();
			}


			State = ScreenState.Hiding;

			if (ScreenAnimators.Length > 0)
			{
				ScreenAnimators.ToList().ForEach(x => x.Hide(false));

				while (HideRequest && ScreenAnimators.Count(x => x.CurrentState != QUATELORAnimationClipTagType.Hidden.ToString()) > 0)
				{
					yield return 0;
				}
			}
			else
			{
				if (QUATELORHelper.AnimateUI)
					yield return new WaitForEndOfFrame();
			}

			// Deactivates only when no show took over; ScreenHideFinished, the QUATELORSystem
			// notification and the after-hide action run in both cases.
			if (HideRequest)
			{
				OnHidden?.Invoke(this);
				State = ScreenState.Hidden;
				gameObject.SetActive(false);
			}

			ScreenHideFinished();
			HideRequest = false;
			// QUATELORSystem is notified at the end of every hide coroutine, even when a later
			// Show kept the object active.
			MainApplication.Instance.QUATELORSystem.OnScreenHidden(this);

			_afterHideAction.NullCheckInvoke();
			_afterHideAction = null;
		}

		public virtual void Back()
		{
			// Latch so that repeated back presses before the next Show trigger only one
			// QUATELORSystem.Back.
			if (_isBackTriggered)
				return;

			_isBackTriggered = true;

			QUATELORSystem.Instance.Back();
		}

		protected virtual void OnBackButtonPressed()
		{
		}

		public virtual AbstractScreenParameters GetActualScreenParametersForUISystem(AbstractScreenParameters currentHistoryScreenParameters)
		{
			return currentHistoryScreenParameters;
		}

		/// <summary>
		/// Returns the button that SetupRouting registered for this function, or null when there is
		/// none; the error is logged unless noErrorOnNull is set.
		/// </summary>
		public virtual UIButton GetRoute(ButtonFunctionTypes function, bool noErrorOnNull)
		{
			if (FunctionRouteButtons.ContainsKey(function))
			{
				return FunctionRouteButtons[function];
			}

			if (!noErrorOnNull)
				uLogger.Log(string.Format("Error! Trying to access unavailable route {0}!", function.ToString()), uLogLevel.ERROR);
			return null;
		}

		/// <summary>
		/// Matches with ScreenWithExtraInfo.Equals, so both the type and the extra info must be
		/// equal.
		/// </summary>
		public virtual UIButton GetRoute(ScreenWithExtraInfo screenRouteInfo, bool noErrorOnNull)
		{
			if (ScreenRouteButtons.Any(q => q.Key.Equals(screenRouteInfo)) == false)
			{
				if (!noErrorOnNull)
					uLogger.Log(string.Format("Error! Trying to access unavailable route to screen {0} with params: {1}!", screenRouteInfo.Type, screenRouteInfo.ExtraInfo), uLogLevel.ERROR);
				return null;
			}

			return ScreenRouteButtons.FirstOrDefault(q => q.Key.Equals(screenRouteInfo)).Value;
		}

		/// <summary>
		/// Matches on screen type alone. If several entries share the type with different extra
		/// info, the one returned depends on the dictionary's enumeration order.
		/// </summary>
		public virtual UIButton GetRoute(ScreenType screenType, bool noErrorOnNull)
		{
			if (ScreenRouteButtons.All(q => q.Key.Type != screenType))
			{
				if (!noErrorOnNull)
					uLogger.Log(string.Format("Error! Trying to access unavailable route to screen {0}!", screenType.ToString()), uLogLevel.ERROR);
				return null;
			}

			return ScreenRouteButtons.FirstOrDefault(q => q.Key.Type == screenType).Value;
		}

		private void ClearRouting()
		{
			_functionRouteButtons.Clear();
			_screenRouteButtons.Clear();
		}

		protected virtual void SetupRouting()
		{
		}

		/// <summary>
		/// Clears both route tables, lets the subclass refill them in SetupRouting, then signals
		/// completion.
		/// </summary>
		protected void RefreshRouting()
		{
			ClearRouting();
			SetupRouting();

			FinishedSetupRouting();
		}

		/// <summary>
		/// OnRoutesCreated is raised before RoutesCreated is set, so handlers still read the flag
		/// as false.
		/// </summary>
		protected void FinishedSetupRouting()
		{
			OnRoutesCreated?.Invoke();
			RoutesCreated = true;
		}

		/// <summary>
		/// Editor context-menu helpers that drive the animators directly, without touching State,
		/// events or routing.
		/// </summary>
		[ContextMenu("SHOW")]
		public void STATE_SHOWN()
		{
			if (ScreenAnimators.Length > 0)
			{
				ScreenAnimators.ToList().ForEach(x => x.Show(false));
			}
		}

		[ContextMenu("HIDE")]
		public void STATE_HIDDEN()
		{
			if (ScreenAnimators.Length > 0)
			{
				ScreenAnimators.ToList().ForEach(x => x.Hide(false));
			}
		}
	}
}
