/*
 * Tracks one stack of identical units as a pooled HP total instead of per-unit HP. Init boosts the
 * base HP and damage through the bonus applicator, then sets current, maximum and mini-round-start
 * HP to boosted HP times count. Battle code lowers HpCurrent afterwards, and unit counts are
 * derived back from HP.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic.Bonuses;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.Battle
{
    public class BattleUnitStack
    {
        public IBonusApplicator BonusApplicator { get; private set; }
        public UnitParams Params { get; private set; }
        public long HpBoosted { get; private set; }
        public long DamageBoosted { get; private set; }
        /// <summary>
        /// Both counts divide HP by per-unit boosted HP and round up, so a partly damaged unit
        /// still counts: 25 HP at 10 per unit gives 3, and zero or negative HP gives 0.
        /// </summary>
        public long CountMiniRoundStart => (long)Math.Max(0, Math.Ceiling(Convert.ToDecimal(HpMiniRoundStart) / HpBoosted));
        public long CountCurrent => (long)Math.Max(0, Math.Ceiling(Convert.ToDecimal(HpCurrent) / HpBoosted));
        public long CountStart { get; private set; }
        public long HpCurrent { get; set; }
        public long HpMiniRoundStart { get; set; }
        public long HpMax { get; private set; }
        public PlanetId OwnerId { get; private set; }

        public void Init(UnitParams unitParams, IBonusApplicator bonusApplicator, int count, PlanetId ownerId)
        {
            Params = unitParams;
            BonusApplicator = bonusApplicator;
            CountStart = count;
            HpBoosted = BonusApplicator.ApplyBonusTo(Params.Hp, BoostTypes.HpBoost, Params.Id);
            DamageBoosted = BonusApplicator.ApplyBonusTo(Params.Damage, BoostTypes.DamageBoost, Params.Id);
            OwnerId = ownerId;

            HpCurrent = HpBoosted * count;
            HpMax = HpCurrent;
            HpMiniRoundStart = HpCurrent;
        }
    }
}
