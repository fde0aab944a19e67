/*
 * Manages a planet module's action-entity slots, one regular slot and one buff-backed bonus slot,
 * along with the list of entities they hold. A new entity goes into the first slot in list order
 * that accepts it. Saved slot data is restored with force, so an entity is placed back even if the
 * slot's checks would now refuse it.
 */
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.UserLogic;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.UserLogic
{
    public abstract class ActionEntitySlotProvider<TSlot, TBonusSlot, TEntity, TInfo> : PlanetModuleBase
        where TSlot : ActionEntitySlot<TEntity, TInfo>, new()
        where TBonusSlot: ActionEntityBonusSlot<TEntity, TInfo>, new()
        where TEntity : ActionEntity<TInfo>
        where TInfo : ActionEntityInfo
    {
        private readonly List<ActionEntitySlot<TEntity, TInfo>> _slots
            = new List<ActionEntitySlot<TEntity, TInfo>>();

        private readonly List<TEntity> _entities
            = new List<TEntity>();

        /// <summary>
        /// The regular slot is added first, so searches prefer it over the bonus slot, which reads
        /// the owning user's buffs.
        /// </summary>
        public ActionEntitySlotProvider(UserPlanet planet, GameParameters.BoostTypes bonusSlotBoost) : base(planet)
        {
            _slots.Add(new TSlot());
            var bonus = new TBonusSlot();
            bonus.Init(User.Buffs, bonusSlotBoost);
            _slots.Add(bonus);
        }

        public List<ActionEntitySlot<TEntity, TInfo>> Slots => _slots;

        public ICollection<TEntity> Entities => _entities;
        
        public bool HasFreeSlots => Slots.Any(q => q.IsFree);

        /// <summary>
        /// A boost slot with zero time left means its buff is missing or has run out.
        /// </summary>
        public bool HasUnpurchasedSlots => Slots.Any(s => s.IsBoostSlot && s.AvailableTimeS == 0);
        
        public int NewActionEntityMaxTimeLimit
        {
            get
            {
                if (Slots == null || Slots.Count == 0)
                {
                    return 0;
                }
                // Example: a free regular slot yields int.MaxValue; if only the bonus slot is free
                // and its buff has 3600 s left, the result is 3600; if no slot is free, it is 0.
                return Slots.Max(s => s.IsFree ? s.AvailableTimeS : 0);
            }
        }
        
        protected abstract TEntity LoadActionEntity(TInfo info);

        public void LoadSlotInfo(ActionEntitySlotInfo<TInfo> slotInfo)
        {
            var actionEntity = LoadActionEntity(slotInfo.ActionEntity);
            foreach (var slot in Slots)
            {
                if (slot.Entity != null) continue;
                // Bonus entries fill only an empty bonus slot, while regular entries take the
                // first empty slot of any kind; if no slot fits, the entity is still loaded and
                // listed without a slot.
                if (slotInfo.IsBonus)
                {
                    if (slot is ActionEntityBonusSlot<TEntity, TInfo>)
                    {
                        slot.SetEntity(actionEntity, true);
                        break;
                    }
                }
                else if(slot != null)
                {
                    slot.SetEntity(actionEntity, true);
                    break;
                }
            }

            actionEntity.Load(slotInfo.ActionEntity.TimelineProcess);
            _entities.Add(actionEntity);
        }

        /// <summary>
        /// The entity list changes only when a slot accepts the entity; otherwise the no-free-slots
        /// code is returned.
        /// </summary>
        public ErrorCode AddActionEntityToSlot(TEntity entity)
        {
            foreach (var s in _slots)
            {
                if (s.SetEntity(entity, false))
                {
                    _entities.Add(entity);
                    return ErrorCode.None;
                }
            }
            return ErrorCode.Construction_NoFreeSlots;
        }

        public void RemoveEntity(TEntity entity)
        {
            foreach (var s in _slots)
            {
                if (s.RemoveEntity(entity))
                {
                    _entities.Remove(entity);
                    break;
                }
            }
        }
    }
}
