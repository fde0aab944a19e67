/*
 * Wraps a BonusApplicator, passes every query and AddBonus call straight to it, and re-raises its
 * bonus events as its own. CreateBonusesModule builds a module without buffs from a list of
 * researched technologies. It adds each technology level's boosts either to all entities or to
 * each listed affected entity.
 */
using System;
using System.Collections.Generic;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.SharedLogic.Modules.UserLogic;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Common.SharedProviders;

namespace SA.Shared.Logic.Modules.UserLogic.Bonuses
{
    public class BonusesModule : IBonusApplicator, IPowerApplicator
    {
        private readonly BonusApplicator _bonusApplicator;
        public event Action<BoostTypes> OnBonusAdded;
        public event Action<BoostTypes> OnBonusRemoved;

        public BonusesModule(IBuffsApplicator buffsApplicator)
        {
            _bonusApplicator = new BonusApplicator(buffsApplicator);
            // Handlers forward only when someone has subscribed to this module's event; the null
            // check avoids invoking an empty delegate.
            _bonusApplicator.OnBonusAdded += (types) =>
            {
                if (OnBonusAdded != null)
                    OnBonusAdded(types);
            };

            _bonusApplicator.OnBonusRemoved += (types) =>
            {
                if (OnBonusRemoved != null)
                    OnBonusRemoved(types);
            };
        }

        /// <summary>
        /// Gives callers the inner applicator. Bonuses added through it still reach this module's
        /// events, because the forwarding handlers are attached to it.
        /// </summary>
        public BonusApplicator GetApplicator()
        {
            return _bonusApplicator;
        }

        public decimal GetBonus(BoostTypes type, string entityId = null, decimal defaultValue = 0m)
        {
            return _bonusApplicator.GetBonus(type, entityId, defaultValue);
        }

        public decimal GetBonusReplaceable(BoostTypes type, string entityId = null, decimal defaultValue = 0m)
        {
            return _bonusApplicator.GetBonusReplaceable(type, entityId, defaultValue);
        }

        public int ApplyBonusTo(int value, BoostTypes bonusType)
        {
            return _bonusApplicator.ApplyBonusTo(value, bonusType);
        }

        public int ApplyBonusTo(int value, BoostTypes bonusType, string entityId)
        {
            return _bonusApplicator.ApplyBonusTo(value, bonusType, entityId);
        }

        public long ApplyBonusTo(long value, BoostTypes bonusType)
        {
            return _bonusApplicator.ApplyBonusTo(value, bonusType);
        }

        public long ApplyBonusTo(long value, BoostTypes bonusType, string entityId)
        {
            return _bonusApplicator.ApplyBonusTo(value, bonusType, entityId);
        }

        public decimal ApplyBonusTo(decimal value, BoostTypes bonusType)
        {
            return _bonusApplicator.ApplyBonusTo(value, bonusType);
        }

        public decimal ApplyBonusTo(decimal value, BoostTypes bonusType, string entityId)
        {
            return _bonusApplicator.ApplyBonusTo(value, bonusType, entityId);
        }

        public void AddBonus(BoostTypes type, string entityId, decimal value)
        {
            _bonusApplicator.AddBonus(type, entityId, value);
        }

        /// <summary>
        /// Bonuses from several technologies accumulate, because AddBonus sums values per type and
        /// id.
        /// </summary>
        public static BonusesModule CreateBonusesModule(IEnumerable<TechnologyInfo> techs)
        {
            var module = new BonusesModule(null);

            foreach (var tech in techs)
            {
                var techLevelParams = GameParams.Instance.GetTechnology(tech.Id, tech.Level);
                // With no affected entities, the boosts go to the all-entity bucket under the
                // empty id. UnitUnlock boosts are skipped here. A boost whose conversion or
                // addition throws is logged with the technology id and skipped, and the remaining
                // boosts continue.
                if (techLevelParams.Affected == null || techLevelParams.Affected.Count == 0)
                {
                    foreach (var boost in techLevelParams.TechBoosts)
                    {
                        if (boost.Key == BoostTypes.UnitUnlock)
                            continue;
                        
                        try
                        {
                            module.AddBonus(boost.Key, string.Empty, (decimal)boost.Value);

                        }
                        catch (Exception e)
                        {
                            SharedLogs.Instance.LogError("Error converting tech params " + techLevelParams.Id + ". Message: " + e.Message );
                        }
                    }

                }
                else
                {
                    // With affected entities, each boost is added once per entity id, so a list of
                    // three ids adds three separate entries per boost type. The value passes
                    // through double before it becomes decimal.
                    foreach (string entity in techLevelParams.Affected)
                    {
                        foreach (var boost in techLevelParams.TechBoosts)
                        {
                            double value = (double) boost.Value;
                            module.AddBonus(boost.Key, entity, (decimal) value);
                        }

                    }
                }
            }

            return module;
        }

        /// <summary>
        /// Uses stored bonuses only. For a module made by CreateBonusesModule there are no buffs,
        /// so GetBonus there also sees only stored bonuses.
        /// </summary>
        public long ApplyTo(long value, BoostTypes bonusType, string entityId)
        {
            return _bonusApplicator.ApplyTo(value, bonusType, entityId);
        }
    }
}
