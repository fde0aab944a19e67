/*
 * Gives derived parameter rows two setup methods, one for long values and one for double values,
 * which differ only in the overload they pass to the shared value label. Both then set the name
 * and icon through one helper. Each serialized reference is optional: a missing label or icon is
 * skipped rather than used.
 */
using System;
using QUATELOR.Widgets.Labels;
using UnityEngine;

namespace UI.NWidgets.V2
{
    /// <summary>
    /// A parameter row: the parameter's icon, its name and its value. An empty name or sprite leaves the one set in
    /// the prefab.
    /// </summary>
    public abstract class NWidgetParamBase : MonoBehaviour
    {
        [SerializeField] protected UISprite ParamIcon;
        [SerializeField] protected UILabel ParamNameLabel;
        [SerializeField] protected NLabelValue ParamValueLabel;

        protected void InternalSetupLongValue(long value, Func<long, string> formatHandler = null, string paramName = null, string spriteName = null)
        {
            if (ParamValueLabel != null)
            {
                ParamValueLabel.Setup(value, formatHandler);
            }

            // Called even when there is no value label, so the name and icon are still set.
            InternalSetupNameAndIcon(paramName, spriteName);
        }

        protected void InternalSetupDoubleValue(double value, Func<double, string> formatHandler = null, string paramName = null, string spriteName = null)
        {
            if (ParamValueLabel != null)
            {
                ParamValueLabel.Setup(value, formatHandler);
            }

            InternalSetupNameAndIcon(paramName, spriteName);
        }

        private void InternalSetupNameAndIcon(string paramName, string spriteName)
        {
            if (ParamNameLabel != null && !string.IsNullOrEmpty(paramName))
            {
                ParamNameLabel.text = paramName;
            }

            if (ParamIcon != null && !string.IsNullOrEmpty(spriteName))
            {
                ParamIcon.spriteName = spriteName;
            }
        }
    }
}
