/*
 * Buff expiry notices; the OnBuffDone overload with secondsLeft matches BuffAlmostDoneEvent's int
 * argument.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic.Buffs;

namespace SA.Shared.Logic.Modules.UserLogic.Context.Events {
    public interface  IBuffWarnings {
        event Action<Buff> BuffDoneEvent;

        void OnBuffDone(Buff buff);

        event Action<Buff, int> BuffAlmostDoneEvent;

        void OnBuffDone(Buff buff, int secondsLeft);
    }
}
