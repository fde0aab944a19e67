/*
 * Holds at most one action entity; subclasses override the available time, the boost flag and the
 * set check to limit when an entity fits.
 */
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic
{
    public partial class ActionEntitySlot<T, TInfo> where T : ActionEntity<TInfo>
        where TInfo : ActionEntityInfo
    {
        public T Entity;
        
        public virtual int AvailableTimeS => int.MaxValue;

        public virtual bool IsBoostSlot => false;

        /// <summary>
        /// With force the entity is stored even when CanSetEntity refuses it, and true is returned;
        /// any entity already held is overwritten.
        /// </summary>
        public bool SetEntity(T entity, bool force)
        {
            var result = CanSetEntity(entity);
            if (result || force)
                Entity = entity;
            return result || force;
        }

        public bool RemoveEntity(T entity)
        {
            // Only the held entity can be removed; any other argument leaves the slot unchanged.
            if (Entity != entity) return false;
            Entity = null;
            return true;
        }

        public virtual TSlotInfo SetInfo<TSlotInfo>(TSlotInfo slotInfo)
            where TSlotInfo : ActionEntitySlotInfo<TInfo>
        {
            slotInfo.ActionEntity = Entity?.ToInfo();
            return slotInfo;
        }
    }
}
