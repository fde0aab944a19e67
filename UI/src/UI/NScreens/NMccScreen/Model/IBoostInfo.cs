/*
 * Read-only view of a boost: item id, boost type, remaining time, and static and active flags.
 */
using System;
using SA.Shared.Logic.Parameters.GameParameters;

namespace UI.NScreens.NMccScreen.Model
{
    public interface IBoostInfo
    {
        string ItemId { get; }
        BoostTypes Type { get; }
        TimeSpan RemainingTime { get; }
        bool Static { get; }
        bool Active { get; }
    }
}
