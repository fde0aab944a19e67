/*
 * Notice carrying a list of dynamic planet info entries through a public field at key 0; the list
 * is null until assigned.
 */
using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using SA.Shared.Logic.Transferable.Notices.Abstract;

#pragma warning disable 1591

namespace SA.Shared.Logic.Transferable.Notices
{
    [MessagePackObject]
    public sealed class PlanetDestroyedNotice : Notice
    {
        [Key(0)]
        public IList<PlanetInfoDynamic> PlanetInfo;

        public PlanetDestroyedNotice()
        {
        }
    }
}
