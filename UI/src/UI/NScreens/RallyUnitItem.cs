/*
 * Shows one unit type and its count. The sprite name comes from IconsHelper for the unit id, and
 * the count is formatted with the custom pattern "# ###" and a format info whose group separator
 * is a space.
 */
using System.Globalization;
using QUATELOR.Localization;
using UI.Helpers;
using UnityEngine;

namespace UI.NScreens
{
    public class RallyUnitItem : MonoBehaviour
    {
        [SerializeField] private UISprite _unitSprite;
        [SerializeField] private UILabel _labelCount;

        private static readonly NumberFormatInfo CountFormatInfo = new NumberFormatInfo
        {
            NumberGroupSeparator = " "
        };

        public void Setup(string unitId, int count)
        {
            _unitSprite.spriteName = IconsHelper.GetUnitSpriteName(unitId);
            _labelCount.text = count.ToString("# ###", CountFormatInfo);
        }
    }
}
