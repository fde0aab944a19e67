using SA.Shared.Logic.Parameters;
using UI.Helpers;
using UnityEngine;

namespace UI.NScreens
{
    /// <summary>
    /// An item icon with a count under it; SetupChest shows the chest of a league (the blue chest without a league).
    /// </summary>
    public class NWidgetItemIconWithCount : MonoBehaviour
    {
        [SerializeField] private UISprite _icon;
        [SerializeField] private UILabel _countLabel;

        public void SetupChest(LeagueParam league, string count)
        {
            if (_icon != null)
            {
                _icon.spriteName = league != null
                    ? CommonUIHelpers.GetIconChest(league, false, CommonUIHelpers.SizeChart.L)
                    : CommonUIHelpers.GetIconChest("Blue", false, CommonUIHelpers.SizeChart.L);
            }

            CommonUIHelpers.SetLabel(_countLabel, count);
        }
    }
}
