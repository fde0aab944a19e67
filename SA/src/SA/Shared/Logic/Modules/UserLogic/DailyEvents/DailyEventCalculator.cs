/*
 * Turns player actions into daily event points by evaluating formulas configured in FormulaParams.
 * Each method fetches the formula for its action, binds named parameters and converts the result
 * to long. Building and tech upgrade first convert spent resources into one power value through
 * PowerHelper. Unit production and repair pass metal, polymer and AM as separate parameters. The
 * parameter names must match the variable names used inside the configured formulas.
 */
using PelteLix.UnityCore.Utils.ExpressionParsing;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.DailyEvents
{
    public static class DailyEventCalculator
    {
        public static long ForPvpAttack(int enemyPowerLoss)
        {
            Expression formula = FormulaParams.Instance.GetFormula(FormulaDailyEvent.Pvp);
            return (long)formula.GetValue(new ParameterInfo("enemyPowerLoss", enemyPowerLoss));
        }

        public static long ForNpcAttack(int enemyPowerLoss)
        {
            Expression formula = FormulaParams.Instance.GetFormula(FormulaDailyEvent.Pve);
            // Takes the same input as the PvP case but evaluates the Pve formula.
            return (long)formula.GetValue(new ParameterInfo("enemyPowerLoss", enemyPowerLoss));
        }

        public static long ForBuilding(Resources spentResources)
        {
            Expression formula = FormulaParams.Instance.GetFormula(FormulaDailyEvent.BuildingConstruction);
            // Spent resources are collapsed into one float power value, which the formula sees as
            // powerForBuilding.
            float powerForBuilding = PowerHelper.BuildingResourcesToPower(spentResources);
            return (long)formula.GetValue(new ParameterInfo("powerForBuilding", powerForBuilding));
        }

        public static long ForTechUpgrade(Resources spentResources)
        {
            Expression formula = FormulaParams.Instance.GetFormula(FormulaDailyEvent.TechUpgrade);
            float powerForTech = PowerHelper.TechResourcesToPower(spentResources);
            return (long)formula.GetValue(new ParameterInfo("powerForTech", powerForTech));
        }

        public static long ForUnitProduction(Resources spentResources)
        {
            Expression formula = FormulaParams.Instance.GetFormula(FormulaDailyEvent.UnitProduction);
            // All three resource amounts are bound, so the formula can weight each one separately.
            return (long)formula.GetValue(
                new ParameterInfo("spentMetal", spentResources.Metal),
                new ParameterInfo("spentPolymer", spentResources.Polymer),
                new ParameterInfo("spentAm", spentResources.AM));
        }

        public static long ForUnitRepair(Resources spentResources)
        {
            Expression formula = FormulaParams.Instance.GetFormula(FormulaDailyEvent.UnitRepair);
            // Uses the same bindings as unit production but evaluates the repair formula.
            return (long)formula.GetValue(
                new ParameterInfo("spentMetal", spentResources.Metal),
                new ParameterInfo("spentPolymer", spentResources.Polymer),
                new ParameterInfo("spentAm", spentResources.AM));
        }
    }
}
