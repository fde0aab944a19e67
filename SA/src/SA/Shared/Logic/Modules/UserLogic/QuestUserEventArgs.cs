/*
 * Base event arguments that carry the User the event is about. Only derived constructors set the
 * user.
 */
using System;

namespace SA.Shared.Logic.Modules.UserLogic
{
    public abstract class QuestUserEventArgs : System.EventArgs
    {
        protected QuestUserEventArgs(User user)
        {
            User = user;
        }

        public User User { get; private set; }
    }
}
