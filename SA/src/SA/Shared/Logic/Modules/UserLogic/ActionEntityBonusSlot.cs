/*
 * A slot whose usable time comes from a buff: once Init binds a buff source and a boost type, the
 * first buff of that type supplies the remaining seconds. The slot accepts entities and counts as
 * free only while that time is above zero.
 */
using System;
using System.Linq;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.UserLogic;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.UserLogic
{
    public class ActionEntityBonusSlot<T, TInfo> : ActionEntitySlot<T, TInfo>
        where T : ActionEntity<TInfo>
        where TInfo : ActionEntityInfo
    {
        private IBuffsApplicator _buffs;
        private GameParameters.BoostTypes _boostType;

        protected Buff Buff => _buffs?.GetBuffsOfType(_boostType).FirstOrDefault();

        public override bool IsBoostSlot => true;

        public override int AvailableTimeS
        {
            get
            {
                var buff = Buff;
                // Floor drops partial seconds, so 59.9 seconds left reports 59; with no buff, or
                // before Init, it reports 0.
                return buff == null ? 0 : (int)Math.Floor(buff.RemainingTime.TotalSeconds);
            }
        }

        public override bool IsFree => base.IsFree && AvailableTimeS > 0;

        public void Init(IBuffsApplicator buffs, GameParameters.BoostTypes boostType)
        {
            _buffs = buffs;
            _boostType = boostType;
        }

        protected override bool CanSetEntity(T entity)
        {
            return base.CanSetEntity(entity) && AvailableTimeS > 0;
        }

        public override TSlotInfo SetInfo<TSlotInfo>(TSlotInfo slotInfo)
        {
            var result = base.SetInfo(slotInfo);
            // Marks the saved slot info as bonus so that loading can put its entity back into a
            // bonus slot.
            if (result != null) result.IsBonus = true;
            return result;
        }
    }
}
