/*
 * A plain holder for a user's info and reports module; the empty constructor leaves both null
 * until set.
 */
using SA.Shared.Logic.Storable.UserLogic;

namespace Client.Wrappers.UserState
{
    public sealed class UserState
    {
        public UserState()
        {
        }

        public UserState(UserInfo userInfo, UserReportsModuleInfo reports)
        {
            UserInfo = userInfo;
            Reports = reports;
        }

        public UserInfo UserInfo { get; set; }

        public UserReportsModuleInfo Reports { get; set; }
    }
}
