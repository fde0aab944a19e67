using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic
{
    /// <summary>
    /// Occupancy of a slot: a slot is free when it holds nothing or its entity has completed.
    /// </summary>
    public partial class ActionEntitySlot<T, TInfo>
    {
        public bool IsCompleted => Entity != null && Entity.IsComplete;

        public virtual bool IsFree => Entity == null || IsCompleted;

        protected virtual bool CanSetEntity(T entity)
        {
            return entity != null && IsFree;
        }
    }
}
