/*
 * Read-only bundle of rally model, slot and current user, passed to RallySlotItem on each
 * activation and read by the view model as ViewParams.
 */
using QUATELOR.Common.BaseMVVM;

namespace UI.NScreens
{
    public class RallySlotItemParams : ViewParamsBase
    {
        public RallySlotItemParams(RallyModel model, RallySlot slot, RallyUser currentUser)
        {
            Model = model;
            Slot = slot;
            CurrentUser = currentUser;
        }

        public RallyModel Model { get; }
        public RallySlot Slot { get; }
        public RallyUser CurrentUser { get; }
    }
}
