/*
 * Fills the unit tooltip from a TooltipUnitInfoParams: the localized upper-case unit name, total
 * attack and armor of the stack with boosts applied, and an optional rapid-fire line. Setup sets
 * the header first and stops there if the unit id has no game params, leaving the other labels as
 * they were. The rapid-fire part resizes the widget between the two serialized heights and picks a
 * localized format and colours by RapidFireState.
 */
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NWidgets.V2;
using UnityEngine;

namespace UI.NScreens
{
    public class TooltipUnitInfo : MonoBehaviour
    {
        [SerializeField]
        private UILabel _headerLabel;
        [SerializeField]
        private UILabel _attackLabel;
        [SerializeField]
        private UILabel _armorLabel;
        [SerializeField]
        private UILabel _rapidFireValueLabel;
        [SerializeField]
        private UILabel _rapidFireUnitLabel;
        [SerializeField]
        private NWidgetUnitParam _attackWidget;
        [SerializeField]
        private NWidgetUnitParam _armorWidget;
        [SerializeField]
        private UIWidget _widget;
        [SerializeField]
        private int _normalHeight;
        [SerializeField]
        private int _rapidfireHeight;

        /// <summary>
        /// Localization keys used as format strings, with RapidFireValue passed as the argument.
        /// </summary>
        private const string UnitDamageFromKey = "sendfleetscreen_unit_damage_from";
        private const string UnitDamageToKey = "sendfleetscreen_unit_damage_to";

        public void Setup(TooltipUnitInfoParams tooltipParams)
        {
            _headerLabel.text = QUATELOR.Localization.NLocaleSystem.GetString("Unit_Name_" + tooltipParams.UnitId).ToUpperInvariant();
            
            UnitParams unitParams = GameParams.Instance.GetUnitParams(tooltipParams.UnitId);
            if (unitParams == null)
            {
                return;
            }
            
            SetupBoosts(unitParams, tooltipParams);
            SetupRapidFire(tooltipParams);          
        }

        private void SetupBoosts(UnitParams unitParams, TooltipUnitInfoParams tooltipParams)
        {
            // Boost and tech bonus add up before scaling, e.g. Damage 100, AttackBoost 0.2,
            // AttackTechBonus 0.1, Count 5 gives 100 * 1.3 * 5 = 650.
            var attack = unitParams.Damage 
                * (1 + tooltipParams.AttackBoost + tooltipParams.AttackTechBonus)
                * tooltipParams.Count;
            var armor = unitParams.Hp 
                * (1 + tooltipParams.ArmorBoost + tooltipParams.ArmorTechBonus)
                * tooltipParams.Count;

            // The cast to long drops any fraction before the reduced formatting.
            _attackLabel.text = QUATELOR.Widgets.NAnimatedData.ReductFormatLong((long)attack);
            _armorLabel.text = QUATELOR.Widgets.NAnimatedData.ReductFormatLong((long)armor);
            // The widgets show only the boost; the tech bonus appears only inside the totals.
            _attackWidget.SetBoost(tooltipParams.AttackBoost);
            _armorWidget.SetBoost(tooltipParams.ArmorBoost);
        }

        private void SetupRapidFire(TooltipUnitInfoParams tooltipParams)
        {
            bool rapidFireEnabled = tooltipParams.RapidFireState != EnemyFleetItem.RapidFireState.None;
            // State None uses _normalHeight and hides both rapid-fire labels.
            _widget.height = rapidFireEnabled ? _rapidfireHeight : _normalHeight;
            _rapidFireValueLabel.gameObject.SetActive(rapidFireEnabled);
            _rapidFireUnitLabel.gameObject.SetActive(rapidFireEnabled);

            // Set whatever the state; when rapid fire is off the label is simply inactive.
            _rapidFireUnitLabel.text = QUATELOR.Localization.NLocaleSystem.GetString("Unit_Name_" + tooltipParams.RapidFireUnitId).ToUpperInvariant();

            // Bonus uses the "from" key with bonus colours; every other non-None state uses the
            // "to" key with vulnerability colours.
            if (tooltipParams.RapidFireState == EnemyFleetItem.RapidFireState.Bonus)
            {
                _rapidFireValueLabel.text = string.Format(QUATELOR.Localization.NLocaleSystem.GetString(UnitDamageFromKey), tooltipParams.RapidFireValue).ToUpperInvariant();
                _rapidFireValueLabel.color = QUATELOR.Common.Helpers.NConstants.NColoursHelper.ValueRapidFireBonusColor;
                _rapidFireUnitLabel.color = QUATELOR.Common.Helpers.NConstants.NColoursHelper.UnitRapidFireBonusColor;
            }
            else
            {
                _rapidFireValueLabel.text = string.Format(QUATELOR.Localization.NLocaleSystem.GetString(UnitDamageToKey), tooltipParams.RapidFireValue).ToUpperInvariant();
                _rapidFireValueLabel.color = QUATELOR.Common.Helpers.NConstants.NColoursHelper.ValueRapidFireVulnerabilityColor;
                _rapidFireUnitLabel.color = QUATELOR.Common.Helpers.NConstants.NColoursHelper.UnitRapidFireVulnerabilityColor;
            }
        }
    }
}
