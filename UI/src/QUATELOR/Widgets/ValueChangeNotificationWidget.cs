/*
 * Plays one floating value-change label. Show places the label by the given pivot and offset,
 * starts the animator's Show state, counts the label up from zero to the change, and picks sign
 * and icon view states. OnStateHidden, the listener callback for the Hidden state, raises
 * AnimationFinishedEvent. Init and Uninit switch the view state controller's object on and off, so
 * the pool owner calls Init before Show and Uninit on release.
 */
using System;
using UnityEngine;
using DG.Tweening;
using QUATELOR.Common;
using QUATELOR.Common.Helpers;
using QUATELOR.Common.NAnimation.AnimationStateControllers;
using QUATELOR.Widgets.Labels;
using LabelWidget = QUATELOR.Widgets.Labels.LabelWidget;
using SA.Shared.Logic.Utilities;
using UI.NScreens.NLocalMapScreen;

namespace QUATELOR.Widgets
{
	/// <summary>
	/// A single floating change label. Reaching the Hidden animator state raises
	/// AnimationFinishedEvent, which returns it to the pool.
	/// </summary>
	public class ValueChangeNotificationWidget : MonoBehaviour, IAnimatorStateControllerHiddenListener
	{
        /// <summary>
        /// Passes this widget as the argument, so one handler can serve many widgets.
        /// </summary>
        public event Action<ValueChangeNotificationWidget> AnimationFinishedEvent; 
        
        /// <summary>
        /// Names reach the animator through ToString, so they must match the state names in the
        /// animator controller.
        /// </summary>
        private enum AnimatorStates
        {
            Show,
            Hidden
        }

        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private ViewStateControllerWithPresetup _viewStateController;

        [SerializeField]
        private LabelWidget.NWidgetValue _widgetValue;

        [SerializeField]
        private UISprite _iconSprite;

        public void Show(double change, ValueChangeNotificationWidgetParams parameters, NFormatHelperEnums.ValueFormatDouble valueFormat)
        {
			ChangePivot(parameters.Pivot, parameters.LocalOffset);
            // Unlike the long overload, this leaves _animator.speed as it is, so a pooled widget
            // keeps the speed set by an earlier long Show.
            _animator.Play(AnimatorStates.Show.ToString());
            
            // Starting at 0 before AnimateValue makes the label count from zero up to the change.
            _widgetValue.SetupDoubleValue(0, valueFormat);
            _widgetValue.AnimateValue(change);
            // Any change below double.Epsilon, zero included, counts as negative.
            SetSignViewState(change < double.Epsilon, parameters.ForceLocalMapMode);
            SetIconViewState(parameters.CustomIconSpriteName);
            _widgetValue.LabelValue.fontSize = parameters.FontSize;
        }

        public void Show(long change, ValueChangeNotificationWidgetParams parameters, NFormatHelperEnums.ValueFormatLong valueFormat)
        {
			ChangePivot(parameters.Pivot, parameters.LocalOffset);
			// Makes one play of the clip last parameters.Time seconds when the clip is one second
			// long; e.g. Time 2 gives speed 0.5. A Time of 0 gives an infinite speed.
			_animator.speed = 1 / parameters.Time;
			_animator.Play(AnimatorStates.Show.ToString());
			
            _widgetValue.SetupLongValue(0, valueFormat);
            _widgetValue.AnimateValue(change);
            // Zero counts as positive here.
            SetSignViewState(change < 0, parameters.ForceLocalMapMode);
            SetIconViewState(parameters.CustomIconSpriteName);
            _widgetValue.LabelValue.fontSize = parameters.FontSize;
        }
        
        public void HideInstantly()
        {
            // Jumps straight to the Hidden state, skipping the Show animation.
            _animator.Play(AnimatorStates.Hidden.ToString());
        }

        public void Init()
        {
            _viewStateController.gameObject.SetActive(true);
        }

        public void Uninit()
        {
            _viewStateController.gameObject.SetActive(false);
        }

        public void OnStateHidden()
        {
            AnimationFinishedEvent.NullCheckInvoke(this);
        }

        private void SetSignViewState(bool isNegative, bool forceLocalMapMode)
        {
            // Local-map colouring applies when forced or when the current screen is a BaseScreen.
            bool isLocalMapMode = forceLocalMapMode || QUATELORSystem.Instance.CurrentScreen is BaseScreen;
            // State index: 0 negative, 1 positive, 2 negative in local-map mode, 3 positive in
            // local-map mode.
            var signViewState = (VSM_ValueChangeNotificationWidget.Sign)((isNegative ? isLocalMapMode ? 2 : 0 : isLocalMapMode ? 3 : 1));

            _viewStateController.SwitchIntoState(VSM_ValueChangeNotificationWidget.Managers.Sign.ToString(), signViewState.ToString());
        }

        private void SetIconViewState(string customIconSpriteName)
        {
            var iconViewState = string.IsNullOrEmpty(customIconSpriteName) 
                ? VSM_ValueChangeNotificationWidget.Icon.NoIcon 
                : VSM_ValueChangeNotificationWidget.Icon.CustomIcon;

			// Without a custom name the sprite keeps its old name, but its object is hidden.
			if (!string.IsNullOrEmpty(customIconSpriteName))
				_iconSprite.spriteName = customIconSpriteName;

			_iconSprite.gameObject.SetActive(iconViewState != VSM_ValueChangeNotificationWidget.Icon.NoIcon);

			_viewStateController.SwitchIntoState(VSM_ValueChangeNotificationWidget.Managers.Icon.ToString(), iconViewState.ToString());
        }

	    private void ChangePivot(UIWidget.Pivot pivot, Vector3 localOffset)
	    {
		    NLabelValue labelValue = _widgetValue.LabelValue;
            labelValue.pivot = pivot;
            // The label's position is set again on every call, so offsets from earlier uses do not
            // add up when a widget is reused.
            labelValue.transform.localPosition = Vector3.zero + localOffset;
        }
	}
}
