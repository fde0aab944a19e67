using QUATELOR.Common.Helpers;
using QUATELOR.Widgets.Labels.LabelWidget;
using SA.Shared.Client;
using UnityEngine;

namespace UI.NWidgets.V2
{
    /// <summary>
    /// Value row for fleet power, volume and the like: the value label of <see cref="NWidgetValue"/> plus setups that
    /// pick the power or volume format. A lost power is shown with a minus sign, a recovered one with a plus.
    /// </summary>
    public class NWidgetPowerVolume : NWidgetValue
    {
        /// <summary>
        /// Optional mark shown next to a lost power; its sprite is picked by the rank passed to SetupPowerLost.
        /// </summary>
        [SerializeField] private UISprite _rangIcon;
        [SerializeField] private string[] _rangSprites;

        public void SetupPower(long power, bool reduct = false)
        {
            SetupLongValue(power, reduct ? NFormatHelperEnums.ValueFormatLong.Reduct : NFormatHelperEnums.ValueFormatLong.Power);
        }

        public void SetupVolume(long volume)
        {
            SetupLongValue(volume, NFormatHelperEnums.ValueFormatLong.DivideWithCommas);
        }

        public void SetupPowerRecovered(long power)
        {
            SetupLongValue(power, NFormatHelperEnums.ValueFormatLong.DefaultWithSign);
        }

        public void SetupPowerLost(long power, UserScoreRangs rang = default(UserScoreRangs), bool showRang = false)
        {
            SetupLongValue(-System.Math.Abs(power), NFormatHelperEnums.ValueFormatLong.DefaultWithSign);

            if (_rangIcon == null)
            {
                return;
            }

            var index = (int)rang;
            var hasSprite = showRang && _rangSprites != null && index >= 0 && index < _rangSprites.Length;
            _rangIcon.gameObject.SetActive(hasSprite);
            if (hasSprite)
            {
                _rangIcon.spriteName = _rangSprites[index];
            }
        }
    }
}
