/*
 * A MessagePack record of a boost pack id and its UTC disable time, with integer keys 0 and 1.
 */
using MessagePack;
using System;

namespace SA.Shared.Logic.Modules.UserLogic.Buffs
{
    [MessagePackObject(false)]
    public class PublicBuff
    {
        [Key(0)]
        public string BoostPackId;

        [Key(1)]
        public DateTime DisableTimeUTC;
    }
}
