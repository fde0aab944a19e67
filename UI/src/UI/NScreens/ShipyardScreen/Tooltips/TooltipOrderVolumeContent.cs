/*
 * Tooltip content that writes a description into a label and hands a current and maximum volume
 * pair to a volume widget for display.
 */
using UI.NWidgets.V2;
using UnityEngine;


namespace UI.NScreens.ShipyardScreen.Tooltips
{
    /// <summary>
    /// Tooltip content that shows a description and a current/max volume bar.
    /// </summary>
    public class TooltipOrderVolumeContent : MonoBehaviour
    {
        #region Private members

        [SerializeField] private NWidgetPowerVolumeSlashed _volumeWidget;
        [SerializeField] private UILabel                    _descriptionLabel;


        #endregion

        #region Public methods

        public void SetDescription(string text)
        {
            _descriptionLabel.text = text;
        }

        public void SetVolume(double current, double max)
        {
            // The pair is passed unchanged as doubles, so any formatting or ratio is left to the
            // widget's SetupDoubleValues.
            _volumeWidget.SetupDoubleValues(current, max);
        }

        #endregion
    }
}
