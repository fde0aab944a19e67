/*
 * Common base for per-user modules: it keeps the owning User for subclasses, and ToInfo is an
 * empty hook that subclasses override to write their state into UserInfo.
 */
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;


namespace SA.Shared.Logic.Modules.UserLogic
{
    public abstract class BaseUserModule
    {
        #region Fields

        protected User _user;

        #endregion

        protected BaseUserModule(User user, UserInfo info)
        {
            _user = user;
        }
        public virtual void ToInfo(UserInfo info)
        {
        }
    }
}
