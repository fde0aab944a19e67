/*
 * Exposes the user, the planet's current resources and capacity, and the premium total, all read
 * from the model, for the header view.
 */
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Storable.UserLogic;

namespace UI.NStandalones.Header
{
    public class HeaderStandaloneWidgetViewModel : ViewModelBase<HeaderStandaloneWidgetParams, HeaderEventsMonitor>
    {
        public User User => Model.User;
        public Resources Resources => Model.UserPlanet.Resources;
        public Resources ResourcesCapacity => Model.UserPlanet.ResourcesCapacity;
        /// <summary>
        /// Reads through User, so it needs User to be non-null; the view checks User before using
        /// it.
        /// </summary>
        public uint Premium => User.PremiumModule.Total;
    }
}
