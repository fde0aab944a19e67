/*
 * Supplies the rapid-fire rows for one unit id, taken from ViewParams, in one of two modes chosen
 * by ShowBonus. Bonus mode lists the unit's own rapid-fire entries that have positive damage.
 * Weakness mode lists every unit that has a rapid-fire entry against this one. Activation
 * recomputes Stats and Visible and then raises Refresh for the view. The popup helpers turn an
 * entry into a localized header and description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Helpers;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Localization;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NScreens.ShipyardScreen.States;


namespace UI.NScreens.ShipyardScreen.Widgets
{
    public class DamageStatsViewModel : ViewModelBase<ViewParams<string>>
    {
        #region Public members

        private const string RapidFireBonusTooltipKey = "shipyard_rapidfire_tooltip";
        private const string RapidFireWeaknessTooltipKey = "shipyard_rapidfire_weakness_tooltip";
        private const string RapidFireTurretBonusTooltipKey = "shipyard_rapidfire_tooltip_turret";
        private const string RapidFireTurretWeaknessTooltipKey = "shipyard_rapidfire_weakness_tooltip_turret";
        public event Action Refresh = () => { };

        public bool ShowBonus { get; set; }

        /// <summary>
        /// True when the current mode produced at least one entry.
        /// </summary>
        public bool Visible { get; private set; }

        public List<UnitParams.RapidFire> Stats { get; private set; }

        #endregion

        #region Public methods

        protected override void OnActivated()
        {
            base.OnActivated();
            RefreshWidget();
        }

        public string GetPopupHeader(UnitParams.RapidFire statItem)
        {
            return NLocaleSystem.GetString("Unit_Name_" + statItem.Id).ToUpperInvariant();
        }

        /// <summary>
        /// Chooses among four text keys: turret variants when the entry's unit is a defence unit,
        /// and bonus or weakness variants by mode.
        /// </summary>
        public string GetPopupDescription(UnitParams.RapidFire statItem)
        {
            var isDefence = UserPlanetHelper.IsDefenceUnit(statItem.Id);
            string rapidFireKey;
            if (isDefence)
                rapidFireKey = ShowBonus ? RapidFireTurretBonusTooltipKey : RapidFireTurretWeaknessTooltipKey;
            else
                rapidFireKey = ShowBonus ? RapidFireBonusTooltipKey : RapidFireWeaknessTooltipKey;

            // Damage is shown as a percentage on top of 100, and the cast truncates. For example,
            // Damage 50 becomes 150 and 49.9 becomes 149.
            return string.Format(NLocaleSystem.GetString(rapidFireKey), (int)(100f + statItem.Damage));
        }

        #endregion

        #region Private methods

        private void RefreshWidget()
        {
            // ShowBonus is read only here, so changing it has no effect until the next activation.
            Stats = ShowBonus ? GetBonuses() : GetWeakness();
            Visible = Stats.Count > 0;
            Refresh();
        }
        /// <summary>
        /// A unit with no rapid-fire data yields an empty list rather than null, so Stats is never
        /// null. Entries with a null id or damage of zero or less are dropped.
        /// </summary>
        private List<UnitParams.RapidFire> GetBonuses()
        {
            // get rapidfires of unit
            UnitParams.RapidFire[] rapidFires = GameParams.Instance.GetRapidFiresFor(ViewParams.Value);
            
            // do not show damage bonuses of non damaging units and defence buildings
            var result = new List<UnitParams.RapidFire>();
            if (rapidFires != null) 
                result = rapidFires.Where(item => item.Id != null && item.Damage > 0).ToList();
            return result;
        }

        /// <summary>
        /// Checks every unit's rapid-fire list and, for each attacker, takes only its first entry
        /// aimed at the viewed id. It copies that damage into a new entry that carries the
        /// attacker's id. For example, if unit A has an entry {viewed id, 30}, the result gets {A,
        /// 30}. Entries here are not filtered by damage, and they follow the order of
        /// GameParams.Instance.Units.
        /// </summary>
        private List<UnitParams.RapidFire> GetWeakness()
        {
            // find all enemies with rapidfire on this unit
            var result = new List<UnitParams.RapidFire>();
            foreach (var unit in GameParams.Instance.Units)
            {
                var rapidFires = GameParams.Instance.GetRapidFiresFor(unit.Id);
                if (rapidFires != null && rapidFires.Any(r => r.Id == ViewParams.Value))
                {
                    var rapidFire = rapidFires.First(r => r.Id == ViewParams.Value);
                    result.Add(new UnitParams.RapidFire()
                    {
                        Id = unit.Id,
                        Damage = rapidFire.Damage
                    });
                }
            }
            return result;
        }

        #endregion
    }
}
