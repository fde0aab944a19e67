/*
 * Lets the AlphaAnimationWidget base animate the alpha of several UIWidget and UIPanel targets as
 * one value. Reading Alpha seeds a cached value from the first widget, or else the first panel,
 * and keeps it. Writing Alpha stores the value and pushes it to every target in both arrays.
 */
using System.Linq;
using Core.ErrorHandling;
using UnityEngine;

namespace QUATELOR.Common.NAnimation.AnimationWidgets
{
    public class MultipleTargetsAlphaAnimationWidget : AlphaAnimationWidget
    {
        [SerializeField] private UIWidget[] _targetWidgets;
        [SerializeField] private UIPanel[] _targetPanels;

        /// <summary>
        /// Any negative value, including this starting one, makes the getter seed the cache again
        /// from the targets.
        /// </summary>
        private float _alpha = float.MinValue;

        protected override float Alpha
        {
            get
            {
                if (_alpha < 0f)
                {
                    // An empty array yields null here, so the panels are tried next.
                    var firstTargetWidgetOrNull = _targetWidgets.FirstOrDefault();
                    if (firstTargetWidgetOrNull != null)
                    {
                        _alpha = firstTargetWidgetOrNull.alpha;
                    }
                    else
                    {
                        var firstTargetPanelOrNull = _targetPanels.FirstOrDefault();
                        if (firstTargetPanelOrNull != null)
                        {
                            _alpha = firstTargetPanelOrNull.alpha;
                        }
                        else
                        {
                            GameError.Silent(GameErrorType.ErrInit,
                                "Error! MultipleTargetsAlphaAnimationWidget " + transform.name +
                                " does not have targets but us animated!");
                            // Caching 0 stops the getter from seeding again, so the error is
                            // reported only once while this value holds.
                            _alpha = 0f;
                        }
                    }
                }

                return _alpha;
            }
            set
            {
                // The same value goes to the widgets and the panels, and it is not clamped, so a
                // negative value makes the next read seed again.
                _alpha = value;

                foreach (var widget in _targetWidgets)
                {
                    widget.alpha = _alpha;
                }

                foreach (var panel in _targetPanels)
                {
                    panel.alpha = _alpha;
                }
            }
        }
    }
}
