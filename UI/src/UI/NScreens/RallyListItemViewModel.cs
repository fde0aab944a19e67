/*
 * Backs one row of the rally list. It exposes mission type, state, powers and counts, and maps
 * them to locale keys and an enemy-name format for the view. Values are filled only when the view
 * parameters are FakeRallyListItemParams, and they are copied in ActivateSources after the base
 * activation. With any other parameters, every property keeps its default, so the keys fall back
 * to the preparing status and the support and enemy power keys.
 */
using System;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace UI.NScreens
{
    public class RallyListItemViewModel : ViewModelBase<RallyListItemParams>
    {
        // locales
        private const string StatusPreparingLocale = "rallylistscreen_status_preparing";
        private const string StatusSupportRequestLocale = "rallylistscreen_status_support_request";

        private const string DefencePowerLocale = "rallylistscreen_defence_power";
        private const string EnemyPowerLocale = "rallylistscreen_enemy_power";
        private const string FleetPowerLocale = "rallylistscreen_fleet_power";
        private const string RallyPowerLocale = "rallylistscreen_rally_power";
        private const string SupportPowerLocale = "rallylistscreen_support_power";

        // formats
        private const string SingleFleetEnemyNameFormat = "{corpTag} {entityName}";
        private const string MultipleFleetsEnemyNameFormat = "{corpName} {corpTag}";

        public event Action MissionUpdated = () => {};

        public RallyListItemViewModel()
        {
            
        }

        public JointMissionType MissionType { get; private set; }
        public JointMissionState MissionState { get; private set; }

        public GalaxyPlanet AllyPlanet { get; private set; }
        public GalaxyPlanet EnemyPlanet { get; private set; }
        
        public bool IsCurrent { get; private set; }

        public long AllyPower { get; private set; }
        public long EnemyPower { get; private set; }
        public int EnemiesCount { get; private set; }
        public int EnemyCount { get; private set; }

        public int AllyCount { get; private set; }
        public int AllyMaxCount { get; private set; }

        public bool SingleFleet { get; private set; }
        /// <summary>
        /// Derived from EnemiesCount, so a count of 2 gives true and a count of 0 or 1 gives false.
        /// </summary>
        public bool MultipleEnemies { get { return EnemiesCount > 1; } }

        /// <summary>
        /// Every state other than SupportRequest shows the preparing text.
        /// </summary>
        public string StatusLocaleKey { get { return MissionState == JointMissionState.SupportRequest ? StatusSupportRequestLocale : StatusPreparingLocale; } } 
        public string AllyPowerLocaleKey { get { return MissionType == JointMissionType.Rally ? RallyPowerLocale : SupportPowerLocale; } }
        public string EnemyNameFormat { get { return SingleFleet ? SingleFleetEnemyNameFormat : MultipleFleetsEnemyNameFormat; } }
        /// <summary>
        /// A rally always shows defence power. Otherwise a single fleet selects fleet power and
        /// anything else selects enemy power, so a reinforce row with SingleFleet false uses the
        /// enemy power key.
        /// </summary>
        public string EnemyPowerLocaleKey { get
        {
            if (MissionType == JointMissionType.Rally)
                return DefencePowerLocale;         
            else
                return SingleFleet ? FleetPowerLocale : EnemyPowerLocale;
        } }

        protected override void ActivateSources()
        {
            base.ActivateSources();
            // Runs after the base activation, and it does nothing unless the parameters are the
            // fake type.
            SetupFakeParams();
        }

        private void SetupFakeParams()
        {
            var fakeParams = ViewParams as FakeRallyListItemParams;
            if (fakeParams == null) return;

            MissionType = fakeParams.MissionType;
            MissionState = fakeParams.MissionState;
            AllyPlanet = fakeParams.AllyPlanet;
            EnemyPlanet = fakeParams.EnemyPlanet;
            IsCurrent = fakeParams.IsCurrent;
            AllyPower = fakeParams.AllyPower;
            EnemyPower = fakeParams.EnemyPower;
            // The parameter's EnemyCount goes into EnemiesCount, which drives MultipleEnemies.
            EnemiesCount = fakeParams.EnemyCount;
            AllyCount = fakeParams.AllyCount;
            AllyMaxCount = fakeParams.AllyMaxCount;
            // SingleFleet comes from HasReport, so a row with a report uses the single-fleet name
            // format and the fleet power key.
            SingleFleet = fakeParams.HasReport;
        }
    }
}
