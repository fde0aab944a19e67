/*
 * Displays one unit type in a report as an icon with total and lost counts, and opens that unit's
 * info screen on click. Setup stores the unit id that OnClick later uses to look up the unit's
 * parameters.
 */
using QUATELOR;
using QUATELOR.Screens;
using SA.Shared.Logic.Parameters;
using UI.Helpers;
using UI.NSubScreens;
using UnityEngine;

namespace UI.NScreens
{
    public class ReportUnitItem : MonoBehaviour
    {
        [SerializeField] private UISprite _unitSprite = null;
        [SerializeField] private UILabel _totalCountLabel = null;
        [SerializeField] private UILabel _lostCountLabel = null;
        [SerializeField] private GameObject _lostUnitsContent = null;
        /// <summary>
        /// Null until Setup runs; OnClick ignores clicks while it is null or empty.
        /// </summary>
        private string _unitId;

        public void Setup(string unitId, long totalCount, long lostCount)
        {
            _unitId = unitId;
            _unitSprite.spriteName = IconsHelper.GetUnitSpriteName(unitId, IconsHelper.SpriteSizeType.Default, IconsHelper.SpriteColorType.Default);

            _totalCountLabel.text = totalCount.ToString();
            _lostCountLabel.text = lostCount.ToString();

            // The lost-units block shows only for a positive loss count; a count of 0 hides it
            // even though its label still reads "0".
            _lostUnitsContent.SetActive(lostCount > 0);
        }

        /// <summary>
        /// Unity message-style handler with no caller in this code, expected to be sent by NGUI's
        /// click events.
        /// </summary>
        private void OnClick()
        {
            if (string.IsNullOrEmpty(_unitId))
            {
                return;
            }

            QUATELORSystem.Instance.ShowScreen(QUATELOR.Screens.ScreenType.UnitInfo,
                new UI.NSubScreens.NUnitInfoSubScreen.SSParamsUnitInfo(SA.Shared.Logic.Parameters.GameParameters.GameParams.Instance.GetUnitParams(_unitId)));
        }
    }
}
