/*
 * Builds a synthetic battle report from the user's own planet and hands it to the user's notice
 * handler, with the user as the losing defender. Execute first runs the base cheat check. It then
 * converts the planet fleet into unit lists and fills both sides with the same technology list, an
 * efficiency of 50 and zero power figures. The attacker is marked as winner before the report is
 * applied.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Cheats.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.UserLogic;
using System.Collections.Generic;
using static SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport;

namespace SA.Shared.Logic.Commands.Cheats
{
    // This is a cheat that will generate a defeat report and apply it to the user
    [MessagePackObject]
    public sealed class Cheat_ApplyRandomDefeatReport : Cheat_EntityBaseCmd
    {
        public Cheat_ApplyRandomDefeatReport()
        {
        }

        public override VoidResult Execute(User user)
        {
            var baseResult = base.Execute(user);
            if (baseResult.ErrorCode != Results.ErrorCode.None)
                return baseResult;

            // The defender side lists only the fleet's Defense category units, while the attacker
            // side uses the call without a category argument.
            List<UnitInfo> defenderUnits = user.Planets.Planet.Fleet.ConvertUnitFleetToUnitsInfo(UnitParams.CategoryType.Defense);
            List<UnitInfo> attackerUnits = user.Planets.Planet.Fleet.ConvertUnitFleetToUnitsInfo();
            List<TechnologyInfo> technologies = user.Technologies.ToTechnologyInfo();

            BattleReport battleReport = new BattleReport()
            {
                Attacker =
                        {
                            StartUnits = attackerUnits,
                            ShipUnitsPower = 0,
                            DefenseUnitsPower = 0,
                            Technologies = technologies,
                            UserPowerBeforeBattle = 0,
                            Efficiency = 50,
                        },
                Defender =
                        {
                            StartUnits = defenderUnits,
                            ShipUnitsPower = 0,
                            DefenseUnitsPower = 0,
                            Technologies = technologies,
                            UserPowerBeforeBattle = 0,
                            Efficiency = 50,
                        },
                Result = ResultType.Win,
                WasBattlePerformed = true,
            };

            // The defender's dead units are the very list instance used as the attacker's start
            // units, so both sides of the report share one list object.
            battleReport.Defender.DeadUnits = attackerUnits;

            // The attacker is bound to no user, while the defender is bound to the executing user.
            battleReport.Attacker.SetInfo(null, null);
            battleReport.Defender.SetInfo(user, null);

            // The report is applied straight away, and success is returned whatever the handler
            // does with it.
            user.Context.NoticeHandler.Apply(battleReport);
            return VoidResult.CreateSuccess();
        }
    }
}
