/*
 * Bit flags selecting push notification categories; values combine with bitwise OR.
 */
using System;

namespace SA.Shared.Logic.Modules.UserLogic {
    [Flags]
    public enum PushTypes {
        None = 0,
        PlanetImprovement = 1,
        DailyEvents = 2,
        Corporation = 4,
        Espionage = 8,
        Twc = 16,
        Attack = 256,
        FleetReturned = 512,
        Buffs = 1024,
        Messaging = 2048,
        System = 4096,
        /// <summary>
        /// Default sets every flag except FleetReturned, giving 7455.
        /// </summary>
        Default = PlanetImprovement | DailyEvents | Corporation | Espionage | Twc | Attack | Buffs | Messaging | System,
    }
}
