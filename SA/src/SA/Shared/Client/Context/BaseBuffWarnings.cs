/*
 * Forwards buff-completion notices: the one-argument OnBuffDone raises BuffDoneEvent, while the
 * overload that also takes secondsLeft raises BuffAlmostDoneEvent.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Modules.UserLogic.Context.Events;

namespace SA.Shared.Client.Context
{
    public class BaseBuffWarnings : IBuffWarnings
    {
        public event Action<Buff> BuffDoneEvent;
        public event Action<Buff, int> BuffAlmostDoneEvent;

        public virtual void OnBuffDone(Buff buff)
        {
            BuffDoneEvent?.Invoke(buff);
        }

        /// <summary>
        /// Not virtual, unlike the other overload, so a subclass can override only the finished
        /// case.
        /// </summary>
        public void OnBuffDone(Buff buff, int secondsLeft)
        {
            BuffAlmostDoneEvent?.Invoke(buff, secondsLeft);
        }
    }
}
