/*
 * Keeps a UI widget sized to the parent of a UITable or UIGrid container, then repositions that
 * container. Init stores the container, reads the base size, minimums and aspect ratio from this
 * object's UIWidget, runs AdaptSize once and hooks AdaptSize to the parent widget's onChange, so
 * every later parent resize runs it again. AdaptSize compares the parent's size with the base and
 * minimum sizes, picks new dimensions by the widget's keepAspectRatio mode, and then repositions
 * the container. Init must run before AdaptSize or Unsubscribe, since both use the parent widget
 * that Init finds.
 */
using System;
using UnityEngine;

namespace QUATELOR.Widgets.Tables
{
    /// <summary>
    /// Resizes this widget to follow its parent's size, within the base size taken at Init and the
    /// minimum sizes, and then repositions the container.
    /// </summary>
    [RequireComponent(typeof(UIRect))]
    public class NTableSizeAdaptingWidgetAndPanelHelper : MonoBehaviour
    {
        public bool IsDirty;
        public Action OnResize;

        [SerializeField]
        private UIWidgetContainer _container;
        [SerializeField]
        private int _minHeight;
        [SerializeField]
        private int _minWidth;
        
        private int _baseHeight;
        private int _baseWidth;
        
        private UIWidget _widget;
        private UIWidget _parentWidget;
        
        /// <summary>
        /// Captured once at Init, so later changes to the widget's aspect ratio are not picked up
        /// by AdaptSize.
        /// </summary>
        private float _sizeRatio;
        
        private UIRect _uiRect;
        protected UIRect UIRect => _uiRect ?? (_uiRect = GetComponent<UIRect>());

        /// <summary>
        /// Base size and aspect ratio are captured here, so any resize done before Init becomes the
        /// base.
        /// </summary>
        public void Init(UITable container)
        {
            _container = container;
            _widget = gameObject.GetComponent<UIWidget>();
            // Watches the container's parent widget, not this object's parent; that parent must
            // carry a UIWidget.
            _parentWidget = _container.transform.parent.gameObject.GetComponent<UIWidget>();

            _baseHeight = _widget.height;
            _baseWidth = _widget.width;
            
            // A serialized minimum of 0 means "use the widget's own minimum".
            if (_minHeight == 0 && _widget.minHeight != 0)
            {
                _minHeight = _widget.minHeight;
            }

            if (_minWidth == 0 && _widget.minWidth != 0)
            {
                _minWidth = _widget.minWidth;
            }

            _sizeRatio = _widget.aspectRatio;
            
            AdaptSize();
            
            // Each Init call adds another onChange handler, and Unsubscribe removes only one of
            // them.
            Subsribe();
        }
        
        /// <summary>
        /// Runs the same steps as the UITable overload; the only difference is the type of
        /// container stored.
        /// </summary>
        public void Init(UIGrid container)
        {
            _container = container;
            _widget = gameObject.GetComponent<UIWidget>();
            _parentWidget = _container.transform.parent.gameObject.GetComponent<UIWidget>();

            _baseHeight = _widget.height;
            _baseWidth = _widget.width;
            
            if (_minHeight == 0 && _widget.minHeight != 0)
            {
                _minHeight = _widget.minHeight;
            }

            if (_minWidth == 0 && _widget.minWidth != 0)
            {
                _minWidth = _widget.minWidth;
            }

            _sizeRatio = _widget.aspectRatio;
            
            AdaptSize();
            
            Subsribe();
        }

