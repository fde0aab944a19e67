/*
 * Turns a battle report into display data from the current user's point of view. The constructor
 * works out whether the user attacked and whether they won, and decides which side of the report
 * is "player" and which is "enemy". It then fills the inherited view fields and runs the fleet,
 * power and technology setup steps with that pair. Missing unit, boost and technology collections
 * become empty lists, so views reading these fields need no null checks.
 */
using System.Collections.Generic;
using System.Linq;
using Client.Helpers;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.UserLogic;
using UI.Helpers;


namespace UI.NScreens
{
    public class BattleReportViewInfo : ReportViewInfo
    {
        public BattleReportViewInfo(BattleReport report) : base(report)
        {
            IsAttacker = report.IsCurrentUserAttacker();
            IsPlayerWin = report.IsCurrentUserWin();
                
            // Swapping the sides here means every later field named User or Enemy follows the
            // viewer, not the report's attacker and defender roles.
            BattleReport.Opponent player = IsAttacker ? report.Attacker : report.Defender;
            BattleReport.Opponent enemy = IsAttacker ? report.Defender : report.Attacker;

            EnemyEntityId = new ReportEntityId(enemy);
            Player = new GalaxyEntityViewInfo(player);
            Enemy = new GalaxyEntityViewInfo(enemy);
            EnemyUserId = enemy.UserId;

            CapturedResources = report.GetResourcesDiff();
            // With no UserResources on the report, the total is a fresh Resources instance rather
            // than null.
            TotalResources = report.UserResources?.TotalResources ?? new Resources();

            CapturedDebris = report.GetCapturedDebris();
            TotalDebris = report.Debris;
            
            SetupFleet(player, enemy);
            SetupPower(player, enemy);
            SetupTechnologies(player, enemy);
        }
        
        // GENERAL

        private void SetupFleet(BattleReport.Opponent player, BattleReport.Opponent enemy)
        {
            // ToList takes a snapshot of each sequence, so these view lists are new list objects
            // separate from the report's collections.
            UserTotalUnits = player.StartUnits?.ToList() ?? new List<UnitInfo>();
            UserDestroyedUnits = player.DeadUnits?.ToList() ?? new List<UnitInfo>();

            EnemyTotalUnits = enemy.StartUnits?.ToList() ?? new List<UnitInfo>();
            EnemyDestroyedUnits = enemy.DeadUnits?.ToList() ?? new List<UnitInfo>();

            UserBoosts = GetBoosts(player.Boosts?.ToList());
            EnemyBoosts = GetBoosts(enemy.Boosts?.ToList());
        }
        
        //POWER

        private void SetupPower(BattleReport.Opponent player, BattleReport.Opponent enemy)
        {
            UserShipsPower = new ReportUnitsPower();
            UserTurretsPower = new ReportUnitsPower();
            EnemyShipsPower = new ReportUnitsPower();
            EnemyTurretsPower = new ReportUnitsPower();

            SetupOpponentPower(player, UserShipsPower, UserTurretsPower);
            SetupOpponentPower(enemy, EnemyShipsPower, EnemyTurretsPower);
        }

        /// <summary>
        /// Fills both power records for one side. For ships, Damaged is the saved power and Lost is
        /// dead power minus saved power, so 500 dead with 200 saved gives Lost 300 and Damaged 200.
        /// For turrets, Lost is the full dead defence power, saved defence power is shown as
        /// Recovered, and Damaged is fixed at zero.
        /// </summary>
        private void SetupOpponentPower(BattleReport.Opponent opponent, ReportUnitsPower shipsPower, ReportUnitsPower turretsPower)
        {
            var userCurrentShips = new List<UnitInfo>();
            var userCurrentTurrets = new List<UnitInfo>();
            var alreadyDestroyedUserShips = new List<UnitInfo>();
            var alreadyDestroyedUserTurrets = new List<UnitInfo>();
            var alreadyDestroyedUnits = opponent.DeadUnits?.ToList() ?? new List<UnitInfo>();
            var resurectedUnits = opponent.ResurrectedUnits?.ToList() ?? new List<UnitInfo>();

            UnitsHelper.SplitUnits(alreadyDestroyedUnits, userCurrentShips, userCurrentTurrets);
            UnitsHelper.SplitUnits(resurectedUnits, alreadyDestroyedUserShips, alreadyDestroyedUserTurrets);

            shipsPower.Total = opponent.ShipUnitsPower;
            shipsPower.Damaged = opponent.SavedShipsPower;
            shipsPower.Lost = opponent.DeadShipsPower - opponent.SavedShipsPower;

            turretsPower.Total = opponent.DefenseUnitsPower;
            turretsPower.Damaged = 0;
            turretsPower.Lost = opponent.DeadDefenseUnitsPower;
            turretsPower.Recovered = opponent.SavedDefenseUnitsPower;
        }

        private void SetupTechnologies(BattleReport.Opponent player, BattleReport.Opponent enemy)
        {
            UserTechs = player.Technologies ?? new List<TechnologyInfo>();
            EnemyTechs = enemy.Technologies ?? new List<TechnologyInfo>();
        }
    }
}
