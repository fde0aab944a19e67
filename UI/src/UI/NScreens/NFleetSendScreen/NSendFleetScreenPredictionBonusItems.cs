/*
 * Shows one row of the prediction-bonus list: a ship icon, a marker for whether the ship is in the
 * report, and a percentage. The percentage is coloured green for a ship damage bonus and red
 * otherwise.
 */
using UI.Helpers;

namespace UI.NScreens.NFleetSendScreen
{
    using QUATELOR.Common.Helpers.NConstants;
    using SA.Shared.Logic.Parameters.GameParameters;
    using UnityEngine;

    public class NSendFleetScreenPredictionBonusItems : MonoBehaviour
    {
        [SerializeField] private UISprite _inReportMarkerSprite;
        [SerializeField] private UISprite _shipSprite;
        [SerializeField] private UILabel _bonusPercentageLabel;

        /// <summary>
        /// Public, so owners of the row can tell which ship it shows.
        /// </summary>
        public UnitParams Params;

        public void Set(UnitParams shipParams, bool isInReport, long percentage, bool isShipBonusDamage)
        {
            Params = shipParams;

            _shipSprite.spriteName = IconsHelper.GetDefaultEntitySpriteName(shipParams);

            _inReportMarkerSprite.gameObject.SetActive(isInReport);
            // The value is an offset from 100. Example: 25 shows "125%", and -10 shows "90%".
            _bonusPercentageLabel.text = $"{100f + percentage}%";
            _bonusPercentageLabel.GetComponent<AnimatedColor>().Color = isShipBonusDamage
                ? NColoursHelper.Colour(ColourCode.TextLightGreen)
                : NColoursHelper.Colour(ColourCode.TextRed);
        }

        /// <summary>
        /// Toggles only the report marker, without rebuilding the rest of the row.
        /// </summary>
        public void UpdateIsInReportState(bool isInReport)
        {
            _inReportMarkerSprite.gameObject.SetActive(isInReport);
        }
    }
}