        public void AdaptSize()
        {
            int wWidth = _parentWidget.width;
            int wHeight = _parentWidget.height;
            // Picks the branch in the aspect-ratio cases; when width equals height, width counts
            // as the smaller side.
            int minDimension = Math.Min(wWidth, wHeight);
                   
            // Only shrinks when the parent is smaller than the base size in either dimension;
            // otherwise it restores the base size.
            if (wWidth < _baseWidth || wHeight < _baseHeight)
            {
                // First case: the parent is below a minimum in either dimension.
                if (wWidth < _minWidth || wHeight < _minHeight)
                {
                    switch (_widget.keepAspectRatio)
                    {
                        case UIWidget.AspectRatioSource.BasedOnWidth :
                            // If the parent's width is the smaller side, both dimensions become
                            // _minWidth; otherwise both become _minWidth times the ratio.
                            // Convert.ToInt32 rounds to the nearest integer, with halves going to
                            // the even one.
                            _widget.SetDimensions(minDimension == wWidth
                                ? _minWidth
                                : Convert.ToInt32(_minWidth * _sizeRatio), 
                                    minDimension == wWidth
                                        ? _minWidth
                                        : Convert.ToInt32(_minWidth * _sizeRatio));
                        break;
                        
                        case UIWidget.AspectRatioSource.BasedOnHeight :
                            // Example: parent 100x500, _minHeight 150 and ratio 1.5; width is the
                            // smaller side, so both dimensions become 225.
                            _widget.SetDimensions(minDimension == wWidth
                                ? Convert.ToInt32(_minHeight * _sizeRatio)
                                : _minHeight,
                                minDimension == wWidth
                                    ? Convert.ToInt32(_minHeight * _sizeRatio)
                                    : _minHeight);
                        break;
                        
                        default :
                            // Clamps each axis to its minimum separately. Example: base 400x300,
                            // minimum 200x150 and parent 100x500 give 200x500.
                            _widget.SetDimensions(wWidth < _minWidth 
                                    ? _minWidth 
                                    : wWidth, 
                                        wHeight < _minHeight 
                                            ? _minHeight 
                                            : wHeight);
                        break;
                    }
                }
                else if (wWidth >= _minWidth && wHeight >= _minHeight)
                {
                    switch (_widget.keepAspectRatio)
                    {
                        case UIWidget.AspectRatioSource.BasedOnWidth :
                            // Example: parent 300x500 with minimum 200x150; width is the smaller
                            // side, so the result is 300 wide and _minWidth, 200, high.
                            _widget.SetDimensions(minDimension == wWidth
                                    ? minDimension
                                    : Convert.ToInt32(minDimension * _sizeRatio), 
                                        minDimension == wWidth
                                            ? _minWidth
                                            : Convert.ToInt32(_minHeight * _sizeRatio));
                        break;
                        
                        case UIWidget.AspectRatioSource.BasedOnHeight :
                            // Uses the minimum sizes, not the parent's size. Example: parent
                            // 300x500, ratio 1.5 and _minWidth 200 give 300x300.
                            _widget.SetDimensions(minDimension == wWidth
                                    ? Convert.ToInt32(_minWidth * _sizeRatio)
                                    : _minHeight,
                                        minDimension == wWidth
                                            ? Convert.ToInt32(_minWidth * _sizeRatio)
                                            : _minHeight);
                        break;
                        
                        default :
                            // Takes the smaller of parent and base on each axis. Example: base
                            // 400x300 and parent 300x500 give 300x300.
                            _widget.SetDimensions(wWidth < _baseWidth 
                                    ? wWidth 
                                    : _baseWidth, 
                                        wHeight < _baseHeight 
                                            ? wHeight 
                                            : _baseHeight);
                        break;
                    }
                }
            }
            else if (_widget.width < _baseWidth || _widget.height < _baseHeight)
            {
                _widget.SetDimensions
                (
                    _baseWidth,
                    _baseHeight
                );
            }

            // Only UIGrid and NTableDepricated containers are repositioned here, so a UITable of
            // any other type is not repositioned.
            var grid = _container as UIGrid;
            // The UIGrid check runs first, and the other container type is tried only when the
            // cast fails.
            if (grid != null)
            {
                grid.Reposition();
            }
            else
            {
                var container = _container as Deprecated.NTableDepricated;
                if(container != null)
                    container.Reposition();
            }
        }

        private void Subsribe()
        {
            // AdaptSize resizes only this object's widget, not the parent, so the handler does not
            // change the size it listens to.
            _parentWidget.onChange += AdaptSize;
        }

        /// <summary>
        /// Acts on the parent widget found by the most recent Init.
        /// </summary>
        public void Unsubscribe()
        {
            _parentWidget.onChange -= AdaptSize;
        }
    }
}
