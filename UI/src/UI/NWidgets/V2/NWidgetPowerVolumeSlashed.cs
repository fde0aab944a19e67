using System;
using QUATELOR.Widgets.Labels.LabelWidget;
using UnityEngine;

namespace UI.NWidgets.V2
{
    /// <summary>
    /// "value / limit" row for volumes and counts, on top of <see cref="NWidgetValueSlashValue"/>. The label can be
    /// highlighted (e.g. when the limit allows no more) with the inspector's highlight colour.
    /// </summary>
    public class NWidgetPowerVolumeSlashed : NWidgetValueSlashValue
    {
        [SerializeField] private Color _highlightColor = Color.red;

        public void SetupDoubleValues(double value, double limit, Func<double, string> formatHandler = null, string postfix = null)
        {
            SetupDoubleValue(value, limit, formatHandler, postfix);
        }

        /// <summary>
        /// With no limit only the value is shown.
        /// </summary>
        public void SetupDoubleValue(double value, Func<double, string> formatHandler, string postfix, double? limit)
        {
            if (limit.HasValue)
            {
                SetupDoubleValue(value, limit.Value, formatHandler, postfix);
            }
            else
            {
                SetupDoubleValue(value, formatHandler, postfix);
            }
        }

        public void SetPostfix(string postfix)
        {
            Postfix = postfix ?? string.Empty;
        }

        /// <summary>
        /// With highlight true the first value takes the highlight colour, otherwise it goes back to plain.
        /// </summary>
        public void HightlightLabel(bool highlight)
        {
            ValueIsColored = highlight;
            ValueColor = _highlightColor;
        }
    }
}
