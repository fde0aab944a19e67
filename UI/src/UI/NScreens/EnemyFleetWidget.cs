/*
 * Shows the enemy fleet from a report as two lists, ships and turrets, each in its own container.
 * Espionage reports supply ships, defence units, boosts and technologies. FakeBattleReport
 * supplies only the attacker's start units, shown as ships, and other report types change nothing.
 * Both lists share one BonusApplicator built lazily from the technologies. Selection is forwarded
 * to both lists, and a highlighted item opens a tooltip until the preferences flag records one
 * shown. LateUpdate lays out the table and sizes the background by row count.
 */
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Modules.UserLogic.Bonuses;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using Client.Wrappers.Tutorial;
using QUATELOR.Common;
using SA.Shared.Logic.Storable.UserLogic;
using UnityEngine;
using Core;

namespace UI.NScreens
{
    public class EnemyFleetWidget : MonoBehaviour
    {
        // =========================================================

        [SerializeField] private EnemyFleetList _shipsList;
        [SerializeField] private EnemyFleetList _turretsList;

        [SerializeField] private GameObject _shipsContainer;
        [SerializeField] private GameObject _turretsContainer;
        [SerializeField] private GameObject _content;
        [SerializeField] private UISprite _backgroundSprite;
        [SerializeField] private UITable _table;

        [SerializeField] private int _oneRowHeight;
        [SerializeField] private int _twoRowHeight;

        // =========================================================

        private LazyInitObject<BonusApplicator> _techBonusApplicator;
        private bool _repositionNow;
        private int _rowCount;

        /// <summary>
        /// Any report type other than these two leaves the previous content untouched.
        /// </summary>
        public void Setup(Report sourceReport, SendFleetModel model)
        {
            var espionageReport = sourceReport as EspionageReport;
            if (espionageReport != null)
            {
                Setup(espionageReport.Ships, espionageReport.DefenceUnits, espionageReport.Boosts, espionageReport.Technologies, model);
                return;
            }

            var battleReport = sourceReport as FakeBattleReport;
            if (battleReport != null)
            {
                var ships = battleReport.Attacker.StartUnits.Select(u => new EntityInfo { Id = u.Id, Value = u.Count }).ToList();

                Setup(ships, new List<EntityInfo>(), new List<EntityInfo>(), new List<EntityInfo>(), model);
            }
        }

        /// <summary>
        /// Removes the handlers that the private Setup adds on each call; call it between Setups so
        /// one highlight is not handled twice.
        /// </summary>
        public void Deactivate()
        {
            _shipsList.ItemHighlighted -= OnItemHighlighted;
            _turretsList.ItemHighlighted -= OnItemHighlighted;

            _shipsList.Deactivate();
            _turretsList.Deactivate();
        }

        private void Setup(List<EntityInfo> ships, List<EntityInfo> turrets, List<EntityInfo> boosts, List<EntityInfo> techs, SendFleetModel model)
        {
            ships = ships ?? new List<EntityInfo>();
            turrets = turrets ?? new List<EntityInfo>();

            var showShips = ships.Count > 0;
            var showTurrets = turrets.Count > 0;

            // Counts non-empty lists, giving 0, 1 or 2: a report with ships but no turrets gives
            // 1.
            _rowCount = (showShips ? 1 : 0) + (showTurrets ? 1 : 0);

            // Deferred so technology data is parsed only once a tooltip needs it; both lists get
            // the same instance.
            _techBonusApplicator = new LazyInitObject<BonusApplicator>(() => GetTechApplicator(techs));

            // Lists are set up even when empty so their old items are cleared.
            _shipsList.Setup(ships, boosts, _techBonusApplicator, model);
            _turretsList.Setup(turrets, boosts, _techBonusApplicator, model);

            _content.SetActive(showShips || showTurrets);

            _shipsContainer.SetActive(showShips);
            _turretsContainer.SetActive(showTurrets);

            _shipsList.ItemHighlighted += OnItemHighlighted;
            _turretsList.ItemHighlighted += OnItemHighlighted;

            _repositionNow = true;
        }

        public void SetSelectedUnit(UnitParams unitParams)
        {
            _shipsList.SetSelectedUnit(unitParams);
            _turretsList.SetSelectedUnit(unitParams);
        }

        private BonusApplicator GetTechApplicator(List<EntityInfo> technologies)
        {
            var bonusApplicator = new BonusApplicator(null);

            if (technologies != null)
                AddTechnologies(bonusApplicator, technologies);

            return bonusApplicator;
        }

        /// <summary>
        /// Each entry's Id selects the technology and its Value the level; entries missing either
        /// in GameParams are skipped. Boost values are parsed as double from their string form, and
        /// unparsable ones are skipped. Without an Affected list the bonus is added once with
        /// string.Empty as the target; otherwise it is added once per affected id.
        /// </summary>
        private void AddTechnologies(BonusApplicator bonusApplicator, List<EntityInfo> technologies)
        {
            foreach (var technology in technologies)
            {
                Dictionary<int, TechnologyParams> techParams;
                GameParams.Instance.Technologies.TryGetValue(technology.Id, out techParams);

                if (techParams == null)
                    continue;

                TechnologyParams techLevelParams;
                techParams.TryGetValue(technology.Value, out techLevelParams);

                if (techLevelParams == null)
                    continue;

                foreach (var boost in techLevelParams.TechBoosts)
                {
                    double value;
                    if (!double.TryParse(boost.Value.ToString(), out value))
                        continue;

                    if (techLevelParams.Affected == null || techLevelParams.Affected.Count == 0)
                    {
                        bonusApplicator.AddBonus(boost.Key, string.Empty, (decimal)value);

                        continue;
                    }

                    foreach (var affect in techLevelParams.Affected)
                        bonusApplicator.AddBonus(boost.Key, affect, (decimal)value);
                }
            }
        }

        /// <summary>
        /// The tooltip appears only until one has been shown successfully; the flag is set only
        /// when ShowTooltip returns true, so a hidden item does not use up the one-time tooltip.
        /// </summary>
        private void OnItemHighlighted(EnemyFleetItem item)
        {
            if (MainApplication.Instance.Preferences.SendFleetRapidfireTooltipShown)
                return;

            if (item.ShowTooltip())
                MainApplication.Instance.Preferences.SendFleetRapidfireTooltipShown = true;
        }

        private void LateUpdate()
        {
            if (_repositionNow)
            {
                _repositionNow = false;
                _table.Reposition();

                // Only exactly one row uses the short height; 0 or 2 rows use _twoRowHeight.
                _backgroundSprite.height = _rowCount == 1 ? _oneRowHeight : _twoRowHeight;
            }
        }
    }
}
