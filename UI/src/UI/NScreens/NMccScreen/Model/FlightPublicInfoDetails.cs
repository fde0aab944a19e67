/*
 * Adapts another player's FlightPublicInfo to IFlightDetails. The constructor copies the published
 * units into a list once and builds the buff list once, as ForeignBoostInfo entries; both then
 * stay as built. The other properties read through to the public info. A ForeignBoostMonitor is
 * given the buff list, and its change notice is passed on as this object's BoostsChanged. Update
 * only forwards to that monitor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Helpers;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable;

namespace UI.NScreens.NMccScreen.Model
{
    public class FlightPublicInfoDetails : IFlightDetails
    {
        public event Action BoostsChanged = () => { };

        private FlightPublicInfo _publicInfo;
        private ForeignBoostMonitor _boostMonitor;

        public FlightPublicInfoDetails(FlightPublicInfo publicInfo)
        {
            _publicInfo = publicInfo;
            // Each published unit becomes a UnitInfo, with its Value used as the Count; later
            // changes to the public info do not reach this list.
            Units = _publicInfo.Units
                .Select(u => new UnitInfo { Id = u.Id, Count = u.Value })
                .ToList();
            Buffs = GetBuffs();

            // Buffs must be assigned before this line, because the monitor is handed that list.
            _boostMonitor = new ForeignBoostMonitor(Buffs);
            _boostMonitor.BoostsChanged += OnBoostsChanged;
        }

        public int Id { get { return _publicInfo.Id; } }
        public PlanetId HomePlanetId { get { return _publicInfo.HomePlanetId; } }
        public PlanetId TargetPlanetId { get { return _publicInfo.TargetPlanetId; } }
        public Resources CargoResources { get { return _publicInfo.Resources; } }
        public FlightStatusType Status { get { return _publicInfo.Status; } }
        public decimal CargoCapacity { get { return _publicInfo.Capacity; } }
        public long FleetPower { get { return _publicInfo.Power; } }
        public List<UnitInfo> Units { get; private set; }
        public DateTime TimeFlightEnded { get { return _publicInfo.TimeFlightEnded; } }
        public List<IBoostInfo> Buffs { get; private set;  }
        public bool FlightFinished { get { return !FlightHelper.IsFlightActive(_publicInfo); } }

        public void Update()
        {
            _boostMonitor.Update();
        }

        private List<IBoostInfo> GetBuffs()
        {
            // The static boost entries are prepared first but are appended after the speed and
            // duration entries, so the order matches the own-fleet details.
            IEnumerable<IBoostInfo> additionalBoosts = Flight.StaticBoosts
                .Select(type => new ForeignBoostInfo(type, PublicBuffHelper.GetBuff(_publicInfo.Buffs, type)))
                .Cast<IBoostInfo>();

            // Unlike the own-fleet version, the speed and duration entries here take their buff
            // from the published buffs.
            List<IBoostInfo> result = new List<IBoostInfo>
            {
                new ForeignBoostInfo(GameParameters.BoostTypes.TargetFlightSpeed, PublicBuffHelper.GetBuff(_publicInfo.Buffs, GameParameters.BoostTypes.TargetFlightSpeed)),
                new ForeignBoostInfo(GameParameters.BoostTypes.TargetFlightDuration, PublicBuffHelper.GetBuff(_publicInfo.Buffs, GameParameters.BoostTypes.TargetFlightDuration))
            };
            result.AddRange(additionalBoosts);

            return result;
        }

        private void OnBoostsChanged()
        {
            // Passes the monitor's notice on to this object's listeners. The event starts with an
            // empty handler, so Invoke has a target even with no subscribers.
            BoostsChanged.Invoke();
        }
    }
}
