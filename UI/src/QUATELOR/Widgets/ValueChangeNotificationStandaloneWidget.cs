/*
 * Shows floating value-change notifications at a chosen corner or edge of a marker widget, reusing
 * widget instances from a pool. Each Show call takes a widget from the pool queue, or creates one
 * from resources under this object, and adds it to the used list. When the widget's animation
 * finishes, it is uninitialized and put back in the queue. Clear releases every used widget,
 * empties the pool and then destroys all child objects, so later calls create fresh instances.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using QUATELOR.Common.Helpers;
using UI.NStandalones;
using UI.NScreens.NLocalMapScreen;
using Core;
using Core.ErrorHandling;
using Core.Resources.Dynamic;

namespace QUATELOR.Widgets
{
    public class ValueChangeNotificationStandaloneWidget : BaseStandaloneWidget
    {
        static ValueChangeNotificationStandaloneWidget()
        {
            Name = "ValueChangeNotificationStandaloneWidget";
        }
        
        private List<ValueChangeNotificationWidget> _usedValueChangeNotificationWidgets = new List<ValueChangeNotificationWidget>();
        private Queue<ValueChangeNotificationWidget> _poolValueChangeNotificationWidgets = new Queue<ValueChangeNotificationWidget>();

        /// <summary>
        /// Only AnchorPivot is used for placement here; the rest of parameters goes to the widget's
        /// Show along with the format.
        /// </summary>
        public void ShowValueChangeNotification(UIWidget widgetPositionMarker, double change, ValueChangeNotificationWidgetParams parameters, NFormatHelperEnums.ValueFormatDouble valueFormat = NFormatHelperEnums.ValueFormatDouble.DefaultWithSign)
        {
            var widgetValue = InitValueChangeNotificationWidget(widgetPositionMarker, parameters.AnchorPivot);
            widgetValue.Show(change, parameters, valueFormat);
        }

        public void ShowValueChangeNotificationLong(UIWidget widgetPositionMarker, long change,
            ValueChangeNotificationWidgetParams parameters, NFormatHelperEnums.ValueFormatLong valueFormat = NFormatHelperEnums.ValueFormatLong.DefaultWithSign)
        {
            var widget = InitValueChangeNotificationWidget(widgetPositionMarker, parameters.AnchorPivot);
            widget.Show(change, parameters, valueFormat);
        }

        public void Clear()
        {
            // Release removes the entry at index 0 each time, so the loop moves down the list
            // until it is empty.
            while (_usedValueChangeNotificationWidgets.Count > 0)
            {
                ReleaseValueChangeNotificationWidget(_usedValueChangeNotificationWidgets[0]);
            }

            _poolValueChangeNotificationWidgets.Clear();
            
            NGUITools.DestroyChildren(gameObject.transform);
        }

        private ValueChangeNotificationWidget InitValueChangeNotificationWidget(UIWidget widgetPositionMarker, UIWidget.Pivot pivot)
        {
            ValueChangeNotificationWidget widget = null;

            try
            {
                if (_poolValueChangeNotificationWidgets.Count > 0)
                {
                    widget = _poolValueChangeNotificationWidgets.Dequeue();
                }
            }
            catch (Exception e)
            {
                // A failure reading the pool is reported silently, and a new instance is created
                // instead.
                GameError.Silent(GameErrorType.Excp, e.ToString());
            }

            if (widget == null)
            {
                var mainApplication = MainApplication.Instance;
                MainResources mainResources = mainApplication.MainResources;

                var instance = mainResources.GetAndCreate(gameObject.transform,
                        "QUATELORStandaloneWidgets/ValueChangeNotificationWidget/ValueChangeNotificationWidget")
                    .Instance;

                widget = instance.GetComponent<ValueChangeNotificationWidget>();
            }

            _usedValueChangeNotificationWidgets.Add(widget);

            widget.transform.position = GetAnchoredPosition(widgetPositionMarker.worldCorners, pivot);

            // Removing the handler before adding it keeps a reused widget from being subscribed
            // twice.
            widget.AnimationFinishedEvent -= OnWidgetAnimationFinished;
            widget.AnimationFinishedEvent += OnWidgetAnimationFinished;
            
            // Init runs after positioning and subscription, and before the caller's Show.
            widget.Init();
            return widget;
        }

        private void ReleaseValueChangeNotificationWidget(ValueChangeNotificationWidget widget)
        {
            // Releasing a widget that is not in use does nothing, so a second finish event or a
            // call from Clear cannot enqueue it twice.
            if (!_usedValueChangeNotificationWidgets.Contains(widget))
                return;

            widget.Uninit();

            _usedValueChangeNotificationWidgets.Remove(widget);

            widget.AnimationFinishedEvent -= OnWidgetAnimationFinished;
            
            if (!_poolValueChangeNotificationWidgets.Contains(widget))
            {
                _poolValueChangeNotificationWidgets.Enqueue(widget);
            }
        }

        private void OnWidgetAnimationFinished(ValueChangeNotificationWidget widget)
        {
            ReleaseValueChangeNotificationWidget(widget);
        }

        /// <summary>
        /// Corner indexes follow NGUI worldCorners order: 0 is bottom-left, 1 top-left, 2 top-right
        /// and 3 bottom-right. Edge and center pivots use the midpoint of two corners, and an
        /// unknown pivot falls back to bottom-right.
        /// </summary>
        private Vector3 GetAnchoredPosition(Vector3[] widgetWorldCorners, UIWidget.Pivot anchorPivot)
        {
            Vector3 pos;

            switch (anchorPivot)
            {
                case UIWidget.Pivot.TopLeft:
                    pos = widgetWorldCorners[1];
                    
                    break;
                case UIWidget.Pivot.Top:
                    pos = (widgetWorldCorners[1] + widgetWorldCorners[2]) / 2f;
                    
                    break;
                case UIWidget.Pivot.TopRight:
                    pos = widgetWorldCorners[2];
                    
                    break;
                case UIWidget.Pivot.Left:
                    pos = (widgetWorldCorners[0] + widgetWorldCorners[1]) / 2f;
                    
                    break;
                case UIWidget.Pivot.Center:
                    pos = (widgetWorldCorners[0] + widgetWorldCorners[2]) / 2f;
                    
                    break;
                case UIWidget.Pivot.Right:
                    pos = (widgetWorldCorners[2] + widgetWorldCorners[3]) / 2f;
                    
                    break;
                case UIWidget.Pivot.BottomLeft:
                    pos = widgetWorldCorners[0];
                    
                    break;
                case UIWidget.Pivot.Bottom:
                    pos = (widgetWorldCorners[0] + widgetWorldCorners[3]) / 2f;
                    
                    break;
                case UIWidget.Pivot.BottomRight:
                    pos = widgetWorldCorners[3];
                    
                    break;
                default:
                    pos = widgetWorldCorners[3];
                    
                    break;
            }
            
            return pos;
        }
    }
}
