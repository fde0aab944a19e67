/*
 * Replaces the content of an existing bookmark slot with the BookmarkSlotInfo sent in the command,
 * after checking that the slot id is valid for the user.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.SharedLogic.Commands
{
    [MessagePackObject]
    public sealed class ChangeBookmarkSlotCmd : CommandBase
    {
        public ChangeBookmarkSlotCmd() { }

        [Key(0)]
        public BookmarkSlotInfo Slot { get; set; }

        #region Overrides of CommandBase

        public override VoidResult Validate(User user)
        {
            var validation = base.Validate(user);
            if (validation.Failure)
                return validation;
            // Slot must be non-null because its Id is read directly; an unknown id gives
            // NoBookmarkSlot.
            if (!user.Bookmarks.ValidateSlot(Slot.Id))
                return ErrorCode.NoBookmarkSlot;

            return ErrorCode.None;
        }

        public override VoidResult Execute(User user)
        {
            // The slot check is repeated at execution, so a slot that is no longer valid yields
            // NoBookmarkSlot instead of an update.
            if(!user.Bookmarks.ValidateSlot(Slot.Id))
                return ErrorCode.NoBookmarkSlot;

            user.Bookmarks.UpdateSlot(Slot);
            return ErrorCode.None;
        }

        #endregion
    }
}
